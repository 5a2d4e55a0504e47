using System;
using System.Runtime.InteropServices;

namespace Weldevia.NAntWizard.UI {
    /// <summary>
    /// Win32 imports used by the font loader.
    /// </summary>
    internal static class NativeMethods {
        /// <summary>
        /// Returns zero on failure; the font loader does not check the result.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern uint AddFontMemResourceEx(IntPtr pbFont, uint cbFont, IntPtr pdv, ref uint pcFonts);
    }
}
