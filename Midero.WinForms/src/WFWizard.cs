/*
 * Wizard dialog built on WFPropSheet. The tab strip is shrunk to a one-pixel button row, and the
 * user moves between pages only with Back and Next. Leaving a page first runs that page's
 * UpdateData, and any exception there cancels the move. After each selection, UpdateControls
 * refreshes the header from the new page and sets the Back, Next and OK buttons.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Midero.WinForms
{
public class WFWizard : WFPropSheet
{
	public WFWizard()
	{
		InitializeComponent();
		hdrTitle.Font = new Font(hdrTitle.Font, FontStyle.Bold);
	}

	public Icon HeaderIcon
	{
		set
		{
			// The old image is captured by the inner using and disposed only after the new bitmap
			// is assigned.
			using (Icon icon = new Icon(value, hdrImage.Size))
			using (hdrImage.Image)
				hdrImage.Image = icon.ToBitmap();
		}
	}

	private WFPropPage GetTabPage(TabPage tab)
	{
		if (tab == null)
			return null;
		else
			return tab.Controls.OfType<WFPropPage>().FirstOrDefault();
	}

	private void UpdateControls()
	{
		int i = tabControl.SelectedIndex;
		WFPropPage page = GetTabPage(tabControl.SelectedTab);
		hdrTitle.Text = page?.HeaderTitle;
		hdrSubtitle.Text = page?.HeaderSubtitle;
		// With 3 tabs at index 0, Back is off, Next is on and OK is off; at index 2, Next is off
		// and OK becomes the AcceptButton.
		btnBack.Enabled = i > 0;
		btnNext.Enabled = i < tabControl.TabCount - 1;
		btnOK.Enabled = i == tabControl.TabCount - 1;
		AcceptButton = (btnNext.Enabled ? btnNext : btnOK);
	}

	private void tabChange_Click(object sender, EventArgs e)
	{
		try
		{
			// Any sender other than btnBack, including btnNext, moves forward one tab.
			int move = (sender == btnBack ? -1 : +1);
			int i = tabControl.SelectedIndex + move;
			if (i >= 0 && i < tabControl.TabCount)
				tabControl.SelectedIndex = i;
		}
		catch
		{
		}
	}

	private void tabControl_Deselecting(object sender, TabControlCancelEventArgs e)
	{
		try
		{
			using (new WaitCursor())
			{
				WFPropPage page = GetTabPage(e.TabPage);
				if (page != null)
					page.UpdateData(this, true);
			}
		}
		catch (Exception ex)
		{
			// Every failure keeps the user on the current page, but UserException shows no message
			// box here.
			if (!(ex is UserException))
				WFMessageBox.Error(ex);
			e.Cancel = true;
		}
	}

	private void tabControl_Selected(object sender, TabControlEventArgs e)
	{
		UpdateControls();
	}

	protected override void OnShown(EventArgs e)
	{
		// No Selected event has fired before first display, so the header and buttons are set
		// here.
		UpdateControls();
		base.OnShown(e);
	}
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
			components.Dispose();
		base.Dispose(disposing);
	}

	#region Windows Form Designer generated code

	private void InitializeComponent()
	{
		header = new Panel();
		hdrSubtitle = new Label();
		hdrTitle = new Label();
		hdrImage = new PictureBox();
		label1 = new Label();
		label2 = new Label();
		btnBack = new Button();
		btnNext = new Button();
		header.SuspendLayout();
		((ISupportInitialize)hdrImage).BeginInit();
		SuspendLayout();
		// 
		// tabControl
		// 
		tabControl.Appearance = TabAppearance.Buttons;
		tabControl.ItemSize = new Size(0, 1);
		tabControl.Location = new Point(0, 82);
		tabControl.Size = new Size(384, 141);
		tabControl.SizeMode = TabSizeMode.Fixed;
		tabControl.TabIndex = 2;
		tabControl.TabStop = false;
		tabControl.Selected += new TabControlEventHandler(tabControl_Selected);
		tabControl.Deselecting += new TabControlCancelEventHandler(tabControl_Deselecting);
		// 
		// btnOK
		// 
		btnOK.Location = new Point(222, 231);
		btnOK.TabIndex = 6;
		btnOK.Text = "Zakończ";
		// 
		// btnCancel
		// 
		btnCancel.Location = new Point(303, 231);
		btnCancel.TabIndex = 7;
		// 
		// header
		// 
		header.BackColor = SystemColors.Window;
		header.Controls.Add(hdrSubtitle);
		header.Controls.Add(hdrTitle);
		header.Controls.Add(hdrImage);
		header.Dock = DockStyle.Top;
		header.Location = new Point(0, 0);
		header.Name = "header";
		header.Size = new Size(384, 80);
		header.TabIndex = 1;
		// 
		// hdrSubtitle
		// 
		hdrSubtitle.AutoSize = true;
		hdrSubtitle.Location = new Point(30, 30);
		hdrSubtitle.Name = "hdrSubtitle";
		hdrSubtitle.Size = new Size(47, 15);
		hdrSubtitle.TabIndex = 2;
		hdrSubtitle.Text = "Subtitle";
		// 
		// hdrTitle
		// 
		hdrTitle.AutoSize = true;
		hdrTitle.Location = new Point(5, 5);
		hdrTitle.Name = "hdrTitle";
		hdrTitle.Size = new Size(29, 15);
		hdrTitle.TabIndex = 1;
		hdrTitle.Text = "Title";
		// 
		// hdrImage
		// 
		hdrImage.Dock = DockStyle.Right;
		hdrImage.Location = new Point(304, 0);
		hdrImage.Name = "hdrImage";
		hdrImage.Size = new Size(80, 80);
		hdrImage.SizeMode = PictureBoxSizeMode.CenterImage;
		hdrImage.TabIndex = 0;
		hdrImage.TabStop = false;
		// 
		// label1
		// 
		label1.BorderStyle = BorderStyle.Fixed3D;
		label1.Dock = DockStyle.Top;
		label1.Location = new Point(0, 80);
		label1.Name = "label1";
		label1.Size = new Size(384, 2);
		label1.TabIndex = 6;
		// 
		// label2
		// 
		label2.BorderStyle = BorderStyle.Fixed3D;
		label2.Dock = DockStyle.Bottom;
		label2.Location = new Point(0, 223);
		label2.Name = "label2";
		label2.Size = new Size(384, 2);
		label2.TabIndex = 3;
		// 
		// btnBack
		// 
		btnBack.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		btnBack.Location = new Point(60, 231);
		btnBack.Name = "btnBack";
		btnBack.Size = new Size(75, 23);
		btnBack.TabIndex = 4;
		btnBack.Text = "< Wstecz";
		btnBack.UseVisualStyleBackColor = true;
		btnBack.Click += new EventHandler(tabChange_Click);
		// 
		// btnNext
		// 
		btnNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		btnNext.Location = new Point(141, 231);
		btnNext.Name = "btnNext";
		btnNext.Size = new Size(75, 23);
		btnNext.TabIndex = 5;
		btnNext.Text = "Dalej >";
		btnNext.UseVisualStyleBackColor = true;
		btnNext.Click += new EventHandler(tabChange_Click);
		// 
		// WFWizard
		// 
		AutoScaleDimensions = new SizeF(7F, 15F);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(384, 261);
		Controls.Add(btnNext);
		Controls.Add(btnBack);
		Controls.Add(label2);
		Controls.Add(label1);
		Controls.Add(header);
		Name = "WFWizard";
		Padding = new Padding(0, 0, 0, 36);
		Controls.SetChildIndex(header, 0);
		Controls.SetChildIndex(label1, 0);
		Controls.SetChildIndex(label2, 0);
		Controls.SetChildIndex(btnOK, 0);
		Controls.SetChildIndex(btnCancel, 0);
		Controls.SetChildIndex(tabControl, 0);
		Controls.SetChildIndex(btnBack, 0);
		Controls.SetChildIndex(btnNext, 0);
		header.ResumeLayout(false);
		header.PerformLayout();
		((ISupportInitialize)hdrImage).EndInit();
		ResumeLayout(false);
	}

	#endregion

	private System.ComponentModel.IContainer components;
	protected Panel header;
	private Label hdrTitle;
	private Label hdrSubtitle;
	private PictureBox hdrImage;
	private Label label1;
	private Label label2;
	public Button btnBack;
	public Button btnNext;
}
}
