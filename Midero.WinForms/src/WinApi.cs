using System.Runtime.InteropServices;

namespace Midero.WinForms
{
    /// <summary>
    /// user32's window placement calls. Where user32 does not exist, stubs/WinApi.cs is compiled
    /// in place of this file.
    /// </summary>
    internal static class WinApi
    {
        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetWindowPlacement(nint hWnd, out WindowPlacement lpwndpl);

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetWindowPlacement(nint hWnd, [In] ref WindowPlacement lpwndpl);
    }
}
