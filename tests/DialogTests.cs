/*
 * Drives the library's dialogs modally on a real message loop. Each dialog test queues its clicks
 * with UI.Later before calling ShowDialog, which blocks until a click closes the dialog, and it
 * stores what it sees in locals that are asserted only after ShowDialog returns. Page plays a
 * user's property page that counts its saves and fails on demand, and MessageBoxes is read through
 * Texts to check which boxes were shown. The splash and placement tests instead pump messages with
 * UI.Pump and check state between pumps.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Midero.WinForms;
using Xunit;

namespace Tests
{
    public class DialogTests
    {
        /// <summary>
        /// A page that counts its saves, and fails or throws on them when told to.
        /// </summary>
        private class Page : WFPropPage
        {
            /// <summary>
            /// Handed to Fail, so a test can check that a failed save moves focus to it.
            /// </summary>
            public readonly TextBox Box = new TextBox();
            public int Saves;
            public string FailWith;
            public Exception Error;

            public Page(string title)
            {
                // TabText is expected to become the hosting tab's caption, as the first test
                // checks through p2.Parent.Text. The header texts are what the wizard test reads
                // back from hdrTitle and hdrSubtitle.
                TabText = HeaderTitle = title;
                HeaderSubtitle = title + "...";
                Controls.Add(Box);
            }

            public override void UpdateData(object sender, bool bSave)
            {
                // The sheet and the wizard are expected to call this only to save, so any call to
                // load fails the test.
                Assert.True(bSave);
                // Counted before any failure, so a save that fails still adds to Saves.
                Saves++;
                if (FailWith != null)
                    Fail(FailWith, Box);
                if (Error != null)
                    throw Error;
            }
        }

        [Fact]
        public void PropSheetOkSavesEveryPageAndCloses()
        {
            using (var sheet = new WFPropSheet())
            {
                Page p1 = new Page("Pierwsza"), p2 = new Page("Druga");
                sheet.AddPage(p1);
                sheet.AddPage(p2);
                // The click has to arrive while the sheet is shown, because ShowDialog blocks
                // until the sheet closes.
                UI.Later(() => sheet.btnOK.PerformClick());
                Assert.Equal(DialogResult.OK, sheet.ShowDialog());
                // OK must save every page, not only the first one, which is the visible page.
                Assert.Equal(1, p1.Saves);
                Assert.Equal(1, p2.Saves);
                Assert.Equal("Druga", p2.Parent.Text);
            }
        }

        [Fact]
        public void PropSheetStaysOpenOnFailAndErrors()
        {
            using (var boxes = new MessageBoxes())
            using (var sheet = new WFPropSheet())
            {
                Page p1 = new Page("Pierwsza"), p2 = new Page("Druga") { FailWith = "Pole jest puste." };
                sheet.AddPage(p1);
                sheet.AddPage(p2);
                bool failOpen = false, errorOpen = false, cancelOpen = false;
                TabPage failTab = null;
                Control failFocus = null;
                UI.Later(() =>
                {
                    // A Fail on the second page must keep the sheet open, bring that page's tab
                    // forward and focus its box, even though the first page was the one showing.
                    sheet.btnOK.PerformClick();
                    failOpen = sheet.Visible;
                    failTab = ((TabControl)p2.Parent.Parent).SelectedTab;
                    failFocus = p2.ActiveControl;
                    p2.FailWith = null;
                    // An ordinary exception that has an inner one should give an error box with
                    // both messages, two line breaks apart.
                    p2.Error = new Exception("Zapis nie powiódł się.", new Exception("Dysk pełny."));
                    sheet.btnOK.PerformClick();
                    errorOpen = sheet.Visible;
                    // A bare ApplicationException keeps the sheet open and shows no box, so only
                    // two texts are expected.
                    p2.Error = new ApplicationException();
                    sheet.btnOK.PerformClick();
                    cancelOpen = sheet.Visible;
                    sheet.btnCancel.PerformClick();
                });
                Assert.Equal(DialogResult.Cancel, sheet.ShowDialog());
                Assert.True(failOpen && errorOpen && cancelOpen);
                Assert.Same(p2.Parent, failTab);
                Assert.Same(p2.Box, failFocus);
                Assert.Equal(new[] { "Pole jest puste.", "Zapis nie powiódł się." + Environment.NewLine + Environment.NewLine + "Dysk pełny." }, boxes.Texts);
                // There are three OK clicks and each of them saves p2 once, the failing ones
                // included.
                Assert.Equal(3, p2.Saves);
            }
        }

        [Fact]
        public void WizardStepsThroughItsPages()
        {
            using (var boxes = new MessageBoxes())
            using (var wizard = new WFWizard())
            {
                Page p1 = new Page("Pierwsza"), p2 = new Page("Druga"), p3 = new Page("Trzecia");
                wizard.AddPage(p1);
                wizard.AddPage(p2);
                wizard.AddPage(p3);
                wizard.HeaderIcon = SystemIcons.Information;
                var title = wizard.Controls.Find("hdrTitle", true)[0];
                var subtitle = wizard.Controls.Find("hdrSubtitle", true)[0];
                var steps = new System.Collections.Generic.List<string>();
                int shown = 0;
                wizard.Shown += (s, e) => shown++;
                // One snapshot per stop: the title, the subtitle, then whether Back, Next and OK
                // are enabled.
                Action step = () => steps.Add($"{title.Text}|{subtitle.Text}|{wizard.btnBack.Enabled}|{wizard.btnNext.Enabled}|{wizard.btnOK.Enabled}");
                UI.Later(() =>
                {
                    step();
                    wizard.btnNext.PerformClick();
                    step();
                    // A UserException thrown by the save holds the wizard on Druga, as the third
                    // row shows. No box appears, as the empty Texts confirms.
                    p2.Error = new UserException();
                    wizard.btnNext.PerformClick();
                    step();
                    p2.Error = null;
                    // On the last page Next is disabled and OK is enabled.
                    wizard.btnNext.PerformClick();
                    step();
                    wizard.btnBack.PerformClick();
                    step();
                    wizard.btnNext.PerformClick();
                    wizard.btnOK.PerformClick();
                });
                Assert.Equal(DialogResult.OK, wizard.ShowDialog());
                Assert.Equal(new[]
                {
                    "Pierwsza|Pierwsza...|False|True|False",
                    "Druga|Druga...|True|True|False",
                    "Druga|Druga...|True|True|False",
                    "Trzecia|Trzecia...|True|False|True",
                    "Druga|Druga...|True|True|False",
                }, steps);
                // Moving between pages must not raise Shown again.
                Assert.Equal(1, shown);
                Assert.Empty(boxes.Texts);
                Assert.NotNull(((PictureBox)wizard.Controls.Find("hdrImage", true)[0]).Image);
            }
        }

        [Fact]
        public void SplashShowsAtLeastItsTimeAndHidesOnClick()
        {
            var image = new Bitmap(200, 100);
            var sw = Stopwatch.StartNew();
            WFSplash.Show(image, 300);
            // Show with a time blocks until at least that time has passed.
            Assert.True(sw.ElapsedMilliseconds >= 300);
            // A second Show may neither wait another full 300 ms, since both calls together stay
            // under 600 ms, nor open a second splash, as Single requires.
            WFSplash.Show(image, 300);
            var splash = Application.OpenForms.OfType<WFSplash>().Single();
            Assert.True(sw.ElapsedMilliseconds < 600);
            Assert.Equal(new Size(200, 100), splash.Size);

            // With a 5000 ms delay the splash is still up after 100 ms, and a click on it disposes
            // it at once.
            WFSplash.Hide(5000);
            UI.Pump(100);
            Assert.True(splash.Visible);
            var p = splash.PointToScreen(new Point(100, 50));
            UI.Xdo($"mousemove {p.X} {p.Y} click 1");
            Assert.True(splash.IsDisposed);

            WFSplash.Show(image);
            splash = Application.OpenForms.OfType<WFSplash>().Single();
            // The splash is still visible after 50 ms and has been disposed by about 450 ms.
            WFSplash.Hide(200);
            UI.Pump(50);
            Assert.True(splash.Visible);
            UI.Pump(400);
            Assert.True(splash.IsDisposed);
        }

        private class TreeView : WFTreeView
        {
            /// <summary>
            /// DoubleBuffered is protected, so only a subclass can read it.
            /// </summary>
            public bool Buffered => DoubleBuffered;
        }

        [Fact]
        public void TreeViewIsDoubleBuffered()
        {
            using (var tree = new TreeView())
                Assert.True(tree.Buffered);
        }

        [Fact]
        public void WindowPlacementRoundTripsAndMovesAForm()
        {
            // Ten comma-separated numbers round-trip unchanged, and nine give a FormatException.
            Assert.Equal("0,1,-1,-1,-1,-1,100,100,500,400", WindowPlacement.Parse("0,1,-1,-1,-1,-1,100,100,500,400").ToString());
            Assert.Throws<FormatException>(() => WindowPlacement.Parse("0,1,-1,-1,-1,-1,100,100,500"));

            using (var form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(10, 20), Size = new Size(300, 200) })
            {
                var button = new Button();
                form.Controls.Add(button);
                form.Show();
                UI.Pump(200);
                var wp = WindowPlacement.Default;
                Assert.True(wp.GetWindowPlacement(form.Handle));
                // The last four numbers are left, top, right and bottom: 10 + 300 = 310 and 20 +
                // 200 = 220.
                Assert.Equal("0,1,0,0,0,0,10,20,310,220", wp.ToString());
                // The handle of a child control, which is not a form, is expected to give false.
                Assert.False(wp.GetWindowPlacement(button.Handle));

                wp = WindowPlacement.Parse("0,1,0,0,0,0,50,60,450,360");
                Assert.True(wp.SetWindowPlacement(form.Handle));
                UI.Pump(200);
                // Right and bottom lie outside the rectangle, so 450 − 50 and 360 − 60 make a
                // 400×300 form.
                Assert.Equal(new Rectangle(50, 60, 400, 300), form.Bounds);
            }
        }
    }
}
