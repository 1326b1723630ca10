using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Midero.WinForms
{
    /// <summary>
    /// Follows the mouse over a control until the left button is released, showing the
    /// rectangles as they change. Points and rectangles are in the control's client pixels.
    /// </summary>
    public class RectTracker
    {
        /// <summary>
        /// Side of a resize handle, in pixels.
        /// </summary>
        private const int HandleSize = 7;

        public RectTracker()
        {
        }

        public RectTracker(Rectangle rect)
        {
            this.Rect = rect;
        }

        public Rectangle Rect { get; set; }

        /// <summary>
        /// Draws a new rectangle from point to the cursor. True when it has a size.
        /// </summary>
        public bool TrackRubberBand(Control control, Point point)
        {
            this.Rect = Rectangle.Empty;
            TrackMouse(control, point, p =>
            {
                this.Rect = Normalize(point.X, point.Y, p.X, p.Y);
                return new[] { this.Rect };
            });
            return this.Rect.Width > 0 && this.Rect.Height > 0;
        }

        /// <summary>
        /// Moves the edges that the handle hit stands for with the cursor. True when Rect changed
        /// and still has a size.
        /// </summary>
        public bool TrackHandle(Control control, TrackerHit hit)
        {
            var start = this.Rect;
            var origin = control.PointToClient(Cursor.Position);
            TrackMouse(control, origin, p =>
            {
                int dx = p.X - origin.X, dy = p.Y - origin.Y;
                this.Rect = Normalize(
                    start.Left + (IsLeft(hit) ? dx : 0), start.Top + (IsTop(hit) ? dy : 0),
                    start.Right + (IsRight(hit) ? dx : 0), start.Bottom + (IsBottom(hit) ? dy : 0));
                return new[] { this.Rect };
            });
            return this.Rect != start && this.Rect.Width > 0 && this.Rect.Height > 0;
        }

        /// <summary>
        /// Moves the rectangles together with the cursor from point. point comes back as the
        /// distance moved; true when they moved.
        /// </summary>
        public static bool Track(Control control, List<Rectangle> rects, ref Point point)
        {
            var origin = point;
            var offset = Point.Empty;
            TrackMouse(control, origin, p =>
            {
                offset = new Point(p.X - origin.X, p.Y - origin.Y);
                return rects.Select(rc => new Rectangle(rc.X + offset.X, rc.Y + offset.Y, rc.Width, rc.Height));
            });
            point = offset;
            return !offset.IsEmpty;
        }

        /// <summary>
        /// The handle's square, centred on a corner or on the middle of a side of rc.
        /// </summary>
        internal static Rectangle HandleRect(Rectangle rc, TrackerHit hit)
        {
            int x = IsLeft(hit) ? rc.Left : IsRight(hit) ? rc.Right : rc.Left + rc.Width / 2;
            int y = IsTop(hit) ? rc.Top : IsBottom(hit) ? rc.Bottom : rc.Top + rc.Height / 2;
            return new Rectangle(x - HandleSize / 2, y - HandleSize / 2, HandleSize, HandleSize);
        }

        private static bool IsLeft(TrackerHit hit) =>
            hit == TrackerHit.hitTopLeft || hit == TrackerHit.hitBottomLeft || hit == TrackerHit.hitLeft;

        private static bool IsRight(TrackerHit hit) =>
            hit == TrackerHit.hitTopRight || hit == TrackerHit.hitBottomRight || hit == TrackerHit.hitRight;

        private static bool IsTop(TrackerHit hit) =>
            hit == TrackerHit.hitTopLeft || hit == TrackerHit.hitTopRight || hit == TrackerHit.hitTop;

        private static bool IsBottom(TrackerHit hit) =>
            hit == TrackerHit.hitBottomLeft || hit == TrackerHit.hitBottomRight || hit == TrackerHit.hitBottom;

        private static Rectangle Normalize(int left, int top, int right, int bottom)
        {
            return Rectangle.FromLTRB(Math.Min(left, right), Math.Min(top, bottom),
                Math.Max(left, right), Math.Max(top, bottom));
        }

        /// <summary>
        /// Pumps messages while the left button is held. Each time the cursor leaves its last
        /// place, update gets the new one and returns the rectangles to show, drawn dotted over
        /// the repainted control.
        /// </summary>
        private static void TrackMouse(Control control, Point last, Func<Point, IEnumerable<Rectangle>> update)
        {
            control.Capture = true;
            try
            {
                while ((Control.MouseButtons & MouseButtons.Left) != 0)
                {
                    Application.DoEvents();
                    var p = control.PointToClient(Cursor.Position);
                    if (p != last)
                    {
                        last = p;
                        var rects = update(p);
                        control.Refresh();
                        using (var g = control.CreateGraphics())
                        using (var pen = new Pen(Color.Black) { DashStyle = DashStyle.Dot })
                            foreach (var rc in rects)
                                g.DrawRectangle(pen, rc);
                    }
                    Thread.Sleep(10);
                }
            }
            finally
            {
                control.Capture = false;
                control.Refresh();
            }
        }
    }
}
