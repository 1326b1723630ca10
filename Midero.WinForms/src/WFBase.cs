using System;
using System.Windows.Forms;

namespace Midero.WinForms
{
    /// <summary>
    /// Base of the library's user controls.
    /// </summary>
    public class WFControl : UserControl
    {
    }

    /// <summary>
    /// Base of the library's forms.
    /// </summary>
    public class WFForm : Form
    {
    }

    /// <summary>
    /// Thrown once the user has been told what is wrong, so that no other message box follows.
    /// </summary>
    public class UserException : Exception
    {
    }

    /// <summary>
    /// Shows the wait cursor until disposed, then puts back the cursor it replaced.
    /// </summary>
    public class WaitCursor : IDisposable
    {
        private readonly Cursor previous = Cursor.Current;

        public WaitCursor()
        {
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Cursor.Current = previous;
        }
    }
}
