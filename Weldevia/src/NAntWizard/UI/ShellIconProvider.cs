/*
 * Gets the shell icon of an existing file at an absolute path through SHGetFileInfo, then returns
 * a managed copy and releases the native icon handle.
 */
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace Weldevia.NAntWizard.UI
{
    internal static class ShellIconProvider
    {
        public static Icon GetFileIcon(string fullFilePath)
        {
            Contract.Check(Path.IsPathRooted(fullFilePath), "fullFilePath must be an absolute path");

            if(!File.Exists(fullFilePath))
            {
                throw new FileNotFoundException(string.Empty, fullFilePath);
            }

            NativeMethods.SHFILEINFO fileInfo = new NativeMethods.SHFILEINFO();
            NativeMethods.SHGetFileInfo(fullFilePath, 0, ref fileInfo, Marshal.SizeOf(fileInfo), NativeMethods.SHGFI.ICON);
            // The clone is taken before DestroyIcon because an Icon made by FromHandle does not
            // own the handle, so it would be invalid once the handle is destroyed.
            Icon icon = Icon.FromHandle(fileInfo.hIcon).Clone() as Icon;
            NativeMethods.DestroyIcon(fileInfo.hIcon);

            return icon;
        }
    }
}
