/*
 * Collects SQL Anywhere connection settings from a tabbed login sheet and tests them by opening a
 * connection. When the user presses OK, TLoginDlg has each of its four pages write its part into
 * one SAConnectionStringBuilder. It then opens an SAConnection with the resulting string and runs
 * three SET TEMPORARY OPTION statements. The string is stored only once all of that succeeds.
 * TabNetwork turns its TCP/IP, timeout, buffer, compression and encryption controls into builder
 * properties, and gets the TLS parameters from a TLSDlg it keeps for its lifetime.
 */
using iAnywhere.Data.SQLAnywhere;
using System;
using System.Windows.Forms;

namespace Midero.WinForms.Dialogs.Login
{
    //==================================================
    // Network Tab
    //==================================================

    /// <summary>
    /// Network Tab
    /// </summary>
    public class TabNetwork : WFPropPage
    {
        private System.ComponentModel.IContainer components;
        private Label label1;
        private CheckBox check1;
        private TextBox edit1;
        private CheckBox check2;
        private Label label2;
        private NumericUpDown edit2;
        private Label label3;
        private Label label4;
        private NumericUpDown edit3;
        private Label label5;
        private Label label6;
        private NumericUpDown edit4;
        private Label label7;
        private CheckBox check3;
        private Label label8;
        private RadioButton radio1;
        private RadioButton radio2;
        private RadioButton radio3;
        private TextBox edit5;
        private Button button1;

        /// <summary>
        /// Runs both handlers once so the enabled state of the dependent controls matches the
        /// designer's initial check states before the page is shown.
        /// </summary>
        public TabNetwork()
        {
            InitializeComponent();
            check1_CheckedChanged(this, null);
            radio3_CheckedChanged(this, null);
        } // TabNetwork

        /// <summary>
        /// Writes only what differs from the defaults. A spin box left at its default value, an
        /// unchecked box or the first encryption radio button leaves that builder key unset.
        /// </summary>
        public void Connection(SAConnectionStringBuilder csb)
        {
            if (check1.Checked)
            {
                // With edit1 "host=srv" and check2 checked this yields "tcpip(host=srv),shmem";
                // with check2 clear, the trailing comma is trimmed, giving "tcpip(host=srv)".
                string comm_links = "tcpip(" + edit1.Text + "),";

                if (check2.Checked)
                    comm_links += "shmem";
                csb.CommLinks = comm_links.TrimEnd(new char[] { ',' });
            } // check1

            // The two timeout boxes are enabled only while check1 is checked, so the timeouts are
            // sent only together with a TCP/IP link.
            if (edit2.Enabled && (edit2.Value != defLTO))
                csb.LivenessTimeout = (int)edit2.Value;

            if (edit3.Enabled && (edit3.Value != defIDLE))
                csb.IdleTimeout = (int)edit3.Value;

            if (edit4.Value != defCBSIZE)
                csb.CommBufferSize = (int)edit4.Value;

            if (check3.Checked)
                csb.Compress = "Yes";

            // radio1 sends no Encryption key; radio3 wraps the parameter string that TLSDlg built
            // into edit5.
            if (radio2.Checked)
                csb.Encryption = "Simple";
            else if (radio3.Checked)
                csb.Encryption = "TLS(" + edit5.Text + ")";
        } // Connection

        /// <summary>
        /// Turning TCP/IP off also disables radio3, so a checked radio3 is moved to radio1 to keep
        /// an enabled choice selected.
        /// </summary>
        private void check1_CheckedChanged(object sender, EventArgs e)
        {
            edit1.Enabled =
            label2.Enabled = edit2.Enabled =
            label4.Enabled = edit3.Enabled = radio3.Enabled = check1.Checked;
            if (check1.Checked)
                edit1.Select();
            else if (radio3.Checked)
                radio1.Checked = true;
        } // check1_CheckedChanged

        private void radio3_CheckedChanged(object sender, EventArgs e)
        {
            edit5.Enabled = button1.Enabled = radio3.Checked;
        } // radio3_CheckedChanged

        /// <summary>
        /// One dialog instance per page, so its entries persist between button clicks; it is
        /// released in Dispose.
        /// </summary>
        private TLSDlg TLSOptions = new TLSDlg();
        /// <summary>
        /// These match the initial spin box values set in InitializeComponent. If one is changed
        /// without the other, Connection will send the designer value even when the user never
        /// touched the box.
        /// </summary>
        private static readonly int defLTO = 120;
        private static readonly int defIDLE = 240;
        private static readonly int defCBSIZE = 7300;

        /// <summary>
        /// Copies the TLS parameters into edit5 only when the dialog returns OK; any exception is
        /// shown in a message box instead of escaping the event handler.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                using (new WaitCursor())
                {
                    if (TLSOptions.ShowDialog(this) == DialogResult.OK)
                        edit5.Text = TLSOptions.ToString();
                } // using
            } // try
            catch (Exception ex)
            {
                WFMessageBox.Error(ex);
            } // catch
        } // button1_Click

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            if (disposing)
                TLSOptions.Dispose();
            base.Dispose(disposing);
        } // Dispose

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabNetwork));
            this.label1 = new Label();
            this.check1 = new CheckBox();
            this.edit1 = new TextBox();
            this.check2 = new CheckBox();
            this.label2 = new Label();
            this.edit2 = new NumericUpDown();
            this.label3 = new Label();
            this.label4 = new Label();
            this.edit3 = new NumericUpDown();
            this.label5 = new Label();
            this.label6 = new Label();
            this.edit4 = new NumericUpDown();
            this.label7 = new Label();
            this.check3 = new CheckBox();
            this.label8 = new Label();
            this.radio1 = new RadioButton();
            this.radio2 = new RadioButton();
            this.radio3 = new RadioButton();
            this.edit5 = new TextBox();
            this.button1 = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.edit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edit3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edit4)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // check1
            // 
            resources.ApplyResources(this.check1, "check1");
            this.check1.Name = "check1";
            this.check1.UseVisualStyleBackColor = true;
            this.check1.CheckedChanged += new EventHandler(this.check1_CheckedChanged);
            // 
            // edit1
            // 
            resources.ApplyResources(this.edit1, "edit1");
            this.edit1.Name = "edit1";
            // 
            // check2
            // 
            resources.ApplyResources(this.check2, "check2");
            this.check2.Checked = true;
            this.check2.CheckState = CheckState.Checked;
            this.check2.Name = "check2";
            this.check2.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // edit2
            // 
            resources.ApplyResources(this.edit2, "edit2");
            this.edit2.Maximum = new decimal(new int[] { 32767, 0, 0, 0 });
            this.edit2.Name = "edit2";
            this.edit2.Value = new decimal(new int[] { 120, 0, 0, 0 });
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // edit3
            // 
            resources.ApplyResources(this.edit3, "edit3");
            this.edit3.Maximum = new decimal(new int[] { 32767, 0, 0, 0 });
            this.edit3.Name = "edit3";
            this.edit3.Value = new decimal(new int[] { 240, 0, 0, 0 });
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // edit4
            // 
            resources.ApplyResources(this.edit4, "edit4");
            this.edit4.Maximum = new decimal(new int[] { 32767, 0, 0, 0 });
            this.edit4.Name = "edit4";
            this.edit4.Value = new decimal(new int[] { 7300, 0, 0, 0 });
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // check3
            // 
            resources.ApplyResources(this.check3, "check3");
            this.check3.Name = "check3";
            this.check3.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // radio1
            // 
            resources.ApplyResources(this.radio1, "radio1");
            this.radio1.Checked = true;
            this.radio1.Name = "radio1";
            this.radio1.TabStop = true;
            this.radio1.UseVisualStyleBackColor = true;
            // 
            // radio2
            // 
            resources.ApplyResources(this.radio2, "radio2");
            this.radio2.Name = "radio2";
            this.radio2.UseVisualStyleBackColor = true;
            // 
            // radio3
            // 
            resources.ApplyResources(this.radio3, "radio3");
            this.radio3.Name = "radio3";
            this.radio3.UseVisualStyleBackColor = true;
            this.radio3.CheckedChanged += new EventHandler(this.radio3_CheckedChanged);
            // 
            // edit5
            // 
            resources.ApplyResources(this.edit5, "edit5");
            this.edit5.Name = "edit5";
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // TabNetwork
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.button1);
            this.Controls.Add(this.edit5);
            this.Controls.Add(this.radio3);
            this.Controls.Add(this.radio2);
            this.Controls.Add(this.radio1);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.check3);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.edit4);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.edit3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.edit2);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.check2);
            this.Controls.Add(this.edit1);
            this.Controls.Add(this.check1);
            this.Controls.Add(this.label1);
            this.Name = "TabNetwork";
            ((System.ComponentModel.ISupportInitialize)(this.edit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edit3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edit4)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        } // InitializeComponent
    } // TabNetwork

    //==================================================
    // Login Dialog
    //==================================================
    /// <summary>
    /// Login Dialog
    /// </summary>
    public class TLoginDlg : WFPropSheet
    {
        public TabLogin page1;
        public TabDatabase page2;
        public TabNetwork page3;
        public TabAdvanced page4;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Pages are added in this order, which is also the order in which OnOK asks them to fill
        /// the builder.
        /// </summary>
        public TLoginDlg()
        { 
            InitializeComponent();
            Icon = Properties.Resources.sqlany_ico;
            AddPage(page1 = new TabLogin());
            AddPage(page2 = new TabDatabase());
            AddPage(page3 = new TabNetwork());
            AddPage(page4 = new TabAdvanced());
            ShowIcon = true;
        } // TLoginDlg

        /// <summary>
        /// Assigned by OnOK only after the connection has opened and all three statements have run;
        /// a cancelled or failed attempt leaves it unchanged.
        /// </summary>
        public string ConnectionString
        { get; set; }

        private static readonly string auth = "SET TEMPORARY OPTION CONNECTION_AUTHENTICATION='Company=Example Corp;Application=FormAnalyzer;Signature=<connection-authentication-signature>'";
        private static readonly string opt1 = "SET TEMPORARY OPTION BLOCKING='Off'";
        private static readonly string opt2 = "SET TEMPORARY OPTION ansi_update_constraints='Off'";

        /// <summary>
        /// Builds the string from all pages and retries the open until it succeeds. It ends by
        /// throwing when the user cancels the password prompt or when any other SQL Anywhere error
        /// occurs.
        /// </summary>
        protected override void OnOK()
        {
            //--------------------------------------------------
            SAConnectionStringBuilder csb = new SAConnectionStringBuilder();
            // If two pages set the same key, the later call's value replaces the earlier one.
            page1.Connection(csb); page2.Connection(csb);
            page3.Connection(csb); page4.Connection(csb);
            //--------------------------------------------------
            string cs = csb.ConnectionString;

            //--------------------------------------------------
            using (SAConnection con = new SAConnection())
            using (SACommand cmd = new SACommand(auth, con))
            {
                // Each pass reassigns the connection string, because the password dialog may have
                // replaced cs on the previous pass.
                while (con.State != System.Data.ConnectionState.Open)
                {
                    try
                    {
                        con.ConnectionString = cs;
                        con.Open();

                        // The authentication statement runs first, then the two options, all on
                        // the same open connection.
                        cmd.ExecuteNonQuery();
                        cmd.CommandText = opt1;
                        cmd.ExecuteNonQuery();
                        cmd.CommandText = opt2;
                        cmd.ExecuteNonQuery();
                    } // try
                    catch (iAnywhere.Data.SQLAnywhere.SAException ex)
                    {
                        // Only native error -1152 leads to the password prompt. Any other SQL
                        // Anywhere error is wrapped with a resource message and rethrown, which
                        // ends the loop.
                        if (ex.NativeError != -1152)
                            throw new Exception(Resources.ResSybase.ErrConnect, ex);
                        // else
                        using (TPwdDlg NewPwd = new TPwdDlg(true))
                        {
                            NewPwd.UserID = page1.UserID;
                            NewPwd.ConnectionString = cs;
                            // Cancelling throws ApplicationException, which leaves the loop
                            // without storing a connection string.
                            if (NewPwd.ShowDialog(this) != DialogResult.OK)
                                throw new ApplicationException();
                            cs = NewPwd.ConnectionString;
                        } // NewPwd
                    } // catch
                } // while

                ConnectionString = cs;
            } // using
        } // OnOK

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        } // Dispose

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TLoginDlg));
            this.SuspendLayout();
            resources.ApplyResources(this.tabControl, "tabControl");
            resources.ApplyResources(this.btnOK, "btnOK");
            resources.ApplyResources(this.btnCancel, "btnCancel");
            // 
            // TLoginDlg
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "TLoginDlg";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        } // InitializeComponent
    } // TLoginDlg
} // Midero.WinForms.Dialogs.Login
