/*
 * Declares the interop layer: enums that mirror the native zbar constants, small helpers in ZBar,
 * and raw P/Invoke entry points for liblept (PixApi) and zbar (ZBarApi). The wrapper classes call
 * only these static externs and pass HandleRef, so each wrapper object stays alive for the length
 * of a native call. Enum values cross the boundary as their plain integers, so each member must
 * keep the number the native library expects.
 */
using System;
using System.Runtime.InteropServices;

namespace zbarnet
{
    /// <summary>
    /// Setting selectors for zbar_image_scanner_set_config. After each explicit value the members
    /// count up by one: ZBAR_CFG_ADD_CHECK is 1 and ZBAR_CFG_NUM is 4, ZBAR_CFG_MAX_LEN is 0x21,
    /// and ZBAR_CFG_Y_DENSITY is 0x101.
    /// </summary>
    public enum zbar_config
    {
        ZBAR_CFG_ENABLE = 0,
        ZBAR_CFG_ADD_CHECK,
        ZBAR_CFG_EMIT_CHECK,
        ZBAR_CFG_ASCII,
        ZBAR_CFG_NUM,
        /// <summary>
        /// Explicit values restart the numbering, so adding a member inside a group shifts only the
        /// implicit members that follow it in that group.
        /// </summary>
        ZBAR_CFG_MIN_LEN = 0x20,
        ZBAR_CFG_MAX_LEN,
        ZBAR_CFG_UNCERTAINTY = 0x40,
        ZBAR_CFG_POSITION = 0x80,
        ZBAR_CFG_X_DENSITY = 0x100,
        ZBAR_CFG_Y_DENSITY,
    }

    public enum zbar_color
    {
        ZBAR_SPACE = 0,
        ZBAR_BAR = 1,
    }

    /// <summary>
    /// Status codes returned by zbar_version and Version; they count up from ZBAR_OK = 0 and end
    /// with ZBAR_ERR_NUM at 12.
    /// </summary>
    public enum zbar_error
    {
        ZBAR_OK = 0,
        ZBAR_ERR_NOMEM,
        ZBAR_ERR_INTERNAL,
        ZBAR_ERR_UNSUPPORTED,
        ZBAR_ERR_INVALID,
        ZBAR_ERR_SYSTEM,
        ZBAR_ERR_LOCKING,
        ZBAR_ERR_BUSY,
        ZBAR_ERR_XDISPLAY,
        ZBAR_ERR_XPROTO,
        ZBAR_ERR_CLOSED,
        ZBAR_ERR_WINAPI,
        ZBAR_ERR_NUM,
    }

    /// <summary>
    /// Orientation reported for each symbol; ZBAR_ORIENT_UNKNOWN is -1, so the four known
    /// directions occupy 0 to 3.
    /// </summary>
    public enum zbar_orientation
    {
        ZBAR_ORIENT_UNKNOWN = -1,
        ZBAR_ORIENT_UP = 0,
        ZBAR_ORIENT_RIGHT = 1,
        ZBAR_ORIENT_DOWN = 2,
        ZBAR_ORIENT_LEFT = 3,
    }

    public enum zbar_symbol_type
    {
        ZBAR_NONE = 0,          /**< no symbol decoded */
        ZBAR_PARTIAL = 1,       /**< intermediate status */
        ZBAR_EAN2 =     2,      /**< GS1 2-digit add-on */
        ZBAR_EAN5 =     5,      /**< GS1 5-digit add-on */
        ZBAR_EAN8 =     8,      /**< EAN-8 */
        ZBAR_UPCE =     9,      /**< UPC-E */
        ZBAR_ISBN10 = 10,       /**< ISBN-10 (from EAN-13) */
        ZBAR_UPCA =     12,     /**< UPC-A */
        ZBAR_EAN13 =    13,     /**< EAN-13 */
        ZBAR_ISBN13 = 14,       /**< ISBN-13 (from EAN-13) */
        ZBAR_COMPOSITE = 15,    /**< EAN/UPC composite */
        ZBAR_I25 =      25,     /**< Interleaved 2 of 5 */
        ZBAR_DATABAR = 34,      /**< GS1 DataBar (RSS) */
        ZBAR_DATABAR_EXP = 35,  /**< GS1 DataBar Expanded */
        ZBAR_CODABAR = 38,      /**< Codabar */
        ZBAR_CODE39 =   39,     /**< Code 39 */
        ZBAR_PDF417 =   57,     /**< PDF417 */
        ZBAR_QRCODE =   64,     /**< QR Code */
        ZBAR_CODE93 =   93,     /**< Code 93 */
        ZBAR_CODE128 = 128,     /**< Code 128 */

        /// <summary>
        /// A type value can carry add-on bits above the low byte. For example, 0x020D &amp;
        /// ZBAR_SYMBOL = 0x0D, which is ZBAR_EAN13, while 0x020D &amp; ZBAR_ADDON = 0x0200, which
        /// is ZBAR_ADDON2.
        /// </summary>
        ZBAR_SYMBOL =   0x00ff, /**< mask for base symbol type */
        ZBAR_ADDON2 =   0x0200, /**< 2-digit add-on flag */
        ZBAR_ADDON5 =   0x0500, /**< 5-digit add-on flag */
        ZBAR_ADDON =    0x0700, /**< add-on flag mask */
    }

    /// <summary>
    /// Stateless helpers that build zbar format codes and read version and symbol-name information
    /// from the native library.
    /// </summary>
    public static class ZBar
    {
        /// <summary>
        /// Packs four characters into a 32-bit code with the first character in the lowest byte.
        /// For example, Fourcc('Y','8','0','0') = 0x59 | 0x38&lt;&lt;8 | 0x30&lt;&lt;16 |
        /// 0x30&lt;&lt;24 = 0x30303859. Each character is expected to fit in one byte.
        /// </summary>
        public static UInt32 Fourcc(char a, char b, char c, char d)
        {
            return a | ((uint)b << 8) | ((uint)c << 16) | ((uint)d << 24);
        }

        /// <summary>
        /// Uses the same packing as Fourcc, but reads the characters from a string. Only the first
        /// four characters count, missing ones leave their bytes zero, and null gives 0. So "Y8"
        /// yields 0x3859, and "Y800" matches Fourcc('Y','8','0','0').
        /// </summary>
        public static UInt32 FourccParse(string format)
        {
            UInt32 ret = 0;
            if (format != null)
                for (int i = 0; i < 4 && i < format.Length; i++)
                    ret |= ((uint)format[i]) << (i * 8);
            return ret;
        }

        /// <summary>
        /// Asks zbar for the symbology's name and copies it into a managed ANSI string. If zbar
        /// returns a null pointer, it falls back to the enum name; a combined value that matches no
        /// member, such as EAN13 with ADDON2, prints as its number (525).
        /// </summary>
        public static string SymbolType(zbar_symbol_type sym)
        {
            IntPtr ptr = ZBarApi.zbar_get_symbol_name(sym);
            if (ptr != IntPtr.Zero)
            {
                return Marshal.PtrToStringAnsi(ptr);
            }

            return sym.ToString();
        }

        /// <summary>
        /// Only major and minor come back; a null pointer is passed for the patch argument, and the
        /// native status is returned as a zbar_error.
        /// </summary>
        public static zbar_error Version(out uint major, out uint minor)
        {
            return ZBarApi.zbar_version(out major, out minor, IntPtr.Zero);
        }
    }

    /// <summary>
    /// Bindings to liblept image functions, all using the C calling convention; the library is
    /// loaded by file name on the first call.
    /// </summary>
    internal static class PixApi
    {
        const string dllname = "liblept.dll";

        [DllImport(dllname, EntryPoint = "pixCreate", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr pixCreate(int width, int height, int depth);

        /// <summary>
        /// Takes the handle by reference, matching a pointer-to-pointer parameter, so the native
        /// side can write back to the caller's copy. Pix.Destroy passes a local copy and resets its
        /// own field itself.
        /// </summary>
        [DllImport(dllname, EntryPoint = "pixDestroy", CallingConvention = CallingConvention.Cdecl)]
        public extern static void pixDestroy(ref IntPtr pix);

        /// <summary>
        /// The file name is marshalled as a null-terminated ANSI char pointer, the DllImport
        /// default.
        /// </summary>
        [DllImport(dllname, EntryPoint = "pixRead", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr pixRead(string filename);

        /// <summary>
        /// ZBarScanner.Scan passes the returned pointer straight to zbar_image_set_data without
        /// copying, so the Pix must stay alive while zbar reads it.
        /// </summary>
        [DllImport(dllname, EntryPoint = "pixGetData", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr pixGetData(HandleRef pix);

        [DllImport(dllname, EntryPoint = "pixGetDepth", CallingConvention = CallingConvention.Cdecl)]
        public extern static int pixGetDepth(HandleRef pix);

        [DllImport(dllname, EntryPoint = "pixGetHeight", CallingConvention = CallingConvention.Cdecl)]
        public extern static int pixGetHeight(HandleRef pix);

        [DllImport(dllname, EntryPoint = "pixGetWidth", CallingConvention = CallingConvention.Cdecl)]
        public extern static int pixGetWidth(HandleRef pix);

        /// <summary>
        /// Row stride in 32-bit words; ZBarScanner multiplies it by 4 to get bytes per row.
        /// </summary>
        [DllImport(dllname, EntryPoint = "pixGetWpl", CallingConvention = CallingConvention.Cdecl)]
        public extern static int pixGetWpl(HandleRef pix);

        [DllImport(dllname, EntryPoint = "pixGetXRes", CallingConvention = CallingConvention.Cdecl)]
        public extern static int pixGetXRes(HandleRef pix);

        [DllImport(dllname, EntryPoint = "pixGetYRes", CallingConvention = CallingConvention.Cdecl)]
        public extern static int pixGetYRes(HandleRef pix);

        [DllImport(dllname, EntryPoint = "pixGetResolution", CallingConvention = CallingConvention.Cdecl)]
        public extern static int pixGetResolution(HandleRef pix, out int xres, out int yres);

        /// <summary>
        /// The bool is marshalled as a 4-byte Win32 BOOL, matching a C int flag.
        /// </summary>
        [DllImport(dllname, EntryPoint = "pixConvertTo8", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr pixConvertTo8(HandleRef pix, [MarshalAs(UnmanagedType.Bool)] bool cmapflag);

        /// <summary>
        /// Returns a status int, which Pix.EndianByteSwap passes on and ZBarScanner ignores.
        /// </summary>
        [DllImport(dllname, EntryPoint = "pixEndianByteSwap", CallingConvention = CallingConvention.Cdecl)]
        public extern static int pixEndianByteSwap(HandleRef pix);
    }

    /// <summary>
    /// Bindings to zbar, also Cdecl, grouped into image, image-scanner and symbol calls. Handles
    /// are passed as HandleRef so the owning wrapper cannot be collected during a call.
    /// </summary>
    internal static class ZBarApi
    {
        const string dllname = "zbar.dll";

        [DllImport(dllname, EntryPoint = "zbar_version", CallingConvention = CallingConvention.Cdecl)]
        public extern static zbar_error zbar_version(out uint major, out uint minor, IntPtr patch);

        /// <summary>
        /// Returns a pointer to a C string that ZBar.SymbolType copies; the managed side does not
        /// free it.
        /// </summary>
        [DllImport(dllname, EntryPoint = "zbar_get_symbol_name", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr zbar_get_symbol_name(zbar_symbol_type sym);

        /// <summary>
        /// The ZBarImage() constructor wraps the fresh pointer, and ZBarImage.Destroy later hands
        /// it to zbar_image_destroy.
        /// </summary>
        [DllImport(dllname, EntryPoint = "zbar_image_create", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr zbar_image_create();

        [DllImport(dllname, EntryPoint ="zbar_image_destroy", CallingConvention = CallingConvention.Cdecl)]
        public extern static void zbar_image_destroy(HandleRef image);

        [DllImport(dllname, EntryPoint = "zbar_image_get_data", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr zbar_image_get_data(HandleRef image);

        [DllImport(dllname, EntryPoint = "zbar_image_get_data_length", CallingConvention = CallingConvention.Cdecl)]
        public extern static UInt32 zbar_image_get_data_length(HandleRef image);

        [DllImport(dllname, EntryPoint = "zbar_image_get_width", CallingConvention = CallingConvention.Cdecl)]
        public extern static UInt32 zbar_image_get_width(HandleRef image);

        [DllImport(dllname, EntryPoint = "zbar_image_get_height", CallingConvention = CallingConvention.Cdecl)]
        public extern static UInt32 zbar_image_get_height(HandleRef image);

        [DllImport(dllname, EntryPoint = "zbar_image_get_format", CallingConvention = CallingConvention.Cdecl)]
        public extern static UInt32 zbar_image_get_format(HandleRef image);

        [DllImport(dllname, EntryPoint = "zbar_image_get_sequence", CallingConvention = CallingConvention.Cdecl)]
        public extern static UInt32 zbar_image_get_sequence(HandleRef image);

        /// <summary>
        /// The format is a four-character code packed by ZBar.Fourcc or ZBar.FourccParse.
        /// </summary>
        [DllImport(dllname, EntryPoint = "zbar_image_set_format", CallingConvention = CallingConvention.Cdecl)]
        public extern static void zbar_image_set_format(HandleRef image, uint format);

        [DllImport(dllname, EntryPoint = "zbar_image_set_size", CallingConvention = CallingConvention.Cdecl)]
        public extern static void zbar_image_set_size(HandleRef image, uint width, uint height);

        /// <summary>
        /// cleanup_hndlr is a native function pointer for releasing the data. ZBarScanner passes
        /// IntPtr.Zero, so the buffer stays owned by the Pix that supplied it.
        /// </summary>
        [DllImport(dllname, EntryPoint = "zbar_image_set_data", CallingConvention = CallingConvention.Cdecl)]
        public extern static void zbar_image_set_data(HandleRef image, IntPtr data, uint length, IntPtr cleanup_hndlr);

        [DllImport(dllname, EntryPoint = "zbar_image_set_sequence", CallingConvention = CallingConvention.Cdecl)]
        public extern static void zbar_image_set_sequence(HandleRef image, uint sequence_num);

        /// <summary>
        /// Symbols are walked from here with zbar_symbol_next; a zero pointer marks the end, and
        /// ZBarSymbol.Create turns it into null.
        /// </summary>
        [DllImport(dllname, EntryPoint = "zbar_image_first_symbol", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr zbar_image_first_symbol(HandleRef image);


        [DllImport(dllname, EntryPoint = "zbar_image_scanner_create", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr zbar_image_scanner_create();

        [DllImport(dllname, EntryPoint = "zbar_image_scanner_destroy", CallingConvention = CallingConvention.Cdecl)]
        public extern static void zbar_image_scanner_destroy(HandleRef scanner);

        /// <summary>
        /// Returns an int status from zbar, which ZBarScanner.SetConfig passes back unchanged.
        /// </summary>
        [DllImport(dllname, EntryPoint = "zbar_image_scanner_set_config", CallingConvention = CallingConvention.Cdecl)]
        public extern static int zbar_image_scanner_set_config(HandleRef scanner,
            zbar_symbol_type symbology,
            zbar_config config,
            int value);

        /// <summary>
        /// ZBarScanner.Scan(Pix) reads symbols only when this returns a value above zero.
        /// </summary>
        [DllImport(dllname, EntryPoint = "zbar_scan_image", CallingConvention = CallingConvention.Cdecl)]
        public extern static int zbar_scan_image(HandleRef scanner, HandleRef image);

        [DllImport(dllname, EntryPoint = "zbar_image_scanner_get_results", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr zbar_image_scanner_get_results(HandleRef scanner);


        [DllImport(dllname, EntryPoint = "zbar_symbol_first_component", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr zbar_symbol_first_component(HandleRef symbol);

        [DllImport(dllname, EntryPoint = "zbar_symbol_get_components", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr zbar_symbol_get_components(HandleRef symbol);

        [DllImport(dllname, EntryPoint = "zbar_symbol_get_configs", CallingConvention = CallingConvention.Cdecl)]
        public extern static UInt32 zbar_symbol_get_configs(HandleRef symbol);

        [DllImport(dllname, EntryPoint = "zbar_symbol_get_count", CallingConvention = CallingConvention.Cdecl)]
        public extern static int zbar_symbol_get_count(HandleRef symbol);

        [DllImport(dllname, EntryPoint = "zbar_symbol_get_data", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr zbar_symbol_get_data(HandleRef symbol);

        [DllImport(dllname, EntryPoint = "zbar_symbol_get_data_length", CallingConvention = CallingConvention.Cdecl)]
        public extern static UInt32 zbar_symbol_get_data_length(HandleRef symbol);

        /// <summary>
        /// Gives the number of location points; ZBarSymbol.Location queries only indices 0 to size
        /// - 1 with the two getters below.
        /// </summary>
        [DllImport(dllname, EntryPoint = "zbar_symbol_get_loc_size", CallingConvention = CallingConvention.Cdecl)]
        public extern static UInt32 zbar_symbol_get_loc_size(HandleRef symbol);

        [DllImport(dllname, EntryPoint = "zbar_symbol_get_loc_x", CallingConvention = CallingConvention.Cdecl)]
        public extern static int zbar_symbol_get_loc_x(HandleRef symbol, UInt32 index);

        [DllImport(dllname, EntryPoint = "zbar_symbol_get_loc_y", CallingConvention = CallingConvention.Cdecl)]
        public extern static int zbar_symbol_get_loc_y(HandleRef symbol, UInt32 index);

        [DllImport(dllname, EntryPoint = "zbar_symbol_get_modifiers", CallingConvention = CallingConvention.Cdecl)]
        public extern static UInt32 zbar_symbol_get_modifiers(HandleRef symbol);

        [DllImport(dllname, EntryPoint = "zbar_symbol_get_orientation", CallingConvention = CallingConvention.Cdecl)]
        public extern static zbar_orientation zbar_symbol_get_orientation(HandleRef symbol);

        [DllImport(dllname, EntryPoint = "zbar_symbol_get_quality", CallingConvention = CallingConvention.Cdecl)]
        public extern static int zbar_symbol_get_quality(HandleRef symbol);

        [DllImport(dllname, EntryPoint = "zbar_symbol_get_type", CallingConvention = CallingConvention.Cdecl)]
        public extern static zbar_symbol_type zbar_symbol_get_type(HandleRef symbol);

        [DllImport(dllname, EntryPoint = "zbar_symbol_next", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr zbar_symbol_next(HandleRef symbol);

        [DllImport(dllname, EntryPoint = "zbar_symbol_ref", CallingConvention = CallingConvention.Cdecl)]
        public extern static void zbar_symbol_ref(HandleRef symbol, int refs);
    }
}
