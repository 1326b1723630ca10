/*
 * Wraps a native liblept image handle so that it is freed through DisposableBase, and exposes the
 * few pixel queries and conversions the scanner needs.
 */
using System;
using System.Runtime.InteropServices;

namespace zbarnet
{
    public class Pix : DisposableBase
    {
        private HandleRef handle;

        /// <summary>
        /// When false, Destroy leaves the native image alone, so a handle shared with other owners
        /// is not freed here.
        /// </summary>
        public bool PixDispose { get; set; } = true;

        private Pix(IntPtr handle)
        {
            // A zero handle is rejected, so a failed pixCreate, pixRead or pixConvertTo8 surfaces
            // here as an ArgumentNullException.
            if (handle == IntPtr.Zero)
            {
                throw new ArgumentNullException("handle");
            }
            this.handle = new HandleRef(this, handle);
        }

        public static Pix Create(int width, int height, int depth)
        {
            return Create(PixApi.pixCreate(width, height, depth));
        }

        public static Pix Create(IntPtr handle)
        {
            return new Pix(handle);
        }

        public static Pix FromFile(string filename)
        {
            return Create(PixApi.pixRead(filename));
        }

        public IntPtr Data => PixApi.pixGetData(handle);
        public int Depth => PixApi.pixGetDepth(handle);
        public int Height => PixApi.pixGetHeight(handle);
        public int Width => PixApi.pixGetWidth(handle);
        public int Wpl => PixApi.pixGetWpl(handle);

        /// <summary>
        /// Wraps the returned handle in a new Pix with its own disposal, separate from this one, so
        /// the caller must dispose both.
        /// </summary>
        public Pix ConvertTo8(bool cmapflag)
        {
            return Create(PixApi.pixConvertTo8(handle, cmapflag));
        }

        public int EndianByteSwap()
        {
            return PixApi.pixEndianByteSwap(handle);
        }

        protected override void Destroy()
        {
            IntPtr h = handle.Handle;
            if (h != IntPtr.Zero && PixDispose)
            {
                PixApi.pixDestroy(ref h);
                handle = new HandleRef(this, IntPtr.Zero);
            }
        }
    }
}
