/*
 * A settings tab that copies its text boxes and check boxes into a caller-supplied
 * SAConnectionStringBuilder when Connection is called. check2 only toggles whether edit3 is
 * enabled, and that enabled state decides whether LogFile is written.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using iAnywhere.Data.SQLAnywhere;

namespace Midero.WinForms.Dialogs.Login
{
public class TabAdvanced : WFPropPage
{
	public TabAdvanced()
	{
		InitializeComponent();
		// Running the handler once makes edit3's enabled state match check2's designer default,
		// which is unchecked.
		check2_CheckedChanged(this, null);
	}

	public void Connection(SAConnectionStringBuilder csb)
	{
		csb.ConnectionName = edit1.Text;
		csb.Charset = edit2.Text;
		// Checked by default, so the option is only written when the user clears it.
		if (!check1.Checked)
			csb.DisableMultiRowFetch = "Yes";
		if (edit3.Enabled)
			csb.LogFile = edit3.Text;
		// Raw text is appended after a semicolon as the last step, so anything typed here lands
		// after every builder-set keyword.
		if (!String.IsNullOrEmpty(edit4.Text))
			csb.ConnectionString += ";" + edit4.Text;
	}

	private void check2_CheckedChanged(object sender, EventArgs e)
	{
		edit3.Enabled = check2.Checked;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
			components.Dispose();
		base.Dispose(disposing);
	}

	#region Windows Form Designer generated code

	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabAdvanced));
		this.label1 = new System.Windows.Forms.Label();
		this.edit1 = new System.Windows.Forms.TextBox();
		this.label2 = new System.Windows.Forms.Label();
		this.edit2 = new System.Windows.Forms.TextBox();
		this.check1 = new System.Windows.Forms.CheckBox();
		this.check2 = new System.Windows.Forms.CheckBox();
		this.label3 = new System.Windows.Forms.Label();
		this.edit3 = new System.Windows.Forms.TextBox();
		this.label4 = new System.Windows.Forms.Label();
		this.edit4 = new System.Windows.Forms.TextBox();
		this.SuspendLayout();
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
		// label2
		// 
		resources.ApplyResources(this.label2, "label2");
		this.label2.Name = "label2";
		// 
		// edit2
		// 
		resources.ApplyResources(this.edit2, "edit2");
		this.edit2.Name = "edit2";
		// 
		// check1
		// 
		resources.ApplyResources(this.check1, "check1");
		this.check1.Checked = true;
		this.check1.CheckState = System.Windows.Forms.CheckState.Checked;
		this.check1.Name = "check1";
		this.check1.UseVisualStyleBackColor = true;
		// 
		// check2
		// 
		resources.ApplyResources(this.check2, "check2");
		this.check2.Name = "check2";
		this.check2.UseVisualStyleBackColor = true;
		this.check2.CheckedChanged += new System.EventHandler(this.check2_CheckedChanged);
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
		// 
		// label4
		// 
		resources.ApplyResources(this.label4, "label4");
		this.label4.Name = "label4";
		// 
		// edit4
		// 
		resources.ApplyResources(this.edit4, "edit4");
		this.edit4.Name = "edit4";
		// 
		// TabAdvanced
		// 
		resources.ApplyResources(this, "$this");
		this.Controls.Add(this.edit4);
		this.Controls.Add(this.label4);
		this.Controls.Add(this.edit3);
		this.Controls.Add(this.label3);
		this.Controls.Add(this.check2);
		this.Controls.Add(this.check1);
		this.Controls.Add(this.edit2);
		this.Controls.Add(this.label2);
		this.Controls.Add(this.edit1);
		this.Controls.Add(this.label1);
		this.Name = "TabAdvanced";
		this.ResumeLayout(false);
		this.PerformLayout();

	}

	#endregion

	private IContainer components;
	private Label label1;
	private TextBox edit1;
	private Label label2;
	private TextBox edit2;
	private CheckBox check1;
	private CheckBox check2;
	private Label label3;
	private TextBox edit3;
	private Label label4;
	private TextBox edit4;
}
}
