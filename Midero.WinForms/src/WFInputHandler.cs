using System.Windows.Forms;

namespace Midero.WinForms
{
    /// <summary>
    /// How WFPictureView sizes its picture. OnSizeChanged refits the modes after FitPage.
    /// </summary>
    public enum ScaleType
    {
        ActualSize,
        ByScale,
        FitPage,
        FitWidth,
        FitHeight,
    }

    /// <summary>
    /// What the mouse does in WFPictureView.
    /// </summary>
    public enum ToolType
    {
        Pointer,
        Hand,
        Zone,
    }

    /// <summary>
    /// Base of a mouse tool: Subscribe attaches it to a view's events, Unsubscribe detaches it.
    /// </summary>
    public abstract class WFInputHandler<T> where T : Control
    {
        public T AssociatedView { get; private set; }

        public virtual void Subscribe(T view)
        {
            this.AssociatedView = view;
        }

        public virtual void Unsubscribe()
        {
            this.AssociatedView = null;
        }
    }
}
