// Stand-in for the Java class com.unity3d.player.UnityPlayer: only its static currentActivity field.
namespace Android
{
    public static class UnityPlayer
    {
        public static UnityEngine.AndroidJavaObject currentActivity = new UnityEngine.AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
    }
}
