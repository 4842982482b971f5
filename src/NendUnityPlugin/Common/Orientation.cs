/*
 * Orientation choices: horizontal, vertical, or left unspecified.
 */
namespace NendUnityPlugin.Common
{
    public enum Orientation
    {
        HORIZONTAL,
        VERTICAL,
        UNSPECIFIED
    }
}
