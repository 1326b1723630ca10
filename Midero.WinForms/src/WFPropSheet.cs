/*
 * Dialog that hosts WFPropPage instances as tabs of a TabControl above its OK and Cancel buttons.
 * AddPage wraps each page in its own TabPage, and UpdateData later finds the pages again as the
 * first child of each tab. OK saves them all through UpdateData(true). Fail brings forward the tab
 * holding the offending control before the dialog reports the error.
 */
using System;
using System.Windows.Forms;

namespace Midero.WinForms
{
    public class WFPropSheet : WFDialog
    {
        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.TabControl tabControl;

        public WFPropSheet() : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The page fills its tab, whose caption is TabText; pages must be added this way for
        /// UpdateData to find them.
        /// </summary>
        public void AddPage(WFPropPage thePage)
        {
            var pg = new TabPage();

            pg.Text = thePage.TabText;
            pg.Controls.Add(thePage);
            pg.UseVisualStyleBackColor = true;

            thePage.Dock = DockStyle.Fill;
            this.tabControl.Controls.Add(pg);
        }

        public void UpdateData(bool bSave)
        {
            foreach (TabPage page in this.tabControl.TabPages)
            {
                // Only the first child of each tab is checked, matching the layout AddPage builds;
                // tabs holding anything else are skipped.
                if (page.Controls.Count > 0)
                {
                    var ctrl = page.Controls[0] as WFPropPage;
                    if (ctrl != null)
                        ctrl.UpdateData(this, bSave);
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            var ctrl = this.tabControl;
            // If the tab strip got the initial focus, focus moves forward to the first tab-stop
            // control inside the pages, without wrapping.
            if (ctrl.Focused)
                ctrl.SelectNextControl(null, true, true, true, false);
        }

        public override void Fail(string msg, Control ctrl = null)
        {
            var page = TabFromControl(ctrl);
            if (page != null)
                tabControl.SelectedTab = page;
            base.Fail(msg, ctrl);
        }

        /// <summary>
        /// Walks up the parent chain and returns the nearest enclosing TabPage; null for a null
        /// control or one outside any tab.
        /// </summary>
        public TabPage TabFromControl(Control ctrl)
        {
            while (ctrl != null)
            {
                if (ctrl.Parent is TabPage)
                    return (TabPage)ctrl.Parent;
                ctrl = ctrl.Parent;
            }
            return null;
        }

        protected override void OnOK()
        {
            UpdateData(true);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.tabControl = new System.Windows.Forms.TabControl();
            this.SuspendLayout();
            // 
            // btnOK
            //
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(121, 231);
            this.btnOK.TabIndex = 1;
            // 
            // btnCancel
            //
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(202, 231);
            this.btnCancel.TabIndex = 2;
            // 
            // tabControl
            //
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(6, 6);
            this.tabControl.Multiline = true;
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(272, 219);
            this.tabControl.TabIndex = 0;
            // 
            // WFPropSheet
            //
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.Controls.Add(this.tabControl);
            this.Name = "WFPropSheet";
            this.Padding = new System.Windows.Forms.Padding(6, 6, 6, 36);
            this.Controls.SetChildIndex(this.btnOK, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.tabControl, 0);
            this.ResumeLayout(false);

        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }
    }
}
