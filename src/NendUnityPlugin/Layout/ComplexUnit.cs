/*
 * Unit choices for layout sizes, either DIP or PX.
 */
namespace NendUnityPlugin.Layout
{
    public enum ComplexUnit
    {
        DIP,
        PX
    }
}
