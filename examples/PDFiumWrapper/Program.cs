/*
 * Main builds the tree out of object initializers and passes its root to Print, which writes a
 * node before recursing into its Children, so each chapter is printed just above its own sections.
 */
using System;
using PDFiumWrapper;

namespace BookmarkExample
{
    /// <summary>
    /// Builds a small bookmark tree and prints it indented, one bookmark a line with its page.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            var root = new PdfBookmark { Title = "Raport", PageIndex = 0 };
            var chapter = new PdfBookmark { Title = "Rozdział 1", PageIndex = 1 };
            chapter.Children.Add(new PdfBookmark { Title = "Wstęp", PageIndex = 1 });
            chapter.Children.Add(new PdfBookmark { Title = "Wyniki", PageIndex = 3 });
            root.Children.Add(chapter);
            root.Children.Add(new PdfBookmark { Title = "Rozdział 2", PageIndex = 5 });
            Print(root, 0);
        }

        static void Print(PdfBookmark bookmark, int level)
        {
            // The bookmark object itself fills {1}, so its ToString supplies the text, while
            // PageIndex counts from zero; "Wyniki" at level 2 thus prints four spaces and "(s.
            // 4)".
            Console.WriteLine("{0}{1} (s. {2})", new string(' ', level * 2), bookmark, bookmark.PageIndex + 1);
            foreach (PdfBookmark child in bookmark.Children)
                Print(child, level + 1);
        }
    }
}
