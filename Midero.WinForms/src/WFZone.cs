using System.Drawing;

namespace Midero.WinForms
{
    /// <summary>
    /// Where a point lies on a zone: one of its eight handles, inside it, or outside.
    /// </summary>
    public enum TrackerHit
    {
        hitNothing = -1,
        hitTopLeft,
        hitTopRight,
        hitBottomRight,
        hitBottomLeft,
        hitTop,
        hitRight,
        hitBottom,
        hitLeft,
        hitMiddle,
    }

    /// <summary>
    /// A rectangle on the page of a WFPictureView, in page pixels.
    /// </summary>
    public class WFZone
    {
        /// <summary>
        /// A field, so that callers can Offset it in place.
        /// </summary>
        public Rectangle rect;

        public bool Selected { get; set; }

        public WFZone(Rectangle rect, bool select)
        {
            this.rect = rect;
            this.Selected = select;
        }

        /// <summary>
        /// point is in view pixels. Only a selected zone has handles.
        /// </summary>
        public TrackerHit HitTest(WFPictureView view, Point point)
        {
            var rc = view.ScaleToView(this.rect);
            if (this.Selected)
                for (var hit = TrackerHit.hitTopLeft; hit < TrackerHit.hitMiddle; hit++)
                    if (RectTracker.HandleRect(rc, hit).Contains(point))
                        return hit;
            return rc.Contains(point) ? TrackerHit.hitMiddle : TrackerHit.hitNothing;
        }

        /// <summary>
        /// Draws the frame in view pixels, with its handles when selected.
        /// </summary>
        public void Draw(WFPictureView view, Graphics g)
        {
            var rc = view.ScaleToView(this.rect);
            g.DrawRectangle(Pens.Blue, rc);
            if (this.Selected)
                for (var hit = TrackerHit.hitTopLeft; hit < TrackerHit.hitMiddle; hit++)
                    g.FillRectangle(Brushes.Blue, RectTracker.HandleRect(rc, hit));
        }
    }
}
