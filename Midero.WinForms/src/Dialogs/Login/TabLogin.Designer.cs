using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

using iAnywhere.Data.SQLAnywhere;

namespace Midero.WinForms.Dialogs.Login
{
    /// <summary>
    /// Login Tab
    /// </summary>
    public class TabLogin : WFPropPage
    {
        private System.ComponentModel.IContainer components;
        private RadioButton radio1;
        private RadioButton radio2;
        private Label label1;
        private TextBox edit1;
        private TextBox edit2;
        private Label label2;
        private Label label3;
        private TextBox edit3;
        private Label label4;
        private ComboBox combo1;
        private Label label5;
        private Button button1;

        public TabLogin()
        {
            InitializeComponent();

            edit2.PasswordChar = '*';
            ListODBCsources();
        } // TabLogin

        public string UserID
        { get
            {
                string UID = edit1.Text;
                if (UID != string.Empty)
                    return UID;

                StringBuilder odbcBuf = new StringBuilder(512);
                if (combo1.SelectedIndex > 0 &&
                    SQLGetPrivateProfileString(combo1.Text, "UID", string.Empty,
                    odbcBuf, 512, "ODBC.INI") > 0)
                    return odbcBuf.ToString();

                if (edit3.Text != string.Empty)
                    if (GetPrivateProfileString("ODBC", "UID", string.Empty,
                        odbcBuf, 512, edit3.Text) > 0)
                        return odbcBuf.ToString();

                return UID;
            } // get
        } // UserID

        public string ODBCSource
        { get
            {
                return combo1.Text;
            } // get
            set
            {
                int i = combo1.FindStringExact(value);
                if (i >= 0)
                    combo1.SelectedIndex = i;
            } // set
        } // ODBCSource

        public void Connection(SAConnectionStringBuilder csb)
        {
            if (radio2.Checked)
            {
                csb.UserID = edit1.Text;
                csb.Password = edit2.Text;
            }
            else
                csb.Integrated = "Yes";

            if (combo1.SelectedIndex > 0)
                csb.DataSourceName = combo1.Text;
            else
                csb.FileDataSourceName = edit3.Text;
        } // Connection


        private void ListODBCsources()
        {
            const int maxSrvLen = 1024;
            const int maxDrvLen = 1024;

            //--------------------------------------------------
            IntPtr henv = IntPtr.Zero;
            int rZero = SQLAllocEnv(ref henv);
            //--------------------------------------------------
            if (rZero != -1)
            {
                StringBuilder srvBuff = new StringBuilder(maxSrvLen);
                StringBuilder drvBuff = new StringBuilder(maxDrvLen);
                int srvLenOut = 0;
                int drvLenOut = 0;

                //--------------------------------------------------
                int rFirst = SQLDataSources(henv, 32,
                    srvBuff, srvBuff.Capacity, ref srvLenOut,
                    drvBuff, drvBuff.Capacity, ref drvLenOut);
                while (rFirst == 0)
                {
                    if ("SQL Anywhere 11".CompareTo(drvBuff.ToString()) == 0)
                        combo1.Items.Add(srvBuff.ToString());
                    rFirst = SQLDataSources(henv, 1,
                        srvBuff, srvBuff.Capacity, ref srvLenOut,
                        drvBuff, drvBuff.Capacity, ref drvLenOut);
                } // while
                SQLFreeEnv(henv);
            } // henv

            combo1.Sorted = false;
            combo1.Items.Insert(0, Resources.ResSybase.ODBCEmpty);
            combo1.SelectedIndex = combo1.FindStringExact(string.Empty);
            if (combo1.SelectedIndex < 0)
                combo1.SelectedIndex = 0;
        } // ListODBCsources

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            radio2_CheckedChanged(this, null);
        }

        //--------------------------------------------------
        // kontrole
        //--------------------------------------------------
        private void radio2_CheckedChanged(object sender, System.EventArgs e)
        {
            label1.Enabled = edit1.Enabled =
            label2.Enabled = edit2.Enabled = radio2.Checked;
            if (radio2.Checked)
                edit1.Select();
        } // radio2_CheckedChanged

        private void combo1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            edit3.Enabled = button1.Enabled = label4.Enabled = combo1.SelectedIndex == 0;
        } // combo1_SelectedIndexChanged

        private void edit3_TextChanged(object sender, System.EventArgs e)
        {
            combo1.Enabled = label5.Enabled = edit3.Text.Length == 0;
        } // edit3_TextChanged

        private void button1_Click(object sender, System.EventArgs e)
        {
            //--------------------------------------------------
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Filter = Resources.ResSybase.ODBCFilter;
                ofd.FilterIndex = 1;
                ofd.RestoreDirectory = true;
                ofd.ShowReadOnly = true;
                ofd.Title = Resources.ResSybase.ODBCTitle;

                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    edit3.Text = ofd.FileName;
                } // isOK
            } // using
        } // button1_Click

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        } // Dispose

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabLogin));
            this.radio1 = new RadioButton();
            this.radio2 = new RadioButton();
            this.label1 = new Label();
            this.edit1 = new TextBox();
            this.edit2 = new TextBox();
            this.label2 = new Label();
            this.label3 = new Label();
            this.edit3 = new TextBox();
            this.label4 = new Label();
            this.combo1 = new ComboBox();
            this.label5 = new Label();
            this.button1 = new Button();
            this.SuspendLayout();
            // 
            // radio1
            // 
            resources.ApplyResources(this.radio1, "radio1");
            this.radio1.Name = "radio1";
            this.radio1.TabStop = true;
            this.radio1.UseVisualStyleBackColor = true;
            // 
            // radio2
            // 
            resources.ApplyResources(this.radio2, "radio2");
            this.radio2.Checked = true;
            this.radio2.Name = "radio2";
            this.radio2.TabStop = true;
            this.radio2.UseVisualStyleBackColor = true;
            this.radio2.CheckedChanged += new System.EventHandler(this.radio2_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // edit1
            // 
            resources.ApplyResources(this.edit1, "edit1");
            this.edit1.Name = "edit1";
            // 
            // edit2
            // 
            resources.ApplyResources(this.edit2, "edit2");
            this.edit2.Name = "edit2";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // edit3
            // 
            resources.ApplyResources(this.edit3, "edit3");
            this.edit3.Name = "edit3";
            this.edit3.TextChanged += new System.EventHandler(this.edit3_TextChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // combo1
            // 
            resources.ApplyResources(this.combo1, "combo1");
            this.combo1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.combo1.Name = "combo1";
            this.combo1.Sorted = true;
            this.combo1.SelectedIndexChanged += new System.EventHandler(this.combo1_SelectedIndexChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // TabLogin
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.button1);
            this.Controls.Add(this.edit3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.combo1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.edit2);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.edit1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.radio2);
            this.Controls.Add(this.radio1);
            this.Name = "TabLogin";
            this.ResumeLayout(false);
            this.PerformLayout();
        } // InitializeComponent

        //--------------------------------------------------
        // DLL
        //--------------------------------------------------
        [DllImport("Odbc32.dll")]
        private static extern int SQLAllocEnv(ref IntPtr EnvHandle);

        [DllImport("Odbc32.dll")]
        private static extern int SQLFreeEnv(IntPtr EnvHandle);

        [DllImport("Odbc32.dll")]
        private static extern int SQLDataSources(IntPtr EnvHandle, int Direction,
            StringBuilder Server, int ServerLenIn, ref int ServerLenOut,
            StringBuilder Driver, int DriverLenIn, ref int DriverLenOut);

        [DllImport("Odbccp32.dll")]
        private static extern int SQLGetPrivateProfileString(string lpszSection,
            string lpszEntry, string lpszDefault, StringBuilder RetBuffer,
            int cbRetBuffer, string lpszFilename);

        [DllImport("Kernel32.dll")]
        private static extern int GetPrivateProfileString(string lpszSection,
            string lpszEntry, string lpszDefault, StringBuilder RetBuffer,
            int cbRetBuffer, string lpszFilename);
    } // TabLogin

} // Midero.WinForms.Dialogs.Login
