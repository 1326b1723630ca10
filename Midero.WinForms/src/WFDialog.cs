using System;
using System.Windows.Forms;

namespace Midero.WinForms
{
    /// <summary>
    /// A dialog with OK and Cancel. OK runs OnOK and closes with DialogResult.OK only when OnOK
    /// returns; an exception out of OnOK keeps the dialog open.
    /// </summary>
    public class WFDialog : WFForm
    {
        public System.Windows.Forms.Button btnOK;
        public System.Windows.Forms.Button btnCancel;

        public WFDialog() : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Validates and saves the dialog's data. Throws, e.g. through Fail, to keep it open.
        /// </summary>
        protected virtual void OnOK() { }

        /// <summary>
        /// Shows msg, focuses ctrl if selectable, and throws UserException.
        /// </summary>
        public virtual void Fail(string msg, Control ctrl = null)
        {
            WFMessageBox.Show(msg, MessageBoxIcon.Exclamation, MessageBoxButtons.OK,
                MessageBoxDefaultButton.Button1, 0);
            if (ctrl != null && ctrl.CanSelect)
                ctrl.Select();
            throw new UserException();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                OnOK();
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // A UserException has told the user already, and a bare ApplicationException is a
                // step the user cancelled: neither gets an error box.
                if (!(ex is UserException) && ex.GetType() != typeof(ApplicationException))
                    WFMessageBox.Error(ex);
            }
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(121, 231);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(202, 231);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Anuluj";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // WFDialog
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WFDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
