/*
 * Borderless, topmost splash window managed through a single static instance. Show creates and
 * paints it and can then keep pumping messages for a minimum time; Hide closes it at once or after
 * a delay. Both delays share one timer, and its Tag tells them apart: set during Show's wait, null
 * for the closing delay. Key and mouse-button presses are swallowed, and they close the window
 * early only while a closing delay runs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Midero.WinForms
{
    public class WFSplash : WFForm
    {
        private const int CS_DROPSHADOW = 0x20000;
        /// <summary>
        /// Set by the constructor and cleared by Hide, which lets a later Show create a new splash.
        /// </summary>
        private static WFSplash Instance;

        private IContainer components;
        private Timer timer;

        public WFSplash(Image backgroundImage) : base()
        {
            Instance = this;
            InitializeComponent();

            if (backgroundImage != null)
            {
                this.BackgroundImage = backgroundImage;
                this.Size = backgroundImage.Size;
            }
        }

        public static void Show(Image backgroundImage, int millisec = 0)
        {
            try
            {
                // A second Show while one is up is ignored.
                if (Instance != null) return;
                new WFSplash(backgroundImage) { Capture = true }.Show();
                // Paints the window at once, before the caller continues.
                Instance.Update();
                Instance.Delay(millisec);
            }
            catch { /* ignore errors on splash creation */ }
        }

        public static void Hide(int millisec = 0)
        {
            if (Instance != null)
            {
                Instance.Destroy(millisec);
                Instance = null;
            }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                var Params = base.CreateParams;
                // Adds a drop shadow through the window class style.
                Params.ClassStyle |= CS_DROPSHADOW;
                return Params;
            }
        }

        protected override void WndProc(ref Message m)
        {
            // ignore mouse button and keyboard messages
            switch (m.Msg)
            {
                case WM.WM_KEYDOWN:
                case WM.WM_LBUTTONDOWN:
                case WM.WM_RBUTTONDOWN:
                case WM.WM_MBUTTONDOWN:
                    // A running timer with a null Tag means Hide asked for a delayed close, so
                    // input ends the wait early.
                    if (timer.Enabled && timer.Tag == null)
                        Close();
                    break;

                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        protected virtual void Destroy(int millisec)
        {
            // Without a positive delay the form closes immediately.
            if (millisec > 0)
            {
                timer.Interval = millisec;
                timer.Start();
            }
            else this.Close();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Fires once; only a closing delay closes the form.
            timer.Stop();
            if (timer.Tag == null)
                Close();
        }

        /// <summary>
        /// Blocks the caller while still processing messages until timer_Tick stops the timer. The
        /// Tag keeps that tick from closing the window, and it is cleared even if a message handler
        /// throws.
        /// </summary>
        private void Delay(int millisec)
        {
            if (millisec <= 0) return;

            timer.Tag = this;
            timer.Interval = millisec;
            timer.Start();

            try
            {
                while (timer.Enabled)
                    Application.DoEvents();
            }
            finally
            {
                timer.Tag = null;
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
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timer
            // 
            this.timer.Tick += timer_Tick;
            // 
            // WFSplash
            // 
            this.ClientSize = new System.Drawing.Size(300, 300);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "WFSplash";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
