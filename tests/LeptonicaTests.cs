/*
 * Tests the LeptImage wrapper against System.Drawing bitmaps: most tests build a small marked
 * image, run one operation, and read pixels back by converting the result to a Bitmap. Marked is
 * the shared fixture and IsBlack the shared probe, so every pixel check here is a fresh ToBitmap
 * of the image under test. Other tests check sizes, depths and header values, that Clone and Copy
 * differ in pixel sharing, how an empty or disposed image behaves, and that a native handle can be
 * lent to the zbarnet scanner without the image losing its pixels.
 */
using System;
using System.Drawing;
using Leptonica;
using Xunit;
using zbarnet;

namespace Tests
{
    public class LeptonicaTests
    {
        /// <summary>
        /// A 20x10 white image, black in its top-left 6x4 block.
        /// </summary>
        private static LeptImage Marked()
        {
            // The Bitmap is disposed when the method returns, so the tests rely on the LeptImage
            // built from it not needing it afterwards.
            using (Bitmap bmp = new Bitmap(20, 10))
            {
                for (int y = 0; y < 10; y++)
                    for (int x = 0; x < 20; x++)
                        bmp.SetPixel(x, y, x < 6 && y < 4 ? Color.Black : Color.White);
                return new LeptImage(bmp);
            }
        }

        private static bool IsBlack(LeptImage image, int x, int y)
        {
            // Each probe converts the whole image and disposes the Bitmap. Colors are compared by
            // ARGB because Color equality also compares names, so Color.Black would not equal a
            // read-back pixel.
            using (Bitmap bmp = image.ToBitmap())
                return bmp.GetPixel(x, y).ToArgb() == Color.Black.ToArgb();
        }

        [Fact]
        public void BitmapRoundTripKeepsPixelsAndResolution()
        {
            using (Bitmap bmp = new Bitmap(3, 2))
            {
                // The mixed color has three different channel values, so a swapped or dropped
                // channel changes its ARGB.
                Color[] colors = { Color.Red, Color.Lime, Color.Blue, Color.FromArgb(10, 20, 30), Color.White, Color.Black };
                // Index i maps to column i % 3 and row i / 3, e.g. i = 4 is pixel (1, 1).
                for (int i = 0; i < 6; i++)
                    bmp.SetPixel(i % 3, i / 3, colors[i]);
                // Unequal resolutions make any swap of the horizontal and vertical values fail.
                bmp.SetResolution(150, 200);
                using (LeptImage image = new LeptImage(bmp))
                using (Bitmap back = image.ToBitmap())
                {
                    Assert.Equal(150, image.HorizontalResolution);
                    Assert.Equal(200, image.VerticalResolution);
                    Assert.Equal(bmp.Size, back.Size);
                    Assert.Equal(150, back.HorizontalResolution);
                    Assert.Equal(200, back.VerticalResolution);
                    for (int i = 0; i < 6; i++)
                        Assert.Equal(colors[i].ToArgb(), back.GetPixel(i % 3, i / 3).ToArgb());
                }
            }
        }

        [Fact]
        public void BlankImageProperties()
        {
            using (LeptImage image = new LeptImage(100, 50, 1))
            {
                Assert.Equal(new Size(100, 50), image.Size);
                Assert.Equal(1, image.Depth);
                Assert.Equal(1, image.SamplesPerPixel);
                // A 1-bit line of 100 pixels needs 100 bits, which is 3.125 32-bit words, rounded
                // up to 4.
                Assert.Equal(4, image.WordsPerLine);
                Assert.NotEqual(IntPtr.Zero, image.Data);
                Assert.NotEqual(IntPtr.Zero, image.GetPIXHandle());
                Assert.Equal(0, image.HorizontalResolution);
                Assert.Equal(FileFormat.IFF_UNKNOWN, image.GetFileFormat());
                image.Depth = 2;
                Assert.Equal(2, image.Depth);
            }
            // An image built from a Bitmap loaded from a PNG file reports PNG, so the source
            // format passes through the Bitmap.
            using (Bitmap bmp = new Bitmap(ZBarTests.QrFile))
            using (LeptImage image = new LeptImage(bmp))
                Assert.Equal(FileFormat.IFF_PNG, image.GetFileFormat());
        }

        [Fact]
        public void CloneSharesPixelsAndCopyDoesNot()
        {
            using (LeptImage image = Marked())
            using (LeptImage clone = image.Clone())
            using (LeptImage copy = image.Copy())
            {
                // Clone refers to the same pixel buffer. Copy gets a buffer of its own holding the
                // same pixels, as the black corner shows.
                Assert.Equal(image.Data, clone.Data);
                Assert.NotEqual(image.Data, copy.Data);
                Assert.True(IsBlack(copy, 0, 0));
            }
        }

        [Fact]
        public void FlipsInvertAndRotationsMoveTheMark()
        {
            using (LeptImage image = Marked())
            {
                // Flips map x to 19 - x or y to 9 - y, so the corner pixel (0, 0) lands at (19, 0)
                // or (0, 9).
                using (LeptImage lr = image.FlipLR()) Assert.True(IsBlack(lr, 19, 0));
                using (LeptImage tb = image.FlipTB()) Assert.True(IsBlack(tb, 0, 9));
                using (LeptImage inv = image.Invert()) Assert.False(IsBlack(inv, 0, 0));
                // Clockwise rotation swaps width and height and sends (x, y) to (9 - y, x), so (0,
                // 0) goes to (9, 0). Counterclockwise rotation sends it to (0, 19), and 180
                // degrees sends it to (19, 9).
                using (LeptImage cw = image.Rotate90(RotateMode.Clockwise))
                {
                    Assert.Equal(new Size(10, 20), cw.Size);
                    Assert.True(IsBlack(cw, 9, 0));
                }
                using (LeptImage ccw = image.Rotate90(RotateMode.CounterClockwise)) Assert.True(IsBlack(ccw, 0, 19));
                using (LeptImage r180 = image.Rotate90(RotateMode.Rotate180)) Assert.True(IsBlack(r180, 19, 9));
                // The angle-based rotation is given the 20x10 size. (17, 9) lies in the opposite
                // corner, where the test expects the mark, and (2, 2) lies inside the old mark,
                // which it expects to be white.
                using (LeptImage deg = image.Rotate(180, RotateType.L_ROTATE_SAMPLING, BringInColor.L_BRING_IN_WHITE, 20, 10))
                {
                    Assert.True(IsBlack(deg, 17, 9));
                    Assert.False(IsBlack(deg, 2, 2));
                }
            }
        }

        [Fact]
        public void ScalingClippingAndBorders()
        {
            using (LeptImage image = Marked())
            {
                // Factors apply per axis: 20 * 2 = 40 wide and 10 * 3 = 30 high. The smooth scale
                // halves both sides to 10x5.
                using (LeptImage s = image.Scale(2, 3)) Assert.Equal(new Size(40, 30), s.Size);
                using (LeptImage s = image.ScaleSmooth(0.5f, 0.5f)) Assert.Equal(new Size(10, 5), s.Size);
                using (LeptImage s = image.ScaleToSize(7, 3)) Assert.Equal(new Size(7, 3), s.Size);
                // The clip spans image x 2..6 and y 1..4. Clip x 3 is image x 5, the last black
                // column, and clip x 4 is image x 6, which is white.
                using (LeptImage c = image.ClipRectangle(new Rectangle(2, 1, 5, 4)))
                {
                    Assert.Equal(new Size(5, 4), c.Size);
                    Assert.True(IsBlack(c, 3, 0));
                    Assert.False(IsBlack(c, 4, 0));
                }
                // Removing 2 pixels from each side gives 20 - 4 by 10 - 4, i.e. 16x6.
                // RemoveBorderToSize takes the target size directly.
                using (LeptImage b = image.RemoveBorder(2)) Assert.Equal(new Size(16, 6), b.Size);
                using (LeptImage b = image.RemoveBorderToSize(18, 8)) Assert.Equal(new Size(18, 8), b.Size);
                // Deskew is run on a 1-bit conversion with a zero argument, and only the unchanged
                // size is checked.
                using (LeptImage d = image.ConvertTo1(0).Deskew(0)) Assert.Equal(image.Size, d.Size);
            }
        }

        [Fact]
        public void ConversionsGiveTheirDepth()
        {
            using (LeptImage rgb = Marked())
            using (LeptImage gray = rgb.ConvertTo8(0))
            using (LeptImage bin = rgb.ConvertTo1(0))
            {
                // Only the resulting depth of each conversion is checked, not its pixel values.
                Assert.Equal(8, rgb.Convert32To8(1).Depth);
                Assert.Equal(16, rgb.Convert32To16(5).Depth);
                Assert.Equal(24, rgb.Convert32To24().Depth);
                Assert.Equal(8, rgb.ConvertRGBToLuminance().Depth);
                Assert.Equal(16, gray.Convert8To16(8).Depth);
                Assert.Equal(32, gray.Convert8To32().Depth);
                // Going from 8 to 16 and back to 8 checks that the pair of conversions restores
                // the depth.
                Assert.Equal(8, gray.Convert8To16(8).Convert16To8(1).Depth);
                Assert.Equal(1, bin.Depth);
                Assert.Equal(8, bin.Convert1To8(255, 0).Depth);
                Assert.Equal(32, bin.ConvertTo32().Depth);
            }
        }

        [Fact]
        public void ConvertTo1DefaultsToThreshold130()
        {
            using (Bitmap bmp = new Bitmap(1, 1))
            {
                // Gray level 129 lies just below 130. With argument 0 the pixel turns black; with
                // threshold 129 the pixel is not below it and stays white.
                bmp.SetPixel(0, 0, Color.FromArgb(129, 129, 129));
                using (LeptImage gray = new LeptImage(bmp).ConvertTo8(0))
                {
                    Assert.True(IsBlack(gray.ConvertTo1(0), 0, 0));
                    Assert.False(IsBlack(gray.ConvertTo1(129), 0, 0));
                }
            }
        }

        [Fact]
        public void ScaledBitmapAndThumbnail()
        {
            using (LeptImage image = Marked())
            {
                // With false the result is stretched to exactly 8x4. The corner stays black
                // because the top-left pixel of the 6x4 mark survives the downscale.
                using (Bitmap s = image.ToBitmap(new Size(8, 4), false))
                {
                    Assert.Equal(new Size(8, 4), s.Size);
                    Assert.Equal(Color.Black.ToArgb(), s.GetPixel(0, 0).ToArgb());
                }
                using (Bitmap s = image.ToBitmap(new Size(40, 20), true)) Assert.Equal(new Size(40, 20), s.Size);
                // Thumbnail keeps the 2:1 aspect and fits the box. For 10x10 the factor is
                // min(10/20, 10/10) = 0.5, giving 10x5. For 60x15 it is min(3, 1.5) = 1.5, giving
                // 30x15, so thumbnails can also enlarge.
                using (Bitmap t = image.Thumbnail(new Size(10, 10))) Assert.Equal(new Size(10, 5), t.Size);
                using (Bitmap t = image.Thumbnail(new Size(60, 15))) Assert.Equal(new Size(30, 15), t.Size);
            }
        }

        [Fact]
        public void InfoOutlivesTheImage()
        {
            // The info is taken inside the using block and checked after disposal, so LeptInfo has
            // to hold its own values rather than read from the freed image.
            LeptInfo info;
            using (Bitmap bmp = new Bitmap(ZBarTests.QrFile))
            using (LeptImage image = new LeptImage(bmp))
                info = image.GetInfo();
            Assert.Equal(87, info.Width);
            Assert.Equal(87, info.Height);
            Assert.Equal(32, info.Depth);
            Assert.Equal(FileFormat.IFF_PNG, info.FileFormat);
        }

        [Fact]
        public void EmptyImage()
        {
            // A default-constructed image has no native handle: its properties read zero,
            // conversions to Bitmap give null, and GetInfo still returns a value.
            LeptImage image = new LeptImage();
            Assert.Equal(0, image.Width);
            Assert.Equal(0, image.Depth);
            Assert.Equal(IntPtr.Zero, image.Data);
            Assert.Equal(IntPtr.Zero, image.GetPIXHandle());
            Assert.Null(image.ToBitmap());
            Assert.Null(image.Thumbnail(new Size(10, 10)));
            Assert.Equal(0, image.GetInfo().Width);
            // Dispose runs twice here, and for the marked image it runs once explicitly and again
            // at the end of its using block, after which the handle reads zero. Repeated disposal
            // therefore has to be harmless.
            image.Dispose();
            image.Dispose();
            using (LeptImage disposed = Marked())
            {
                disposed.Dispose();
                Assert.Equal(IntPtr.Zero, disposed.GetPIXHandle());
            }
        }

        [Fact]
        public void ZBarScansALeptImageHandle()
        {
            using (Bitmap bmp = new Bitmap(ZBarTests.QrFile))
            using (LeptImage image = new LeptImage(bmp))
            {
                // The zbarnet Pix wraps the same native handle. PixDispose = false keeps its
                // disposal from freeing the PIX the LeptImage still owns, and the width and pixel
                // checks afterwards rely on that.
                using (zbarnet.Pix pix = zbarnet.Pix.Create(image.GetPIXHandle()))
                using (ZBarScanner scanner = new ZBarScanner())
                {
                    pix.PixDispose = false;
                    Assert.Equal("Zażółć 87", scanner.Scan(pix)[0].Text);
                }
                Assert.Equal(87, image.Width);
                using (Bitmap back = image.ToBitmap())
                    Assert.Equal(Color.White.ToArgb(), back.GetPixel(0, 0).ToArgb());
            }
        }
    }
}
