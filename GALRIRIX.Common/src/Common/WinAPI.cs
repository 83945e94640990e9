/*
 * Groups P/Invoke declarations for user32, shell32, kernel32 and uxtheme in a non-instantiable
 * class, together with the structs they marshal and one bit-packing helper. Callers use the raw
 * Win32 contracts directly: strings marshal per each CharSet, and window handles are IntPtr or
 * UInt32 as each declaration states. A handle from FindFirstFile must be released with FindClose.
 * GridHelper calls GetCurrentThemeName to choose group-row colours.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace GALRIRIX.Common
{
    public delegate int EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

    /// <summary>
    /// Объявления функций Windows API
    /// </summary>
    public sealed class WinAPI
    {
        private WinAPI() {}

        [DllImport("user32.dll")]
        public static extern bool MessageBeep(int uType);

        /// <summary>
        /// Auto CharSet keeps the string fields the same width as the Auto SHFileOperation entry
        /// point.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct SHFILEOPSTRUCT
        {
            public IntPtr hWnd;
            public int wFunc;
            public string pFrom;
            public string pTo;
            public short fFlags;
            public bool fAnyOperationsAborted;
            public IntPtr hNameMappings;
            public string lpszProgressTitle;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern int SHFileOperation(ref SHFILEOPSTRUCT lpFileOp);

        public enum FileAttributes : uint
        {
            FILE_ATTRIBUTE_DIRECTORY = 0x10
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct WIN32_FIND_DATA
        {
            public uint dwFileAttributes;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;
            public uint nFileSizeHigh;
            public uint nFileSizeLow;
            public uint dwReserved0;
            public uint dwReserved1;
            /// <summary>
            /// Inline buffers: 260 characters matches MAX_PATH, 14 the 8.3 short-name field.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string cFileName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
            public string cAlternateFileName;
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr FindFirstFile(string lpFileName, out WIN32_FIND_DATA lpFindFileData);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern bool FindNextFile(IntPtr hFindFile, out WIN32_FIND_DATA lpFindFileData);

        [DllImport("kernel32.dll")]
        public static extern bool FindClose(IntPtr hFindFile);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern UInt32 FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// A class, so it is passed by reference and [In, Out] copies the filled fields back.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class ManagedWindowPlacement
        {
            /// <summary>
            /// GetWindowPlacement requires length to hold the struct size; the initializer sets it
            /// from the marshaled layout.
            /// </summary>
            public uint length = (uint)Marshal.SizeOf(typeof(ManagedWindowPlacement));
            public uint flags;
            public uint showCmd;
            public System.Drawing.Point ptMinPosition;
            public System.Drawing.Point ptMaxPosition;
            public int left, top, right, bottom;
        }

        [DllImport("user32.dll")]
        public static extern bool GetWindowPlacement(UInt32 hWnd, [In, Out] ManagedWindowPlacement lpwndpl);

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(UInt32 hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(UInt32 hWnd);

        /// <summary>
        /// Writes theme file, colour scheme and size names into the caller's StringBuilders; each
        /// count is that buffer's capacity in characters.
        /// </summary>
        [DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
        public static extern int GetCurrentThemeName(StringBuilder pszThemeFileName, int dwMaxNameChars, StringBuilder pszColorBuff, int cchMaxColorChars, StringBuilder pszSizeBuff, int cchMaxSizeChars);

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        /// <summary>
        /// Собирает 32-битное значение из младшего и старшего слова
        /// </summary>
        public static int MakeLong(int loWord, int hiWord)
        {
            // Example: MakeLong(0x1234, 0x5) gives 0x00051234; loWord is masked to 16 bits so its
            // sign can't spill into the high word, while hiWord bits above 15 shift out.
            return (hiWord << 16) | (loWord & 0xFFFF);
        }
    }
}
