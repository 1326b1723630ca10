/*
 * Reads the results of a scan. ZBarSymbol is a non-owning view over a native symbol pointer, and
 * nextSymbol links each symbol to the next until null. Barcode copies a symbol's text, type,
 * orientation, quality and bounding box into a plain ZBarcode.
 */
using System.Runtime.InteropServices;
using System.Drawing;
using System;

namespace zbarnet
{
    public sealed class ZBarSymbol
    {
        HandleRef handle;

        public ZBarSymbol(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
            {
                throw new ArgumentNullException("handle");
            }

            this.handle = new HandleRef(this, handle);
        }

        /// <summary>
        /// Null at the end of the list, so loops can stop on null instead of hitting the
        /// constructor's exception.
        /// </summary>
        public ZBarSymbol nextSymbol => Create(ZBarApi.zbar_symbol_next(handle));

        public static ZBarSymbol Create(IntPtr handle)
        {
            if (handle != IntPtr.Zero)
                return new ZBarSymbol(handle);
            return null;
        }

        public zbar_symbol_type Type => ZBarApi.zbar_symbol_get_type(handle);

        public zbar_orientation Orientation => ZBarApi.zbar_symbol_get_orientation(handle);

        public int Quality => ZBarApi.zbar_symbol_get_quality(handle);

        public uint Configs => ZBarApi.zbar_symbol_get_configs(handle);

        public int Count => ZBarApi.zbar_symbol_get_count(handle);

        public string Data
        {
            get
            {
                // PtrToStringAnsi stops at the first zero byte, so data containing a zero is cut
                // short and can be shorter than DataLength.
                IntPtr ptr = ZBarApi.zbar_symbol_get_data(handle);
                if (ptr != IntPtr.Zero)
                    return Marshal.PtrToStringAnsi(ptr);
                return null;
            }
        }

        public uint DataLength => ZBarApi.zbar_symbol_get_data_length(handle);

        public uint LocSize => ZBarApi.zbar_symbol_get_loc_size(handle);

        public int LocX(uint index) => ZBarApi.zbar_symbol_get_loc_x(handle, index);

        public int LocY(uint index) => ZBarApi.zbar_symbol_get_loc_y(handle, index);

        public uint Modifiers => ZBarApi.zbar_symbol_get_modifiers(handle);

        /// <summary>
        /// Each access queries zbar again and builds a new ZBarcode, including a fresh pass over
        /// the location points.
        /// </summary>
        public ZBarcode Barcode =>
            new ZBarcode() { Text = Data, Type = Type, Orientation = Orientation, Quality = Quality, Location = Location };

        /// <summary>
        /// The bounding rectangle of the location points, empty when there are none.
        /// </summary>
        private Rectangle Location
        {
            get
            {
                uint n = LocSize;
                if (n == 0)
                    return Rectangle.Empty;
                // Example: the points (3,7), (10,2) and (5,4) give left 3, top 2, right 10 and
                // bottom 7, which is a rectangle at (3,2) sized 7 by 5. A single point gives a
                // zero-size rectangle at that point.
                int left = LocX(0), top = LocY(0), right = left, bottom = top;
                for (uint i = 1; i < n; i++)
                {
                    left = Math.Min(left, LocX(i));
                    right = Math.Max(right, LocX(i));
                    top = Math.Min(top, LocY(i));
                    bottom = Math.Max(bottom, LocY(i));
                }
                return Rectangle.FromLTRB(left, top, right, bottom);
            }
        }
    }

    /// <summary>
    /// Holds plain fields only, so it keeps no native state and stays valid after the scan's image
    /// and scanner are disposed.
    /// </summary>
    public class ZBarcode
    {
        public string Text;
        public zbar_symbol_type Type;
        public zbar_orientation Orientation;
        public int Quality;
        public Rectangle Location;
    }
}
