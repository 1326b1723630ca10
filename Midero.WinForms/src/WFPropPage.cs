/*
 * Base for one page of a property sheet or dialog. It holds localizable tab and header texts, and
 * a virtual UpdateData hook that derived pages override to move data between their controls and
 * the caller. Fail reports a validation error through whichever host form the page sits in.
 */
using System.Windows.Forms;
using System.ComponentModel;

namespace Midero.WinForms
{
    public class WFPropPage : WFControl
    {
        private System.ComponentModel.IContainer components;

        public WFPropPage() : base()
        {
            InitializeComponent();
        }

        [Localizable(true)]
        public string TabText { get; set; }

        [Localizable(true)]
        public string HeaderTitle { get; set; }

        [Localizable(true)]
        public string HeaderSubtitle { get; set; }

        /// <summary>
        /// Does nothing here; WFPropSheet calls it on each page and passes true from OK.
        /// </summary>
        public virtual void UpdateData(object sender, bool bSave) { }

        /// <summary>
        /// Delegates to a hosting WFPropSheet or WFDialog. Otherwise it shows the message itself,
        /// focuses ctrl when it can be selected, and throws UserException so the calling code
        /// stops.
        /// </summary>
        public void Fail(string msg, Control ctrl = null)
        {
            var form = this.ParentForm;

            if (form is WFPropSheet)
                ((WFPropSheet)form).Fail(msg, ctrl);
            else if (form is WFDialog)
                ((WFDialog)form).Fail(msg, ctrl);
            else
            {
                WFMessageBox.Show(msg, MessageBoxIcon.Exclamation, MessageBoxButtons.OK,
                    MessageBoxDefaultButton.Button1, 0);
                if (ctrl != null && ctrl.CanSelect)
                    ctrl.Select();
                throw new UserException();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
