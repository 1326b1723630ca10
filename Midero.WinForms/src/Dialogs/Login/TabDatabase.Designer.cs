using System;
using System.Windows.Forms;
using Midero.WinForms.Resources;

namespace Midero.WinForms.Dialogs.Login
{
public class TabDatabase : WFPropPage
{
	public TabDatabase()
	{
		InitializeComponent();
		edit_TextChanged(this, null);
	}

	public void Connection(iAnywhere.Data.SQLAnywhere.SAConnectionStringBuilder csb)
	{
		if (check1.Enabled && !check1.Checked)
			csb.AutoStart = "No";
		if (!check2.Checked)
			csb.AutoStop = "No";
		csb.ServerName = edit1.Text;
		csb.StartLine = edit2.Text;
		csb.DatabaseName = edit3.Text;
		csb.DatabaseFile = edit4.Text;
		csb.DatabaseKey = edit5.Text;
	}

	private void edit_TextChanged(object sender, EventArgs e)
	{
		check1.Enabled = edit2.Text.Length > 0 || edit4.Text.Length > 0;
	}

	private void button1_Click(object sender, EventArgs e)
	{
		using (OpenFileDialog dlg = new OpenFileDialog())
		{
			dlg.Filter = ResSybase.DBFilter;
			dlg.FilterIndex = 1;
			dlg.RestoreDirectory = true;
			dlg.ShowReadOnly = true;
			dlg.Title = ResSybase.DBTitle;
			if (dlg.ShowDialog(this) == DialogResult.OK)
				edit4.Text = dlg.FileName;
		}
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
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabDatabase));
		this.label1 = new System.Windows.Forms.Label();
		this.edit1 = new System.Windows.Forms.TextBox();
		this.label2 = new System.Windows.Forms.Label();
		this.edit2 = new System.Windows.Forms.TextBox();
		this.label3 = new System.Windows.Forms.Label();
		this.edit3 = new System.Windows.Forms.TextBox();
		this.label4 = new System.Windows.Forms.Label();
		this.edit4 = new System.Windows.Forms.TextBox();
		this.button1 = new System.Windows.Forms.Button();
		this.label5 = new System.Windows.Forms.Label();
		this.edit5 = new System.Windows.Forms.TextBox();
		this.check1 = new System.Windows.Forms.CheckBox();
		this.check2 = new System.Windows.Forms.CheckBox();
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
		this.edit2.TextChanged += new System.EventHandler(this.edit_TextChanged);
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
		this.edit4.TextChanged += new System.EventHandler(this.edit_TextChanged);
		// 
		// button1
		// 
		resources.ApplyResources(this.button1, "button1");
		this.button1.Name = "button1";
		this.button1.UseVisualStyleBackColor = true;
		this.button1.Click += new System.EventHandler(this.button1_Click);
		// 
		// label5
		// 
		resources.ApplyResources(this.label5, "label5");
		this.label5.Name = "label5";
		// 
		// edit5
		// 
		resources.ApplyResources(this.edit5, "edit5");
		this.edit5.Name = "edit5";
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
		this.check2.Checked = true;
		this.check2.CheckState = System.Windows.Forms.CheckState.Checked;
		this.check2.Name = "check2";
		this.check2.UseVisualStyleBackColor = true;
		// 
		// TabDatabase
		// 
		resources.ApplyResources(this, "$this");
		this.Controls.Add(this.check2);
		this.Controls.Add(this.check1);
		this.Controls.Add(this.edit5);
		this.Controls.Add(this.label5);
		this.Controls.Add(this.button1);
		this.Controls.Add(this.edit4);
		this.Controls.Add(this.label4);
		this.Controls.Add(this.edit3);
		this.Controls.Add(this.label3);
		this.Controls.Add(this.edit2);
		this.Controls.Add(this.label2);
		this.Controls.Add(this.edit1);
		this.Controls.Add(this.label1);
		this.Name = "TabDatabase";
		this.ResumeLayout(false);
		this.PerformLayout();

	}

	#endregion

	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.TextBox edit1;
	private System.Windows.Forms.Label label2;
	private System.Windows.Forms.TextBox edit2;
	private System.Windows.Forms.Label label3;
	private System.Windows.Forms.TextBox edit3;
	private System.Windows.Forms.Label label4;
	private System.Windows.Forms.TextBox edit4;
	private System.Windows.Forms.Button button1;
	private System.Windows.Forms.Label label5;
	private System.Windows.Forms.TextBox edit5;
	private System.Windows.Forms.CheckBox check1;
	private System.Windows.Forms.CheckBox check2;
}
}
