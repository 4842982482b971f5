/*
 * Contract for an object that builds a layout setting and returns it as a string.
 */
namespace NendUnityPlugin.Layout
{
    public interface NendAdLayoutBuilder
    {
        string Build();
    }
}
