/*
 * Runs zbar's image scanner. The Pix overload converts the picture to 8 bits, lends its pixel
 * buffer to a temporary ZBarImage, scans it, and copies each decoded symbol into a ZBarcode before
 * both temporaries are disposed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace zbarnet
{
    public sealed class ZBarScanner : DisposableBase
    {
        HandleRef handle;

        public ZBarScanner()
        {
            Create(ZBarApi.zbar_image_scanner_create());
        }

        public ZBarScanner(IntPtr handle)
        {
            Create(handle);
        }

        private void Create(IntPtr handle)
        {
            this.handle = new HandleRef(this, handle);
        }

        public int SetConfig(zbar_symbol_type symbol, zbar_config config, int value)
        {
            return ZBarApi.zbar_image_scanner_set_config(handle,
                symbol, config, value);
        }

        /// <summary>
        /// Returns -1 without calling zbar when the image has no data pointer; otherwise returns
        /// zbar's own result.
        /// </summary>
        public int Scan(ZBarImage image)
        {
            if (image.Data != IntPtr.Zero)
            {
                return ZBarApi.zbar_scan_image(handle, (HandleRef)image);
            }

            return -1;
        }

        public ZBarcode[] Scan(Pix pixs)
        {
            List<ZBarcode> ret = new List<ZBarcode>();
            // The converted copy is disposed on leaving this block, while the caller keeps
            // ownership of pixs.
            using (Pix pixs8 = pixs.ConvertTo8(false))
            {
                // Reorders the bytes of pixs8's pixel words before zbar reads them; the returned
                // status is ignored.
                pixs8.EndianByteSwap();
                using (ZBarImage image = new ZBarImage())
                {
                    image.Format = ZBar.Fourcc('Y', '8', '0', '0');
                    // Each row is Wpl words long, so zbar sees the padded width that matches the
                    // buffer's stride.
                    image.SetSize((uint)(pixs8.Wpl * 4), (uint)pixs8.Height);
                    // The length covers the whole padded buffer: Wpl 3 and Height 5 give 3 * 4 * 5
                    // = 60 bytes. No cleanup handler is passed, so pixs8 keeps the memory and must
                    // outlive the scan.
                    image.SetData(pixs8.Data, (uint)(pixs8.Wpl * 4 * pixs8.Height), IntPtr.Zero);
                    // Symbols are read inside both using blocks, so each value is copied into a
                    // ZBarcode before the image and the pixel buffer are destroyed.
                    if (Scan(image) > 0)
                        for (ZBarSymbol symbol = image.FirstSymbol; symbol != null; symbol = symbol.nextSymbol)
                            ret.Add(symbol.Barcode);
                }
            }

            return ret.ToArray();
        }

        protected override void Destroy()
        {
            if (handle.Handle != IntPtr.Zero)
            {
                ZBarApi.zbar_image_scanner_destroy(handle);
                handle = new HandleRef(this, IntPtr.Zero);
            }
        }

    }
}
