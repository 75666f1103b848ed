/*
 * Supplies the program's images as properties, each a new empty bitmap: 32 by 32 for the
 * application icon, 16 by 16 for the status images.
 */
namespace PowerTriggers.Properties
{
    /// <summary>
    /// The program's images: blank placeholders, as the art is not shipped.
    /// </summary>
    internal static class Resources
    {
        internal static System.Drawing.Bitmap Application32x32
        {
            // Each read allocates a new bitmap that the caller owns; ProgramContext turns this one
            // into the tray icon through GetHicon.
            get { return new System.Drawing.Bitmap(32, 32); }
        }

        internal static System.Drawing.Bitmap Informational
        {
            get { return new System.Drawing.Bitmap(16, 16); }
        }

        internal static System.Drawing.Bitmap Success
        {
            get { return new System.Drawing.Bitmap(16, 16); }
        }

        internal static System.Drawing.Bitmap Warning
        {
            get { return new System.Drawing.Bitmap(16, 16); }
        }

        internal static System.Drawing.Bitmap Error
        {
            get { return new System.Drawing.Bitmap(16, 16); }
        }
    }
}
