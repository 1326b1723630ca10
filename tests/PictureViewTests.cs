/*
 * Tests WFPictureView in a real shown form, with the X pointer driven by xdotool through UI. Show
 * places an 800x400 page in a 400x300 client area, so at the default fit-width scale every page
 * coordinate is twice its view coordinate, and the drag and hit-test numbers below rely on that
 * 0.5 factor. Screen turns view coordinates into screen points for the drags and clicks.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Midero.WinForms;
using Xunit;

namespace Tests
{
    public class PictureViewTests
    {
        /// <summary>
        /// A shown form whose client area, at the screen's top-left corner, is filled by a view of
        /// an 800x400 page.
        /// </summary>
        private static WFPictureView Show(out Form form)
        {
            // The fixed position and the 300 ms pump let the layout settle before any size is read
            // or the pointer is moved.
            form = new Form { StartPosition = FormStartPosition.Manual, Location = Point.Empty, ClientSize = new Size(400, 300) };
            var view = new WFPictureView { Dock = DockStyle.Fill, Image = new Bitmap(800, 400) };
            form.Controls.Add(view);
            form.Show();
            UI.Pump(300);
            return view;
        }

        private static Point Screen(WFPictureView view, int x, int y)
        {
            // Points are relative to the inner view control, which sits inside the scrolling
            // WFPictureView.
            return view.view.PointToScreen(new Point(x, y));
        }

        private static void Click(Point p, string what)
        {
            UI.Xdo($"mousemove {p.X} {p.Y} {what}");
        }

        [Fact]
        public void ScalesByTypeAndFactor()
        {
            var view = Show(out Form form);
            using (form)
            {
                int imageChanged = 0, scaleChanged = 0;
                view.ImageChanged += (s, e) => imageChanged++;
                view.ScaleChanged += (s, e) => scaleChanged++;

                Assert.Equal(ScaleType.FitWidth, view.ScaleType);
                Assert.Equal(new Size(400, 200), view.view.Size);
                Assert.Equal(0.5f, view.ScaleTrueFactor);
                // At factor 0.5, page coordinates are view coordinates doubled, and view
                // coordinates are page ones halved.
                Assert.Equal(new Point(202, 80), view.ScaleToPage(new Point(101, 40)));
                Assert.Equal(new Rectangle(5, 5, 50, 25), view.ScaleToView(new Rectangle(10, 10, 100, 50)));

                view.ScaleType = ScaleType.FitHeight;
                // Fitting the height makes the page wider than the client area, so a horizontal
                // scroll bar takes up its height. That gives h = 300 minus the bar's height, and
                // the width is 800 * h / 400.
                int h = 300 - SystemInformation.HorizontalScrollBarHeight;
                Assert.Equal(new Size(800 * h / 400, h), view.view.Size);
                // FitPage takes the smaller fit, min(400/800, 300/400) = 0.5. Narrowing the client
                // to 200 makes it 0.25, which gives 200x100.
                view.ScaleType = ScaleType.FitPage;
                Assert.Equal(new Size(400, 200), view.view.Size);
                form.ClientSize = new Size(200, 300);
                Assert.Equal(new Size(200, 100), view.view.Size);
                view.ScaleType = ScaleType.ActualSize;
                Assert.Equal(new Size(800, 400), view.view.Image.Size);
                Assert.True(view.view.Visible);
                // Setting a factor switches the type to ByScale. At 0.25, page coordinates are
                // four times view ones, so (2, 1, 5, 10) becomes (8, 4, 20, 40).
                view.ScaleFactor = 0.25f;
                Assert.Equal(ScaleType.ByScale, view.ScaleType);
                Assert.Equal(new Size(200, 100), view.view.Size);
                Assert.Equal(new Rectangle(8, 4, 20, 40), view.ScaleToPage(new Rectangle(2, 1, 5, 10)));
                Assert.Equal(4, scaleChanged);

                // PixelFormat is set before the image so that the displayed copy uses it.
                // ImageChanged has counted only that image assignment when it is checked.
                view.PixelFormat = PixelFormat.Format24bppRgb;
                view.Image = new Bitmap(100, 50);
                Assert.Equal(1, imageChanged);
                Assert.Equal(PixelFormat.Format24bppRgb, view.view.Image.PixelFormat);
                view.Image = null;
                Assert.False(view.view.Visible);
            }
        }

        [Fact]
        public void ZonesSelectHitAndPaint()
        {
            var view = Show(out Form form);
            using (form)
            {
                // The bool marks the zone as selected, so only the second zone is selected.
                var a = view.Add(new Rectangle(100, 100, 200, 100), false);
                var b = view.Add(new Rectangle(400, 100, 200, 200), true);
                Assert.Equal(new[] { b }, view.SelectedZones);
                Assert.Equal(new[] { a }, view.ByRect(new Rectangle(0, 0, 150, 150)));

                var hit = TrackerHit.hitNothing;
                // Points are view coordinates. (100, 60) is page (200, 120), inside the first
                // zone, and (300, 150) is page (600, 300), the second zone's bottom-right corner.
                Assert.Same(a, view.ByPoint(new Point(100, 60), ref hit));
                Assert.Equal(TrackerHit.hitMiddle, hit);
                Assert.Same(b, view.ByPoint(new Point(300, 150), ref hit));
                Assert.Equal(TrackerHit.hitBottomRight, hit);
                Assert.Null(view.ByPoint(new Point(10, 10), ref hit));

                // (200, 50) is page (400, 100), the top-left corner of the selected zone, hence
                // the resize cursor. Inside that zone the move cursor shows, and over the
                // unselected zone the default one does.
                view.SetCursor(new Point(200, 50));
                Assert.Equal(Cursors.SizeNWSE, view.Cursor);
                view.SetCursor(new Point(250, 100));
                Assert.Equal(Cursors.SizeAll, view.Cursor);
                view.SetCursor(new Point(100, 60));
                Assert.Equal(Cursors.Default, view.Cursor);

                view.Select(new Rectangle(0, 0, 150, 150));
                Assert.Equal(2, view.SelectedZones.Count);
                // With two zones selected, the same corner gives the move cursor rather than a
                // resize one.
                view.SetCursor(new Point(200, 50));
                Assert.Equal(Cursors.SizeAll, view.Cursor);
                view.SelectAll(false);
                Assert.Empty(view.SelectedZones);

                using (var bmp = new Bitmap(view.view.Width, view.view.Height))
                {
                    view.view.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
                    // The first zone shows at view (50, 50, 100, 50). x 50 is its left edge, which
                    // is drawn blue, while x 60 lies inside the zone and is not blue.
                    Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(50, 70).ToArgb());
                    Assert.NotEqual(Color.Blue.ToArgb(), bmp.GetPixel(60, 70).ToArgb());
                }
            }
        }

        [Fact]
        public void ZoneToolDrawsSelectsMovesAndResizes()
        {
            var view = Show(out Form form);
            using (form)
            {
                view.ToolType = ToolType.Zone;
                // A zone drag in view coordinates doubles into page coordinates: (20, 20) to (70,
                // 45) gives (40, 40, 100, 50), and the new zone is selected.
                UI.Drag(Screen(view, 20, 20), Screen(view, 70, 45));
                var a = Assert.Single(view.Zones);
                Assert.Equal(new Rectangle(40, 40, 100, 50), a.rect);
                Assert.True(a.Selected);

                UI.Drag(Screen(view, 100, 100), Screen(view, 150, 150));
                var b = view.Zones[1];
                // Drawing a new zone leaves it as the only selected zone.
                Assert.Equal(new[] { b }, view.SelectedZones);

                // A drag inside the selected zone moves it by (10, 20) view pixels, i.e. (20, 40)
                // on the page. (160, 170) is then its bottom-right corner in the view, so the next
                // drag resizes it by 20 page pixels each way.
                UI.Drag(Screen(view, 110, 110), Screen(view, 120, 130));
                Assert.Equal(new Rectangle(220, 240, 100, 100), b.rect);

                UI.Drag(Screen(view, 160, 170), Screen(view, 170, 180));
                Assert.Equal(new Rectangle(220, 240, 120, 120), b.rect);

                // Ctrl-click adds the first zone to the selection, and dragging it then moves both
                // selected zones by (20, 10) page pixels.
                Click(Screen(view, 30, 30), "keydown ctrl click 1 keyup ctrl");
                Assert.Equal(2, view.SelectedZones.Count);
                UI.Drag(Screen(view, 30, 30), Screen(view, 40, 35));
                Assert.Equal(new Rectangle(60, 50, 100, 50), a.rect);
                Assert.Equal(new Rectangle(240, 250, 120, 120), b.rect);

                // A click on empty space clears the selection. A shift-drag from there selects the
                // zones its rectangle reaches instead of drawing a new zone.
                Click(Screen(view, 5, 5), "click 1");
                Assert.Empty(view.SelectedZones);
                UI.Drag(Screen(view, 5, 5), Screen(view, 40, 40), "shift");
                Assert.Equal(new[] { a }, view.SelectedZones);
                Assert.Equal(2, view.Zones.Count);
            }
        }

        [Fact]
        public void HandToolScrollsAPictureLargerThanTheView()
        {
            var view = Show(out Form form);
            using (form)
            {
                view.ScaleType = ScaleType.ActualSize;
                view.ToolType = ToolType.Hand;
                // At actual size the page overflows the view. Dragging the hand 50 left and 30 up
                // leaves AutoScrollPosition at (-50, -30), the negated scroll offset.
                UI.Drag(Screen(view, 200, 150), Screen(view, 150, 120));
                Assert.Equal(new Point(-50, -30), view.AutoScrollPosition);
            }
        }
    }
}
