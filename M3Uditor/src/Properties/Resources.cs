using System.Drawing;

namespace M3_Uditor.Properties
{
    /// <summary>
    /// The app's images, embedded from this folder. Both are blank placeholders; loading is a GIF of
    /// two frames, so that it animates.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap About => new Bitmap(typeof(Resources), "About.png");

        internal static Bitmap loading => new Bitmap(typeof(Resources), "loading.gif");
    }
}
