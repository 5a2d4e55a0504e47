/*
 * Declares Win32 P/Invoke entry points and constants. They cover a GDI call that registers an
 * in-memory font, shell calls for file icons and for opening files or links, and the release of
 * icon handles.
 */
using System;
using System.Runtime.InteropServices;

namespace Weldevia.NAntWizard.UI {
    /// <summary>
    /// Win32 imports used by the font loader, the artifact icons and the launcher of artifacts and links.
    /// </summary>
    internal static class NativeMethods {
        /// <summary>
        /// Registers a font held in memory and reports through pcFonts how many fonts were added
        /// from the buffer.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern uint AddFontMemResourceEx(IntPtr pbFont, uint cbFont, IntPtr pdv, ref uint pcFonts);

        /// <summary>
        /// Sequential layout with CharSet.Auto matches the native structure, so the fixed 260- and
        /// 80-character buffers are marshalled inline. cbFileInfo must be the marshalled size of
        /// this struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        public static class SHGFI
        {
            public const uint ICON = 0x100;
        }

        public static class SW
        {
            public const int SHOWNORMAL = 1;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, int cbFileInfo, uint uFlags);

        /// <summary>
        /// Icon handles that SHGetFileInfo returns in hIcon are native resources and must be
        /// released with this call.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool DestroyIcon(IntPtr hIcon);

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowCmd);
    }
}
