using System;

namespace GALRIRIX.Common
{
    public delegate int EnumWindowsProc(IntPtr hWnd, IntPtr lParam);
}
