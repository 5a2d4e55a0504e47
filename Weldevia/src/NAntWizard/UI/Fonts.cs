using System;
using System.Drawing;
using System.Drawing.Text;
using System.Runtime.InteropServices;

namespace Weldevia.NAntWizard.UI {
    /// <summary>
    /// Loads fonts embedded as resources so they work without being installed on the machine.
    /// </summary>
    internal static class Fonts {
        private static PrivateFontCollection fontCollection;
        private static FontFamily din1451Family;

        /// <summary>
        /// Created lazily on first access; not synchronized, so it is meant for the UI thread.
        /// </summary>
        public static FontFamily Din1451Family {
            get {
                if (din1451Family == null) {
                    din1451Family = CreateFontFamily(Properties.Resources.Din1451);
                }
                return din1451Family;
            }
        }

        private static PrivateFontCollection FontCollection {
            get {
                if (fontCollection == null) {
                    fontCollection = new PrivateFontCollection();
                }
                return fontCollection;
            }
        }

        /// <summary>
        /// Copies the bytes to unmanaged memory for GDI+ and also registers them with GDI, so
        /// controls that render through GDI can find the font too.
        /// </summary>
        private static FontFamily CreateFontFamily(byte[] ttfData) {
            int length = ttfData.Length;
            IntPtr buffer = Marshal.AllocHGlobal(length);
            Marshal.Copy(ttfData, 0, buffer, length);
            FontCollection.AddMemoryFont(buffer, length);
            uint fontCount = 0;
            NativeMethods.AddFontMemResourceEx(buffer, (uint)length, IntPtr.Zero, ref fontCount);
            // The buffer is kept, not freed: the collection reads the font from it while it lives.
            // Returns the first family in the collection, so this is only right while a single
            // font is loaded.
            return fontCollection.Families[0];
        }
    }
}
