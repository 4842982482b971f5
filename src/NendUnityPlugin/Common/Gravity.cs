/*
 * Placement values for ads; each one is a distinct power of two.
 */
namespace NendUnityPlugin.Common
{
    public enum Gravity
    {
        LEFT = 1,
        TOP = 2,
        RIGHT = 4,
        BOTTOM = 8,
        CENTER_VERTICAL = 16,
        CENTER_HORIZONTAL = 32
    }
}
