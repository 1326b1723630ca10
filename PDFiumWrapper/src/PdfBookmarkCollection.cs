/*
 * Defines a bookmark node holding a title, a page index and a collection of child bookmarks, so
 * bookmarks form a tree of nested Collection<T> lists.
 */
using System.Collections.ObjectModel;

namespace PDFiumWrapper
{
    public class PdfBookmark
    {
        public string Title { get; set; }
        public int PageIndex { get; set; }

        public PdfBookmarkCollection Children { get; }

        public PdfBookmark()
        {
            Children = new PdfBookmarkCollection();            
        }

        public override string ToString()
        {
            return Title;
        }
    }

    public class PdfBookmarkCollection : Collection<PdfBookmark>
    {
    }
}
