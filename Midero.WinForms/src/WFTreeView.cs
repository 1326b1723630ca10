/*
 * Tree view that turns on double buffering when constructed.
 */
using System.Windows.Forms;

namespace Midero.WinForms
{
    public class WFTreeView : TreeView
    {
        public WFTreeView()
        {
            this.DoubleBuffered = true;
        }
    }
}
