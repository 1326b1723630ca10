/*
 * Tests PageSize.Dimensions, which turns a paper kind into pixel width and height using a separate
 * DPI per axis, and the PdfBookmark tree type.
 */
using System.Drawing;
using System.Drawing.Printing;
using PDFiumWrapper;
using Xunit;

namespace Tests
{
    public class PDFiumWrapperTests
    {
        /// <summary>
        /// Letter is 8.5x11 inches, which is 816x1056 at 96 DPI. A4's 793.7 by 1122.5 pixels are
        /// truncated, and unsupported kinds give zero.
        /// </summary>
        [Theory]
        [InlineData(PaperKind.Letter, 816, 1056)]
        [InlineData(PaperKind.A4, 793, 1122)]
        [InlineData(PaperKind.A4Rotated, 1122, 793)]
        [InlineData(PaperKind.Custom, 0, 0)]
        [InlineData(PaperKind.PrcEnvelopeNumber1, 0, 0)]
        public void DimensionsAt96Dpi(PaperKind kind, int width, int height)
        {
            Assert.Equal(new Point(width, height), PageSize.Dimensions(kind, 96, 96));
        }

        [Fact]
        public void DimensionsScaleEachAxisByItsOwnDpi()
        {
            Assert.Equal(new Point(1275, 3300), PageSize.Dimensions(PaperKind.Letter, 150, 300));
        }

        [Fact]
        public void BookmarkTree()
        {
            var root = new PdfBookmark { Title = "Raport", PageIndex = 0 };
            root.Children.Add(new PdfBookmark { Title = "Wstęp", PageIndex = 2 });
            Assert.Equal("Raport", root.ToString());
            Assert.Equal("Wstęp", root.Children[0].Title);
            Assert.Equal(2, root.Children[0].PageIndex);
            Assert.Empty(root.Children[0].Children);
            // ToString returns the title, or null when none is set.
            Assert.Null(new PdfBookmark().ToString());
        }
    }
}
