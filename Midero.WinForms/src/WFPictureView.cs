/*
 * Shows an image scaled into a scrollable area and lets the user draw, select, move and resize
 * rectangular zones over it. The source Image is kept as given, and ScaleImage builds a resized
 * copy, sized by SizeFromScaleType, into the picture box view; the size of that box sets this
 * control's scroll range. ScaleTrueFactor relates the copy to the source, and ScaleToPage and
 * ScaleToView use it. Zones are therefore stored in source-image (page) coordinates but
 * hit-tested, tracked and shown in view coordinates. Mouse behaviour comes from the handler that
 * ToolType installs: dragging to pan, or creating and editing zones. Nothing is scaled until the
 * window handle exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel;

namespace Midero.WinForms
{
    public class WFPictureView : WFControl
    {
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // ScaleImage returns early while no handle exists, so the first real scaling happens
            // here; false forces the bitmap to be built even if a matching size is already shown.
            ScaleImage(false);
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            // Only the fit modes, FitPage and the ScaleType values ordered after it, are rebuilt on
            // resize. The others keep their current bitmap.
            if (ScaleType >= ScaleType.FitPage) ScaleImage();
            base.OnSizeChanged(e);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            // Only the scaled copy in view.Image is disposed here; the source Image assigned by
            // the caller is not.
            if (disposing) view.Image?.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.view = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.view)).BeginInit();
            this.SuspendLayout();
            // 
            // view
            // 
            this.view.Dock = System.Windows.Forms.DockStyle.Fill;
            this.view.Enabled = false;
            this.view.Location = new System.Drawing.Point(0, 0);
            this.view.Name = "view";
            this.view.Size = new System.Drawing.Size(150, 150);
            this.view.TabIndex = 0;
            this.view.TabStop = false;
            // 
            // WFPictureView
            // 
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.Controls.Add(this.view);
            this.DoubleBuffered = true;
            this.Name = "WFPictureView";
            ((System.ComponentModel.ISupportInitialize)(this.view)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Shows the scaled copy. The designer leaves it disabled, so mouse input over it reaches
        /// this control, where the tool handlers listen.
        /// </summary>
        public System.Windows.Forms.PictureBox view;
        /// <summary>
        /// Handler for the current ToolType; null for Pointer.
        /// </summary>
        private WFInputHandler<WFPictureView> handler;

        public WFPictureView() : base()
        {
            this.InitializeComponent();

            this.Zones = new List<WFZone>();

            // Undocked so that its explicit Size, set by ScaleImage, defines the scrollable extent
            // under AutoScroll; kept hidden until a scaled bitmap exists.
            this.view.Dock = DockStyle.None;
            this.view.Visible = false;
            // Zones are drawn on top of the bitmap each time the picture box paints.
            this.view.Paint += PaintView;
        }

        /// <summary>
        /// Hidden from the property grid; scrolling is turned on by the designer code.
        /// </summary>
        [Browsable(false)]
        public override bool AutoScroll
        {
            get { return base.AutoScroll; }
            set { base.AutoScroll = value; }
        }

        private Image image;
        [DefaultValue(null)]
        public Image Image
        {
            get { return this.image; }
            set
            {
                // Compared by reference: reassigning the same Image instance does not rescale,
                // while a different one goes through OnImageChanged.
                if (this.image != value)
                {
                    this.image = value;
                    this.OnImageChanged();
                }
            }
        }

        public event EventHandler ImageChanged;
        protected virtual void OnImageChanged()
        {
            // false forces a rebuild, since a new image of the same size would otherwise be
            // skipped by ScaleImage's size check.
            this.ScaleImage(false);
            this.ImageChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Zones in page coordinates, in drawing order; later entries are on top and are found
        /// first by ByPoint.
        /// </summary>
        [Browsable(false)]
        public List<WFZone> Zones { get; }

        [Browsable(false)]
        public List<WFZone> SelectedZones
        {
            get
            {
                // A new list on each read, so callers may change Zones while iterating it.
                return Zones.Where(x => x.Selected).ToList();
            }
        }

        /// <summary>
        /// Undefined keeps the format that new Bitmap(image, size) produces; any other value is
        /// used by GetImage for the scaled copy.
        /// </summary>
        [DefaultValue(PixelFormat.Undefined)]
        public PixelFormat PixelFormat { get; set; }

        private ToolType toolType;
        [DefaultValue(ToolType.Pointer)]
        public ToolType ToolType
        {
            get { return this.toolType; }
            set
            {
                if (value != toolType)
                {
                    // The old handler detaches its events before the new one attaches, so two
                    // tools never listen at once; Pointer leaves no handler.
                    handler?.Unsubscribe();
                    switch (toolType = value)
                    {
                        case ToolType.Pointer:
                            handler = null;
                            break;

                        case ToolType.Hand:
                            handler = new MouseHandInputHandler();
                            break;

                        case ToolType.Zone:
                            handler = new MouseZoneInputHandler();
                            break;
                    }
                    handler?.Subscribe(this);
                }
            }
        }

        private ScaleType scaleType = ScaleType.FitWidth;
        [DefaultValue(ScaleType.FitWidth)]
        public ScaleType ScaleType
        {
            get { return this.scaleType; }
            set
            {
                if (this.scaleType != value)
                {
                    this.scaleType = value;
                    this.OnScaleChanged();
                }
            }
        }

        private float scaleFactor = 1;
        [DefaultValue(1f)]
        public float ScaleFactor
        {
            get { return this.scaleFactor; }
            set
            {
                // Zero or negative factors are rejected. Any assignment also switches ScaleType to
                // ByScale, and it rescales even for an unchanged factor when the previous mode was
                // another type.
                if (value <= 0)
                    throw new ArgumentOutOfRangeException();

                if (this.scaleFactor != value || scaleType != ScaleType.ByScale)
                {
                    this.scaleType = ScaleType.ByScale;
                    this.scaleFactor = value;
                    this.OnScaleChanged();
                }
            }
        }

        /// <summary>
        /// Ratio of shown pixels to source pixels. For fit modes it is measured from the built
        /// bitmap; a 383-pixel-wide copy of an 800-pixel image gives about 0.479. Before any bitmap
        /// exists it falls back to ScaleFactor.
        /// </summary>
        public float ScaleTrueFactor
        {
            get
            {
                switch (this.ScaleType)
                {
                    case ScaleType.ActualSize: return 1;
                    case ScaleType.ByScale: return this.ScaleFactor;
                    default:
                        var size = view.Image?.Size;
                        return size == null ? this.ScaleFactor : (float)size.Value.Width / Image.Width;
                }
            }
        }

        public event EventHandler ScaleChanged;
        protected virtual void OnScaleChanged()
        {
            // Runs with bScale true, so no rebuild happens if the new size equals the current
            // bitmap's size.
            this.ScaleImage();
            this.ScaleChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Target size of the scaled copy for the given mode, or Size.Empty when there is no image.
        /// Fit modes first fit one side; if the other side then overflows, a scroll bar will take
        /// room, so the fitted side is shrunk by the scroll bar size and the other side is
        /// recomputed with integer arithmetic.
        /// </summary>
        private Size SizeFromScaleType(ScaleType scaleType)
        {
            if (Image == null)
                return Size.Empty;

            var size = this.Size;
            var imageSize = Image.Size;
            var sizeScroll = new Size(SystemInformation.VerticalScrollBarWidth,
                SystemInformation.HorizontalScrollBarHeight);
            switch (scaleType)
            {
                case ScaleType.ActualSize:
                    return imageSize;

                case ScaleType.ByScale:
                    // Truncated toward zero: an 801-pixel side at 0.5 gives 400.
                    size.Width = (int)(imageSize.Width * this.ScaleFactor);
                    size.Height = (int)(imageSize.Height * this.ScaleFactor);
                    return size;

                case ScaleType.FitHeight:
                    size.Width = imageSize.Width * size.Height / imageSize.Height;
                    if (size.Width > this.Width)
                    {
                        size.Height -= sizeScroll.Height;
                        size.Width = imageSize.Width * size.Height / imageSize.Height;
                    }
                    break;

                case ScaleType.FitWidth:
                    // With a 400x300 control and an 800x1200 image, height 1200*400/800 = 600
                    // exceeds 300. With a 17-pixel scroll bar the width becomes 383 and the height
                    // 1200*383/800 = 574.
                    size.Height = imageSize.Height * size.Width / imageSize.Width;
                    if (size.Height > this.Height)
                    {
                        size.Width -= sizeScroll.Width;
                        size.Height = imageSize.Height * size.Width / imageSize.Width;
                    }
                    break;
            }
            // FitPage, or a fit result smaller than the control in both directions, switches to
            // fitting the whole image inside the control. Cross products avoid division: a 400x300
            // control and an 800x1200 image give 240000 < 480000, so height stays 300 and width
            // becomes 800*300/1200 = 200.
            if (scaleType == ScaleType.FitPage || size.Width < this.Width && size.Height < this.Height)
            {
                size = this.Size;
                if (size.Height * imageSize.Width < size.Width * imageSize.Height)
                    size.Width = imageSize.Width * size.Height / imageSize.Height;
                else
                    size.Height = imageSize.Height * size.Width / imageSize.Width;
            }
            return size;
        }

        /// <summary>
        /// Rebuilds view.Image for the current mode. bScale true skips the work when the computed
        /// size equals the shown bitmap's size, and false rebuilds regardless. Failures are
        /// reported through WFMessageBox instead of propagating.
        /// </summary>
        private void ScaleImage(bool bScale = true)
        {
            if (!this.IsHandleCreated)
                return;

            try
            {
                var size = this.SizeFromScaleType(this.ScaleType);
                if (size.Equals(view.Image?.Size) & bScale)
                    return;

                // An empty size, meaning no image, clears and hides the view.
                var orig = size.IsEmpty ? null : this.GetImage(this.Image, size);
                // The previous bitmap is disposed only after the picture box has been given the
                // new one.
                using (view.Image)
                {
                    view.Image = orig;
                    view.Visible = orig != null;
                    view.Size = size;
                }
            }
            catch (Exception ex) { WFMessageBox.Error(ex); }
        }

        /// <summary>
        /// Returns a new bitmap in both branches; with PixelFormat set, it draws the source into a
        /// blank bitmap of that format at w x h.
        /// </summary>
        private Bitmap GetImage(Image image, Size size)
        {
            if (PixelFormat == PixelFormat.Undefined)
                return new Bitmap(image, size);

            int w = size.Width;
            int h = size.Height;
            var bmp = new Bitmap(w, h, this.PixelFormat);
            using (var g = Graphics.FromImage(bmp))
                g.DrawImage(image, 0, 0, w, h);
            return bmp;
        }


        public Point ScaleToPage(Point p)
        {
            // Divides by ScaleTrueFactor and rounds to the nearest integer: at factor 0.5, view
            // point (100, 41) becomes page point (200, 82).
            var sf = this.ScaleTrueFactor;
            if (sf == 1)
                return p;

            p.X = Convert.ToInt32(p.X / sf);
            p.Y = Convert.ToInt32(p.Y / sf);
            return p;
        }

        public Rectangle ScaleToPage(Rectangle rc)
        {
            var sf = this.ScaleTrueFactor;
            if (sf == 1)
                return rc;

            rc.X = Convert.ToInt32(rc.X / sf);
            rc.Y = Convert.ToInt32(rc.Y / sf);
            rc.Width = Convert.ToInt32(rc.Width / sf);
            rc.Height = Convert.ToInt32(rc.Height / sf);
            return rc;
        }

        public Rectangle ScaleToView(Rectangle rc)
        {
            // The inverse of ScaleToPage. Each direction rounds separately, so a round trip may
            // differ by a pixel.
            var sf = this.ScaleTrueFactor;
            if (sf == 1)
                return rc;

            rc.X = Convert.ToInt32(rc.X * sf);
            rc.Y = Convert.ToInt32(rc.Y * sf);
            rc.Width = Convert.ToInt32(rc.Width * sf);
            rc.Height = Convert.ToInt32(rc.Height * sf);
            return rc;
        }

        /// <summary>
        /// rect is in page coordinates; appending puts the zone on top in drawing and first in
        /// ByPoint's search.
        /// </summary>
        public WFZone Add(Rectangle rect, bool select)
        {
            var zone = new WFZone(rect, select);
            Zones.Add(zone);
            return zone;
        }

        /// <summary>
        /// Searches from the last zone back, matching paint order so the topmost zone wins. point
        /// is in view coordinates; hit receives the last HitTest result, or keeps its incoming
        /// value if there are no zones.
        /// </summary>
        public WFZone ByPoint(Point point, ref TrackerHit hit)
        {
            for (int n = Zones.Count - 1; n >= 0; n--)
            {
                hit = Zones[n].HitTest(this, point);
                if (hit != TrackerHit.hitNothing)
                    return Zones[n];
            }
            return null;
        }

        public List<WFZone> ByRect(Rectangle rect)
        {
            // Compared in page coordinates; zones that only touch the rectangle's edge give an
            // empty intersection and are left out.
            return Zones.Where(x => !Rectangle.Intersect(x.rect, rect).IsEmpty).ToList();
        }


        /// <summary>
        /// Only selected zones are tested. The first one that reports a handle or its middle
        /// decides the cursor; a point on no selected zone gives the default cursor.
        /// </summary>
        public void SetCursor(Point point)
        {
            var cursor = Cursors.Default;
            var list = this.SelectedZones;
            foreach (var zone in list)
            {
                switch (zone.HitTest(this, point))
                {
                    case TrackerHit.hitTopLeft:
                    case TrackerHit.hitBottomRight: cursor = Cursors.SizeNWSE; break;
                    case TrackerHit.hitTopRight:
                    case TrackerHit.hitBottomLeft: cursor = Cursors.SizeNESW; break;
                    case TrackerHit.hitTop:
                    case TrackerHit.hitBottom: cursor = Cursors.SizeNS; break;
                    case TrackerHit.hitRight:
                    case TrackerHit.hitLeft: cursor = Cursors.SizeWE; break;
                    case TrackerHit.hitMiddle: cursor = Cursors.SizeAll; break;
                }
                if (cursor != Cursors.Default)
                {
                    if (list.Count > 1)
                        cursor = Cursors.SizeAll; // override to prevent multi-resizing
                    break;
                }
            }
            Cursor = cursor;
        }

        public void SelectAll(bool select)
        {
            Zones.ForEach(x => x.Selected = select);
        }

        public void Select(Rectangle rect)
        {
            // Adds to the current selection without clearing it.
            ByRect(rect).ForEach(x => x.Selected = true);
        }


        private void PaintView(object sender, PaintEventArgs e)
        {
            // Drawn in list order, so later zones appear over earlier ones.
            this.Zones.ForEach(x => x.Draw(this, e.Graphics));
        }

        //
        // Input handler implementations
        //

        private class MouseHandInputHandler : WFInputHandler<WFPictureView>
        {
            /// <summary>
            /// Last mouse position during a drag; Point.Empty means no drag is active.
            /// </summary>
            private Point pos = Point.Empty;

            /// <summary>
            /// Panning starts only over the picture box, and only when the bitmap is larger than
            /// the client area in either direction.
            /// </summary>
            private bool CanTrack(Point pos)
            {
                var view = AssociatedView.view;
                if (view.Image != null && view == AssociatedView.GetChildAtPoint(pos))
                {
                    return (view.Image.Width > AssociatedView.ClientSize.Width) ||
                        (view.Image.Height > AssociatedView.ClientSize.Height);
                }
                return false;
            }

            public override void Subscribe(WFPictureView view)
            {
                base.Subscribe(view);
                this.AssociatedView.MouseDown += OnMouseDown;
                this.AssociatedView.MouseUp += OnMouseUp;
                this.AssociatedView.MouseMove += OnMouseMove;
            }

            public override void Unsubscribe()
            {
                this.AssociatedView.MouseDown -= OnMouseDown;
                this.AssociatedView.MouseUp -= OnMouseUp;
                this.AssociatedView.MouseMove -= OnMouseMove;
                base.Unsubscribe();
            }

            private void OnMouseDown(object sender, MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Left && this.CanTrack(e.Location))
                {
                    this.AssociatedView.Cursor = Cursors.Hand;
                    this.pos = e.Location;
                }
            }

            private void OnMouseUp(object sender, MouseEventArgs e)
            {
                if (!this.pos.IsEmpty)
                {
                    this.AssociatedView.Cursor = Cursors.Default;
                    this.pos = Point.Empty;
                }
            }

            private void OnMouseMove(object sender, MouseEventArgs e)
            {
                if (!this.pos.IsEmpty)
                {
                    var point = AssociatedView.AutoScrollPosition;
                    // AutoScrollPosition reads back negative offsets but is set with positive
                    // ones, so subtracting point adds the current offset. Scrolled 100 to the
                    // right, pressed at x 50 and moved to x 40, the new X is 50 - 40 + 100 = 110,
                    // which scrolls 10 further.
                    AssociatedView.AutoScrollPosition = new Point(pos.X - e.X - point.X, pos.Y - e.Y - point.Y);
                    // Rebased so each move applies only the change since the last event.
                    pos = e.Location;
                }
            }
        }

        private class MouseZoneInputHandler : WFInputHandler<WFPictureView>
        {
            /// <summary>
            /// Zone editing needs a shown bitmap and a press over the picture box.
            /// </summary>
            private bool CanTrack(Point pos)
            {
                var view = AssociatedView.view;
                return (view.Image != null) && (view == AssociatedView.GetChildAtPoint(pos));
            }

            public override void Subscribe(WFPictureView view)
            {
                base.Subscribe(view);
                this.AssociatedView.MouseDown += OnMouseDown;
                this.AssociatedView.MouseMove += OnMouseMove;
            }

            public override void Unsubscribe()
            {
                this.AssociatedView.MouseMove -= OnMouseMove;
                this.AssociatedView.MouseDown -= OnMouseDown;
                base.Unsubscribe();
            }

            private void OnMouseDown(object sender, MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Left && CanTrack(e.Location))
                {
                    var view = AssociatedView;
                    var pb = view.view;

                    // Read from the screen cursor and mapped into the picture box, so it is in
                    // view coordinates, like the zones as drawn.
                    var vp = pb.PointToClient(Cursor.Position); // view point
                    // Exact comparison: Shift alone adds to the selection by rubber band, while
                    // Shift combined with other keys falls through.
                    if (ModifierKeys == Keys.Shift)
                    {
                        var rc = new RectTracker();
                        if (rc.TrackRubberBand(pb, vp))
                        {
                            var pp = view.ScaleToPage(rc.Rect); // page point
                            view.Select(pp);
                            view.Refresh();
                        }
                        return;
                    }

                    var hit = TrackerHit.hitNothing;
                    var hot = view.ByPoint(vp, ref hit);
                    // A press on empty space clears the selection and rubber-bands a new zone,
                    // which is stored in page coordinates and selected.
                    if (hot == null)
                    {
                        view.SelectAll(false);
                        view.Refresh();

                        var rc = new RectTracker();
                        if (rc.TrackRubberBand(pb, vp))
                        {
                            var pp = view.ScaleToPage(rc.Rect); // page point
                            view.Add(pp, true);
                            view.Refresh();
                        }
                        return;
                    }

                    // Ctrl toggles the zone that was hit. A plain press on an unselected zone
                    // makes it the only selection, while a press on a selected one keeps a
                    // multi-selection so the zones move together.
                    if (ModifierKeys == Keys.Control)
                    {
                        hot.Selected = !hot.Selected;
                        view.Refresh();
                    }
                    else if (!hot.Selected)
                    {
                        view.SelectAll(false);
                        hot.Selected = true;
                        view.Refresh();
                    }

                    var list = view.SelectedZones;
                    view.SetCursor(vp);
                    // A press on a zone's middle, or any press with several zones selected, moves
                    // all selected zones; otherwise the handle that was hit resizes the one zone.
                    if (hit == TrackerHit.hitMiddle || list.Count > 1)
                    {
                        var rects = list.Select(x => view.ScaleToView(x.rect)).ToList();
                        if (RectTracker.Track(pb, rects, ref vp))
                        {
                            // vp comes back from Track as the offset to apply; it is converted to
                            // page units before each selected zone is moved.
                            vp = view.ScaleToPage(vp);
                            list.ForEach(x => x.rect.Offset(vp));
                            view.Refresh();
                        }
                    }
                    else
                    {
                        // The tracker works in view coordinates, and its result is scaled back to
                        // page coordinates before it is stored.
                        var rc = new RectTracker(view.ScaleToView(hot.rect));
                        if (rc.TrackHandle(pb, hit))
                        {
                            hot.rect = view.ScaleToPage(rc.Rect);
                            view.Refresh();
                        }
                    }
                }
            }

            private void OnMouseMove(object sender, MouseEventArgs e)
            {
                var view = AssociatedView;
                // Uses the same picture-box coordinates as the hit tests in OnMouseDown, updating
                // the cursor on every move.
                var point = view.view.PointToClient(Cursor.Position);
                view.SetCursor(point);
            }
        }
    }
}
