// Stand-in for user32's GetWindowPlacement and SetWindowPlacement, which do not exist under Mono.
// Midero.WinForms compiles it in place of src/WinApi.cs where the OS is not Windows. It reads and
// sets the Form behind the handle; a handle that is not a Form's gives false.
using System.Drawing;
using System.Windows.Forms;

namespace Midero.WinForms
{
    internal static class WinApi
    {
        public static bool GetWindowPlacement(nint hWnd, out WindowPlacement lpwndpl)
        {
            lpwndpl = WindowPlacement.Default;
            Form form = Control.FromHandle(hWnd) as Form;
            if (form == null)
                return false;

            switch (form.WindowState)
            {
                case FormWindowState.Maximized: lpwndpl.ShowCmd = ShowWindowCommands.ShowMaximized; break;
                case FormWindowState.Minimized: lpwndpl.ShowCmd = ShowWindowCommands.ShowMinimized; break;
                default: lpwndpl.ShowCmd = ShowWindowCommands.ShowNormal; break;
            }
            Rectangle rc = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
            lpwndpl.NormalPosition = new RECT { left = rc.Left, top = rc.Top, right = rc.Right, bottom = rc.Bottom };
            return true;
        }

        public static bool SetWindowPlacement(nint hWnd, ref WindowPlacement lpwndpl)
        {
            Form form = Control.FromHandle(hWnd) as Form;
            if (form == null)
                return false;

            RECT rc = lpwndpl.NormalPosition;
            form.WindowState = FormWindowState.Normal;
            form.Bounds = Rectangle.FromLTRB(rc.left, rc.top, rc.right, rc.bottom);
            switch (lpwndpl.ShowCmd)
            {
                case ShowWindowCommands.ShowMaximized: form.WindowState = FormWindowState.Maximized; break;
                case ShowWindowCommands.ShowMinimized: form.WindowState = FormWindowState.Minimized; break;
            }
            return true;
        }
    }
}
