/*
 * Gathers TLS certificate and key-type settings and renders them as a semicolon-separated
 * parameter list for the TLS(...) encryption value that TabNetwork builds. ToString reads the four
 * text boxes through Add, then appends the tls_type and fips pair chosen by the radio buttons and
 * check box.
 */
using System.Windows.Forms;

namespace Midero.WinForms.Dialogs.Login
{
    /// <summary>
    /// TLS Dialog
    /// </summary>
    public class TLSDlg : WFDialog
    {
        private System.ComponentModel.IContainer components;
        private Label label1;
        private TextBox edit1;
        private Button button1;
        private Label label2;
        private TextBox edit2;
        private Label label3;
        private TextBox edit3;
        private Label label4;
        private TextBox edit4;
        private Label label5;
        private RadioButton radio1;
        private RadioButton radio2;
        private CheckBox check1;

        /// <summary>
        /// Syncs check1's enabled state with radio1's initial checked state.
        /// </summary>
        public TLSDlg()
        {
            InitializeComponent();
            radio1_CheckedChanged(this, null);
        } // TLSDlg()

        /// <summary>
        /// Trims the control's text. Empty or whitespace-only text adds nothing; otherwise it
        /// returns "Key=value;".
        /// </summary>
        public static string Add(string Key, Control Value)
        {
            string Res = Value.Text.Trim();
            if (Res.Length > 0)
                Res = Key + "=" + Res + ";";
            return Res;
        } // Add

        /// <summary>
        /// With only edit1 set to "c.pem", radio1 checked and check1 checked, the result is
        /// "trusted_certificates=c.pem;tls_type=rsa;fips=1".
        /// </summary>
        public override string ToString()
        {
            string Res = string.Empty;

            Res += Add("trusted_certificates", edit1);
            Res += Add("certificate_company", edit2);
            Res += Add("certificate_unit", edit3);
            Res += Add("certificate_name", edit4);

            // The ECC choice always sends fips=0 and ignores check1, which is disabled while
            // radio2 is selected.
            Res += radio2.Checked
                ? "tls_type=ecc;fips=0"
                : "tls_type=rsa;fips=" + (check1.Checked ? '1' : '0');

            return Res;
        } // ToString

        /// <summary>
        /// Fills edit1 with the chosen file path; cancelling leaves it unchanged.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            //--------------------------------------------------
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Filter = Resources.ResSybase.CertFilter;
                ofd.FilterIndex = 1;
                ofd.RestoreDirectory = true;
                ofd.ShowReadOnly = true;
                ofd.Title = Resources.ResSybase.CertTitle;

                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    edit1.Text = ofd.FileName;
                } // isOK
            } // using
        } // button1_Click

        /// <summary>
        /// Wired only to radio1, which also fires when radio2 takes the check, so check1 is enabled
        /// only for the RSA choice.
        /// </summary>
        private void radio1_CheckedChanged(object sender, System.EventArgs e)
        {
            check1.Enabled = radio1.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        } // Dispose

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TLSDlg));
            this.label1 = new Label();
            this.edit1 = new TextBox();
            this.button1 = new Button();
            this.label2 = new Label();
            this.edit2 = new TextBox();
            this.label3 = new Label();
            this.edit3 = new TextBox();
            this.label4 = new Label();
            this.edit4 = new TextBox();
            this.label5 = new Label();
            this.radio1 = new RadioButton();
            this.radio2 = new RadioButton();
            this.check1 = new CheckBox();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.AccessibleDescription = null;
            this.btnOK.AccessibleName = null;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.BackgroundImage = null;
            this.btnOK.Font = null;
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleDescription = null;
            this.btnCancel.AccessibleName = null;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackgroundImage = null;
            this.btnCancel.Font = null;
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // edit1
            // 
            this.edit1.AccessibleDescription = null;
            this.edit1.AccessibleName = null;
            resources.ApplyResources(this.edit1, "edit1");
            this.edit1.BackgroundImage = null;
            this.edit1.Font = null;
            this.edit1.Name = "edit1";
            // 
            // button1
            // 
            this.button1.AccessibleDescription = null;
            this.button1.AccessibleName = null;
            resources.ApplyResources(this.button1, "button1");
            this.button1.BackgroundImage = null;
            this.button1.Font = null;
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // edit2
            // 
            this.edit2.AccessibleDescription = null;
            this.edit2.AccessibleName = null;
            resources.ApplyResources(this.edit2, "edit2");
            this.edit2.BackgroundImage = null;
            this.edit2.Font = null;
            this.edit2.Name = "edit2";
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Font = null;
            this.label3.Name = "label3";
            // 
            // edit3
            // 
            this.edit3.AccessibleDescription = null;
            this.edit3.AccessibleName = null;
            resources.ApplyResources(this.edit3, "edit3");
            this.edit3.BackgroundImage = null;
            this.edit3.Font = null;
            this.edit3.Name = "edit3";
            // 
            // label4
            // 
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Font = null;
            this.label4.Name = "label4";
            // 
            // edit4
            // 
            this.edit4.AccessibleDescription = null;
            this.edit4.AccessibleName = null;
            resources.ApplyResources(this.edit4, "edit4");
            this.edit4.BackgroundImage = null;
            this.edit4.Font = null;
            this.edit4.Name = "edit4";
            // 
            // label5
            // 
            this.label5.AccessibleDescription = null;
            this.label5.AccessibleName = null;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Font = null;
            this.label5.Name = "label5";
            // 
            // radio1
            // 
            this.radio1.AccessibleDescription = null;
            this.radio1.AccessibleName = null;
            resources.ApplyResources(this.radio1, "radio1");
            this.radio1.BackgroundImage = null;
            this.radio1.Checked = true;
            this.radio1.Font = null;
            this.radio1.Name = "radio1";
            this.radio1.TabStop = true;
            this.radio1.UseVisualStyleBackColor = true;
            this.radio1.CheckedChanged += new System.EventHandler(this.radio1_CheckedChanged);
            // 
            // radio2
            // 
            this.radio2.AccessibleDescription = null;
            this.radio2.AccessibleName = null;
            resources.ApplyResources(this.radio2, "radio2");
            this.radio2.BackgroundImage = null;
            this.radio2.Font = null;
            this.radio2.Name = "radio2";
            this.radio2.UseVisualStyleBackColor = true;
            // 
            // check1
            // 
            this.check1.AccessibleDescription = null;
            this.check1.AccessibleName = null;
            resources.ApplyResources(this.check1, "check1");
            this.check1.BackgroundImage = null;
            this.check1.Font = null;
            this.check1.Name = "check1";
            this.check1.UseVisualStyleBackColor = true;
            // 
            // TLSDlg
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.check1);
            this.Controls.Add(this.radio2);
            this.Controls.Add(this.radio1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.edit4);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.edit3);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.edit2);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.edit1);
            this.Controls.Add(this.label1);
            this.Font = null;
            this.Icon = null;
            this.Name = "TLSForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        } // InitializeComponent
    } // TLSDlg
} // Midero.WinForms.Dialogs.Login
