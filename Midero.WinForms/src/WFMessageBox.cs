using System;
using System.Windows.Forms;

namespace Midero.WinForms
{
    /// <summary>
    /// Message boxes captioned with the application's name.
    /// </summary>
    public static class WFMessageBox
    {
        public static DialogResult Show(string text, MessageBoxIcon icon, MessageBoxButtons buttons,
            MessageBoxDefaultButton defaultButton, MessageBoxOptions options)
        {
            return MessageBox.Show(text, Application.ProductName, buttons, icon, defaultButton, options);
        }

        /// <summary>
        /// Shows the exception's message, and below it the inner exception's where there is one.
        /// </summary>
        public static void Error(Exception ex)
        {
            string text = ex.Message;
            if (ex.InnerException != null)
                text += Environment.NewLine + Environment.NewLine + ex.InnerException.Message;
            Show(text, MessageBoxIcon.Error, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, 0);
        }
    }
}
