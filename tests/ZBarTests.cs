/*
 * xUnit tests for the zbarnet wrapper, driven by the sample image data/qr87.png. Some tests load
 * the image as a Pix and let ZBarScanner.Scan return decoded ZBarcode objects. Another converts
 * the image to a raw grayscale buffer and walks the symbol list attached to a ZBarImage. The last
 * two check decoder configuration and the static fourcc, symbol-name and version helpers.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Xunit;
using zbarnet;

namespace Tests
{
    public class ZBarTests
    {
        /// <summary>
        /// Resolved against the application base directory, so data/qr87.png must be copied beside
        /// the test binaries.
        /// </summary>
        internal static readonly string QrFile = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "qr87.png");

        [Fact]
        public void ScanPixReadsQrCodeWithLocation()
        {
            using (Pix pix = Pix.FromFile(QrFile))
            using (ZBarScanner scanner = new ZBarScanner())
            {
                ZBarcode[] codes = scanner.Scan(pix);
                Assert.Single(codes);
                Assert.Equal("Zażółć 87", codes[0].Text);
                Assert.Equal(zbar_symbol_type.ZBAR_QRCODE, codes[0].Type);
                Assert.Equal(zbar_orientation.ZBAR_ORIENT_UP, codes[0].Orientation);
                Assert.True(codes[0].Quality > 0);
                // The bounding box is expected at x=12, y=12, 63 pixels wide and high.
                Assert.Equal(new Rectangle(12, 12, 63, 63), codes[0].Location);
            }
        }

        [Fact]
        public void UnreadableFileThrows()
        {
            // Per this assertion, a missing file surfaces as ArgumentNullException, not a
            // file-not-found error.
            Assert.Throws<ArgumentNullException>(() => Pix.FromFile("no-such-file.png"));
        }

        [Fact]
        public void ScanFilledImageWalksSymbols()
        {
            byte[] gray;
            int width, height;
            using (Bitmap bmp = new Bitmap(QrFile))
            {
                width = bmp.Width;
                height = bmp.Height;
                // One byte per pixel in row-major order (index y*width+x), taking only the red
                // channel as the gray level.
                gray = new byte[width * height];
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                        gray[y * width + x] = bmp.GetPixel(x, y).R;
            }
            // Pinning keeps the array from moving while native code reads through the address
            // passed to SetData; the finally block releases it.
            GCHandle pin = GCHandle.Alloc(gray, GCHandleType.Pinned);
            try
            {
                using (ZBarScanner scanner = new ZBarScanner())
                using (ZBarImage image = new ZBarImage())
                {
                    image.SetFormat("Y800");
                    image.SetSize((uint)width, (uint)height);
                    // With format and size set but no data yet, Scan reports -1.
                    Assert.Equal(-1, scanner.Scan(image));
                    image.SetData(pin.AddrOfPinnedObject(), (uint)gray.Length, IntPtr.Zero);
                    Assert.Equal(1, scanner.Scan(image));
                    ZBarSymbol symbol = image.FirstSymbol;
                    Assert.Equal("Zażółć 87", symbol.Data);
                    Assert.Equal(zbar_symbol_type.ZBAR_QRCODE, symbol.Type);
                    // A null nextSymbol ends the list, so exactly one symbol was found.
                    Assert.Null(symbol.nextSymbol);
                }
            }
            finally
            {
                pin.Free();
            }
        }

        [Fact]
        public void SetConfigDisablesQrAndRejectsUnknownSetting()
        {
            using (Pix pix = Pix.FromFile(QrFile))
            using (ZBarScanner scanner = new ZBarScanner())
            {
                // Zero means the setting was accepted, and with QR disabled the scan finds
                // nothing.
                Assert.Equal(0, scanner.SetConfig(zbar_symbol_type.ZBAR_QRCODE, zbar_config.ZBAR_CFG_ENABLE, 0));
                Assert.Empty(scanner.Scan(pix));
                Assert.NotEqual(0, scanner.SetConfig(zbar_symbol_type.ZBAR_QRCODE, zbar_config.ZBAR_CFG_X_DENSITY, 1));
            }
        }

        [Fact]
        public void FourccSymbolTypeAndVersion()
        {
            // The characters are packed lowest byte first: 'Y'=0x59, '8'=0x38, then 0x30 twice,
            // giving 0x30303859.
            Assert.Equal(0x30303859u, ZBar.Fourcc('Y', '8', '0', '0'));
            // Only the first four characters count, so the trailing 'x' is ignored.
            Assert.Equal(ZBar.Fourcc('Y', '8', '0', '0'), ZBar.FourccParse("Y800x"));
            // A shorter string fills only the low bytes, so "Y8" gives 0x3859; null gives 0.
            Assert.Equal(0x3859u, ZBar.FourccParse("Y8"));
            Assert.Equal(0u, ZBar.FourccParse(null));
            Assert.Equal("QR-Code", ZBar.SymbolType(zbar_symbol_type.ZBAR_QRCODE));
            // Adding the ADDON5 flag still yields the base name "EAN-13".
            Assert.Equal("EAN-13", ZBar.SymbolType(zbar_symbol_type.ZBAR_EAN13 | zbar_symbol_type.ZBAR_ADDON5));
            Assert.Equal(zbar_error.ZBAR_OK, ZBar.Version(out uint major, out uint minor));
            Assert.Equal(0u, major);
            Assert.True(minor >= 10);
        }
    }
}
