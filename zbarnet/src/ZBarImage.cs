/*
 * Holds a native zbar image handle for one scan. The caller sets format, size and data,
 * ZBarScanner reads the handle through the explicit HandleRef conversion, and FirstSymbol starts
 * the walk over decoded symbols. Disposal goes through DisposableBase to zbar_image_destroy.
 */
using System;
using System.Runtime.InteropServices;

namespace zbarnet
{
    public sealed class ZBarImage : DisposableBase
    {
        private HandleRef handle;

        public ZBarImage()
        {
            Create(ZBarApi.zbar_image_create());
        }

        /// <summary>
        /// Takes an existing handle without a zero check; a zero handle makes Destroy skip the
        /// native call.
        /// </summary>
        public ZBarImage(IntPtr handle)
        {
            Create(handle);
        }

        private void Create(IntPtr handle)
        {
            this.handle = new HandleRef(this, handle);
        }

        /// <summary>
        /// ZBarScanner.Scan uses this to reach zbar_scan_image. It returns the stored HandleRef,
        /// which holds zero after disposal.
        /// </summary>
        public static explicit operator HandleRef(ZBarImage image)
        {
            return image.handle;
        }

        /// <summary>
        /// Null when the image holds no symbols, because ZBarSymbol.Create maps a zero pointer to
        /// null.
        /// </summary>
        public ZBarSymbol FirstSymbol => ZBarSymbol.Create(ZBarApi.zbar_image_first_symbol(handle));

        public uint Format { get => ZBarApi.zbar_image_get_format(handle); set => ZBarApi.zbar_image_set_format(handle, value); }

        public IntPtr Data => ZBarApi.zbar_image_get_data(handle);

        public uint DataLength => ZBarApi.zbar_image_get_data_length(handle);

        public uint Width => ZBarApi.zbar_image_get_width(handle);
        public uint Height => ZBarApi.zbar_image_get_height(handle);

        public uint Sequence { get => ZBarApi.zbar_image_get_sequence(handle); set => ZBarApi.zbar_image_set_sequence(handle, value); }

        public void SetFormat(string format)
        {
            Format = ZBar.FourccParse(format);
        }

        public void SetSize(uint width, uint height)
        {
            ZBarApi.zbar_image_set_size(handle, width, height);
        }

        public void SetData(IntPtr data, uint length, IntPtr cleanup_hndlr)
        {
            ZBarApi.zbar_image_set_data(handle, data, length, cleanup_hndlr);
        }

        protected override void Destroy()
        {
            if (handle.Handle != IntPtr.Zero)
            {
                ZBarApi.zbar_image_destroy(handle);
                // Clearing the field makes later property calls pass a zero handle rather than the
                // freed pointer.
                handle = new HandleRef(this, IntPtr.Zero);
            }
        }

    }
}
