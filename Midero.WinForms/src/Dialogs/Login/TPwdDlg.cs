/*
 * Dialog that asks for a new password twice and, on OK, adds it to the connection string as the
 * SQL Anywhere NewPassword setting. The caller fills UserID, shown read-only, and ConnectionString
 * before showing it, and reads ConnectionString back afterwards.
 */
using System.Windows.Forms;
using iAnywhere.Data.SQLAnywhere;
using Midero.WinForms.Resources;

namespace Midero.WinForms.Dialogs.Login
{
    /// <summary>
    /// New Password Dialog
    /// </summary>
    public class TPwdDlg : WFDialog
    {
        private Label label0;
        private Label label1;
        private TextBox edit0;
        private Label label2;
        private TextBox edit1;
        private Label label3;
        private TextBox edit2;

        /// <summary>
        /// expired shows that the server asks for a new password because the old one expired.
        /// </summary>
        public TPwdDlg(bool expired)
        {
            InitializeComponent();
            Text = ResSybase.PwdTitle;
            label0.Text = ResSybase.PwdSubTitle;
            label0.Visible = expired;
        } // TPwdDlg

        public string UserID
        {
            get { return edit0.Text; }
            set { edit0.Text = value; }
        } // UserID

        /// <summary>
        /// The connection string to open; after OK it also carries NewPassword.
        /// </summary>
        public string ConnectionString
        { get; set; }

        protected override void OnOK()
        {
            // An empty entry is checked before a mismatch, and each is reported through Fail
            // together with the box that holds the error.
            if (edit1.Text.Length == 0)
                Fail(ResSybase.ErrPwdEmpty, edit1);
            if (edit1.Text != edit2.Text)
                Fail(ResSybase.ErrPwdConfirm, edit2);

            // The builder parses the existing string and writes it back out, so the other settings
            // keep their values and only NewPassword is added or replaced.
            SAConnectionStringBuilder csb = new SAConnectionStringBuilder();
            csb.ConnectionString = ConnectionString;
            csb.NewPassword = edit1.Text;
            ConnectionString = csb.ConnectionString;
        } // OnOK

        private void InitializeComponent()
        {
            this.label0 = new Label();
            this.label1 = new Label();
            this.edit0 = new TextBox();
            this.label2 = new Label();
            this.edit1 = new TextBox();
            this.label3 = new Label();
            this.edit2 = new TextBox();
            this.SuspendLayout();
            // 
            // label0
            // 
            this.label0.Location = new System.Drawing.Point(12, 9);
            this.label0.Name = "label0";
            this.label0.Size = new System.Drawing.Size(290, 20);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 38);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(110, 20);
            this.label1.Text = "Użytkownik:";
            // 
            // edit0
            // 
            this.edit0.Location = new System.Drawing.Point(128, 35);
            this.edit0.Name = "edit0";
            this.edit0.ReadOnly = true;
            this.edit0.Size = new System.Drawing.Size(174, 20);
            this.edit0.TabStop = false;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 65);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(110, 20);
            this.label2.Text = "Nowe hasło:";
            // 
            // edit1
            // 
            this.edit1.Location = new System.Drawing.Point(128, 62);
            this.edit1.Name = "edit1";
            this.edit1.PasswordChar = '*';
            this.edit1.Size = new System.Drawing.Size(174, 20);
            this.edit1.TabIndex = 0;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(12, 92);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(110, 20);
            this.label3.Text = "Powtórz hasło:";
            // 
            // edit2
            // 
            this.edit2.Location = new System.Drawing.Point(128, 89);
            this.edit2.Name = "edit2";
            this.edit2.PasswordChar = '*';
            this.edit2.Size = new System.Drawing.Size(174, 20);
            this.edit2.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(146, 125);
            this.btnOK.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(227, 125);
            this.btnCancel.TabIndex = 3;
            // 
            // TPwdDlg
            // 
            this.ClientSize = new System.Drawing.Size(314, 160);
            this.Controls.Add(this.edit2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.edit1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.edit0);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label0);
            this.Name = "TPwdDlg";
            this.ResumeLayout(false);
            this.PerformLayout();
        } // InitializeComponent
    } // TPwdDlg
} // Midero.WinForms.Dialogs.Login
