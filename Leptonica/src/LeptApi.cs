/*
 * Moves images between GDI+ Bitmaps and Leptonica's native Pix, and declares the Leptonica entry
 * points that the wrapper calls. PixFromBitmap allocates a 32-bpp Pix and copies the header data
 * into it. It then copies the pixels row by row, rotating each word's bytes into Leptonica's
 * order. BitmapFromPix does the reverse through a temporary 32-bpp copy, which it destroys itself,
 * while the Pix it was given stays with the caller. A null result from either conversion means a
 * native create or conversion call returned null.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Leptonica;

/// <summary>
/// The native Leptonica calls that LeptImage makes, with their C signatures, and the conversions
/// between a Bitmap and a Pix.
/// </summary>
internal static unsafe class LeptApi
{
	/// <summary>
	/// Mapped to Debian's liblept.so.5 by Leptonica.dll.config beside the assembly.
	/// </summary>
	const string dllname = "liblept.dll";

	/// <summary>
	/// Degrees to the radians that pixRotate takes.
	/// </summary>
	public const float DegToRad = (float)(Math.PI / 180.0);

	/// <summary>
	/// A new 32-bpp Pix with the bitmap's pixels, resolution and, from RawFormat, input format.
	/// Leptonica keeps a pixel as one word, red in the high byte and alpha in the low one, where
	/// GDI+ keeps alpha high and blue low.
	/// </summary>
	public static Pix* PixFromBitmap(Bitmap bitmap)
	{
		int w = bitmap.Width, h = bitmap.Height;
		// The depth is 32 whatever the bitmap's own pixel format, because LockBits below hands
		// back every source format already converted to 32-bit ARGB.
		Pix* pix = pixCreate(w, h, 32);
		// Nothing has been allocated or locked yet, so a failed create can return with no cleanup.
		if (pix == null)
			return null;
		// Only alpha formats get four samples per pixel. BitmapFromPix reads this count on its
		// 32-bpp copy to decide whether to keep alpha or force opacity.
		if (Image.IsAlphaPixelFormat(bitmap.PixelFormat))
			pixSetSpp(pix, 4);
		// GDI+ gives DPI as a float, and rounding to the nearest value turns 299.7 into 300 where
		// a plain cast would give 299.
		pixSetResolution(pix, (int)Math.Round(bitmap.HorizontalResolution), (int)Math.Round(bitmap.VerticalResolution));
		// The int cast relies on FileFormat's values counting up from 0 in Leptonica's order, so
		// reordering that enum would change the code stored here.
		pixSetInputFormat(pix, (int)FormatOf(bitmap.RawFormat));

		// Requesting Format32bppArgb lets the loop treat every source row as 32-bit words,
		// whatever the bitmap's stored format.
		BitmapData bd = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
		// UnlockBits sits in finally so the bitmap is unlocked even if the copy loop throws.
		try
		{
			uint* data = pixGetData(pix);
			// Rows are stepped by wpl words on the Pix side and by Stride bytes on the bitmap
			// side, because each buffer sets its own row pitch.
			int wpl = pixGetWpl(pix);
			for (int y = 0; y < h; y++)
			{
				// Stride counts bytes, so the row offset is added to a byte pointer before the
				// cast to uint*.
				uint* src = (uint*)((byte*)bd.Scan0 + y * bd.Stride);
				uint* dst = data + y * wpl;
				// Rotates each word left by 8 bits, turning GDI+ 0xAARRGGBB into Leptonica
				// 0xRRGGBBAA. For example, 0x80FF2010 shifted left gives 0xFF201000, and the top
				// byte 0x80 moves to the bottom, giving 0xFF201080.
				for (int x = 0; x < w; x++)
					dst[x] = (src[x] << 8) | (src[x] >> 24);
			}
		}
		finally
		{
			bitmap.UnlockBits(bd);
		}
		// The caller owns the new Pix and releases it with pixDestroy.
		return pix;
	}

	/// <summary>
	/// A new Bitmap with the image, of any depth, taken through 32 bpp. Alpha is kept only when
	/// the Pix has four samples per pixel.
	/// </summary>
	public static Bitmap BitmapFromPix(Pix* pix)
	{
		// A new 32-bpp Pix is made so that the copy loop handles one layout only. The source pix
		// is neither changed nor freed here.
		Pix* pix32 = pixConvertTo32(pix);
		// If the conversion fails, nothing has been allocated that needs freeing.
		if (pix32 == null)
			return null;
		try
		{
			int w = pixGetWidth(pix32), h = pixGetHeight(pix32);
			// Without a fourth sample, the output's top byte would come from Leptonica's unused
			// low byte, so OR-ing 0xff000000 makes every pixel opaque. With four samples the mask
			// is 0 and the pixel's own alpha stands.
			uint alpha = pixGetSpp(pix32) == 4 ? 0u : 0xff000000;
			Bitmap bitmap = new Bitmap(w, h, PixelFormat.Format32bppArgb);
			// Resolution comes from the original pix and is applied only when both axes are
			// positive, so an unset 0 leaves the Bitmap's default DPI.
			if (pixGetXRes(pix) > 0 && pixGetYRes(pix) > 0)
				bitmap.SetResolution(pixGetXRes(pix), pixGetYRes(pix));

			// The lock is write-only and in the bitmap's own format, so the loop writes straight
			// into its buffer.
			BitmapData bd = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			uint* data = pixGetData(pix32);
			int wpl = pixGetWpl(pix32);
			for (int y = 0; y < h; y++)
			{
				uint* src = data + y * wpl;
				uint* dst = (uint*)((byte*)bd.Scan0 + y * bd.Stride);
				// Inverts PixFromBitmap's rotation. 0xFF201080 shifted right by 8 gives
				// 0x00FF2010, shifted left by 24 gives 0x80000000, and together they make
				// 0x80FF2010, or 0xFFFF2010 once the opaque mask is applied.
				for (int x = 0; x < w; x++)
					dst[x] = (src[x] >> 8) | (src[x] << 24) | alpha;
			}
			// The written pixels are committed to the Bitmap when it is unlocked, so this must
			// happen before the Bitmap is returned.
			bitmap.UnlockBits(bd);
			return bitmap;
		}
		finally
		{
			// The address is passed so that the native call can clear the pointer. Only the
			// temporary copy is freed, on both the normal and the exception path.
			pixDestroy(&pix32);
		}
	}

	/// <summary>
	/// Compares RawFormat by ImageFormat.Equals. TIFF maps to plain IFF_TIFF with no compression
	/// variant, and any format not listed, such as MemoryBmp for a bitmap built in memory, gives
	/// IFF_UNKNOWN.
	/// </summary>
	private static FileFormat FormatOf(ImageFormat format)
	{
		if (format.Equals(ImageFormat.Bmp))
			return FileFormat.IFF_BMP;
		if (format.Equals(ImageFormat.Jpeg))
			return FileFormat.IFF_JFIF_JPEG;
		if (format.Equals(ImageFormat.Png))
			return FileFormat.IFF_PNG;
		if (format.Equals(ImageFormat.Tiff))
			return FileFormat.IFF_TIFF;
		if (format.Equals(ImageFormat.Gif))
			return FileFormat.IFF_GIF;
		return FileFormat.IFF_UNKNOWN;
	}

	/// <summary>
	/// Every import uses Cdecl to match Leptonica's C exports. pixCreate returns a new Pix of the
	/// given size and depth, or null on failure.
	/// </summary>
	[DllImport(dllname, EntryPoint = "pixCreate", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixCreate(int width, int height, int depth);

	/// <summary>
	/// Takes Pix** so the native side can set the caller's pointer to null after releasing it,
	/// which is why callers pass the address of a local.
	/// </summary>
	[DllImport(dllname, EntryPoint = "pixDestroy", CallingConvention = CallingConvention.Cdecl)]
	public static extern void pixDestroy(Pix** ppix);

	/// <summary>
	/// Returns the same Pix with its reference count raised rather than a pixel copy, so each clone
	/// needs its own pixDestroy.
	/// </summary>
	[DllImport(dllname, EntryPoint = "pixClone", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixClone(Pix* pixs);

	/// <summary>
	/// With a null pixd a new Pix is made, while a non-null pixd is reused as the target.
	/// </summary>
	[DllImport(dllname, EntryPoint = "pixCopy", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixCopy(Pix* pixd, Pix* pixs);

	[DllImport(dllname, EntryPoint = "pixGetWidth", CallingConvention = CallingConvention.Cdecl)]
	public static extern int pixGetWidth(Pix* pix);

	[DllImport(dllname, EntryPoint = "pixGetHeight", CallingConvention = CallingConvention.Cdecl)]
	public static extern int pixGetHeight(Pix* pix);

	[DllImport(dllname, EntryPoint = "pixGetDepth", CallingConvention = CallingConvention.Cdecl)]
	public static extern int pixGetDepth(Pix* pix);

	/// <summary>
	/// The setters change header fields only, not the pixel buffer, and return Leptonica's int
	/// status, where 0 means success.
	/// </summary>
	[DllImport(dllname, EntryPoint = "pixSetWidth", CallingConvention = CallingConvention.Cdecl)]
	public static extern int pixSetWidth(Pix* pix, int width);

	[DllImport(dllname, EntryPoint = "pixSetHeight", CallingConvention = CallingConvention.Cdecl)]
	public static extern int pixSetHeight(Pix* pix, int height);

	[DllImport(dllname, EntryPoint = "pixSetDepth", CallingConvention = CallingConvention.Cdecl)]
	public static extern int pixSetDepth(Pix* pix, int depth);

	[DllImport(dllname, EntryPoint = "pixGetSpp", CallingConvention = CallingConvention.Cdecl)]
	public static extern int pixGetSpp(Pix* pix);

	[DllImport(dllname, EntryPoint = "pixSetSpp", CallingConvention = CallingConvention.Cdecl)]
	public static extern int pixSetSpp(Pix* pix, int spp);

	/// <summary>
	/// Words per line is the row pitch in 32-bit words that pixel loops step by; for a 32-bpp Pix
	/// it is at least the width.
	/// </summary>
	[DllImport(dllname, EntryPoint = "pixGetWpl", CallingConvention = CallingConvention.Cdecl)]
	public static extern int pixGetWpl(Pix* pix);

	/// <summary>
	/// Resolution is in pixels per inch, and 0 means unset, which BitmapFromPix skips.
	/// </summary>
	[DllImport(dllname, EntryPoint = "pixGetXRes", CallingConvention = CallingConvention.Cdecl)]
	public static extern int pixGetXRes(Pix* pix);

	[DllImport(dllname, EntryPoint = "pixGetYRes", CallingConvention = CallingConvention.Cdecl)]
	public static extern int pixGetYRes(Pix* pix);

	[DllImport(dllname, EntryPoint = "pixSetResolution", CallingConvention = CallingConvention.Cdecl)]
	public static extern int pixSetResolution(Pix* pix, int xres, int yres);

	[DllImport(dllname, EntryPoint = "pixGetInputFormat", CallingConvention = CallingConvention.Cdecl)]
	public static extern int pixGetInputFormat(Pix* pix);

	[DllImport(dllname, EntryPoint = "pixSetInputFormat", CallingConvention = CallingConvention.Cdecl)]
	public static extern int pixSetInputFormat(Pix* pix, int informat);

	/// <summary>
	/// Points at the first word of the top row. The buffer belongs to the Pix and is valid only
	/// while that Pix lives.
	/// </summary>
	[DllImport(dllname, EntryPoint = "pixGetData", CallingConvention = CallingConvention.Cdecl)]
	public static extern uint* pixGetData(Pix* pix);

	/// <summary>
	/// A Box is kept as an opaque IntPtr because none of its fields are read. Each boxCreate is
	/// paired with boxDestroy, which clears the IntPtr through ref.
	/// </summary>
	[DllImport(dllname, EntryPoint = "boxCreate", CallingConvention = CallingConvention.Cdecl)]
	public static extern IntPtr boxCreate(int x, int y, int w, int h);

	[DllImport(dllname, EntryPoint = "boxDestroy", CallingConvention = CallingConvention.Cdecl)]
	public static extern void boxDestroy(ref IntPtr pbox);

	/// <summary>
	/// Passing IntPtr.Zero for pboxc requests no clipped box back.
	/// </summary>
	[DllImport(dllname, EntryPoint = "pixClipRectangle", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixClipRectangle(Pix* pixs, IntPtr box, IntPtr pboxc);

	[DllImport(dllname, EntryPoint = "pixDeskew", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixDeskew(Pix* pixs, int redsearch);

	/// <summary>
	/// Imports with a leading pixd follow Leptonica's convention: null makes a new Pix, and passing
	/// pixs itself works in place.
	/// </summary>
	[DllImport(dllname, EntryPoint = "pixFlipLR", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixFlipLR(Pix* pixd, Pix* pixs);

	[DllImport(dllname, EntryPoint = "pixFlipTB", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixFlipTB(Pix* pixd, Pix* pixs);

	[DllImport(dllname, EntryPoint = "pixInvert", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixInvert(Pix* pixd, Pix* pixs);

	[DllImport(dllname, EntryPoint = "pixRemoveBorder", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixRemoveBorder(Pix* pixs, int npix);

	[DllImport(dllname, EntryPoint = "pixRemoveBorderToSize", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixRemoveBorderToSize(Pix* pixs, int wd, int hd);

	/// <summary>
	/// direction takes 1 for clockwise or -1 for counterclockwise, the values that RotateMode
	/// carries.
	/// </summary>
	[DllImport(dllname, EntryPoint = "pixRotate90", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixRotate90(Pix* pixs, int direction);

	[DllImport(dllname, EntryPoint = "pixRotate180", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixRotate180(Pix* pixd, Pix* pixs);

	/// <summary>
	/// angle is in radians, so callers convert degrees with DegToRad, where 90 degrees gives about
	/// 1.5708. type and incolor take RotateType and BringInColor values.
	/// </summary>
	[DllImport(dllname, EntryPoint = "pixRotate", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixRotate(Pix* pixs, float angle, int type, int incolor, int width, int height);

	[DllImport(dllname, EntryPoint = "pixScale", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixScale(Pix* pixs, float scalex, float scaley);

	[DllImport(dllname, EntryPoint = "pixScaleSmooth", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixScaleSmooth(Pix* pix, float scalex, float scaley);

	[DllImport(dllname, EntryPoint = "pixScaleToSize", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixScaleToSize(Pix* pixs, int wd, int hd);

	[DllImport(dllname, EntryPoint = "pixScaleSmoothToSize", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixScaleSmoothToSize(Pix* pixs, int wd, int hd);

	/// <summary>
	/// Picks source pixels without averaging; this is the path ToBitmap takes when smooth is false.
	/// </summary>
	[DllImport(dllname, EntryPoint = "pixScaleBySamplingToSize", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixScaleBySamplingToSize(Pix* pixs, int wd, int hd);

	[DllImport(dllname, EntryPoint = "pixThreshold8", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixThreshold8(Pix* pixs, int d, int nlevels, int cmapflag);

	[DllImport(dllname, EntryPoint = "pixRemoveColormapGeneral", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixRemoveColormapGeneral(Pix* pixs, int type, int ifnocmap);

	[DllImport(dllname, EntryPoint = "pixRemoveColormap", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixRemoveColormap(Pix* pixs, int type);

	[DllImport(dllname, EntryPoint = "pixAddGrayColormap8", CallingConvention = CallingConvention.Cdecl)]
	public static extern int pixAddGrayColormap8(Pix* pixs);

	[DllImport(dllname, EntryPoint = "pixAddMinimalGrayColormap8", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixAddMinimalGrayColormap8(Pix* pixs);

	[DllImport(dllname, EntryPoint = "pixConvertRGBToLuminance", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvertRGBToLuminance(Pix* pixs);

	[DllImport(dllname, EntryPoint = "pixConvertRGBToGray", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvertRGBToGray(Pix* pixs, float rwt, float gwt, float bwt);

	[DllImport(dllname, EntryPoint = "pixConvertRGBToGrayFast", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvertRGBToGrayFast(Pix* pixs);

	[DllImport(dllname, EntryPoint = "pixConvertRGBToGrayMinMax", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvertRGBToGrayMinMax(Pix* pixs, int type);

	[DllImport(dllname, EntryPoint = "pixConvertRGBToGraySatBoost", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvertRGBToGraySatBoost(Pix* pixs, int refval);

	[DllImport(dllname, EntryPoint = "pixConvertGrayToColormap", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvertGrayToColormap(Pix* pixs);

	[DllImport(dllname, EntryPoint = "pixConvertGrayToColormap8", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvertGrayToColormap8(Pix* pixs, int mindepth);

	/// <summary>
	/// color is a packed Leptonica word with red in the high byte, not a GDI+ ARGB value.
	/// </summary>
	[DllImport(dllname, EntryPoint = "pixColorizeGray", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixColorizeGray(Pix* pixs, uint color, int cmapflag);

	[DllImport(dllname, EntryPoint = "pixConvertRGBToColormap", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvertRGBToColormap(Pix* pixs, int ditherflag);

	[DllImport(dllname, EntryPoint = "pixConvert16To8", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvert16To8(Pix* pixs, int type);

	[DllImport(dllname, EntryPoint = "pixConvertGrayToFalseColor", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvertGrayToFalseColor(Pix* pixs, float gamma);

	[DllImport(dllname, EntryPoint = "pixUnpackBinary", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixUnpackBinary(Pix* pixs, int depth, int invert);

	/// <summary>
	/// val0 and val1 are ushort to match the C function's 16-bit parameters, just as the 1To8 and
	/// 1To32 variants use byte and uint. A wider type would misalign the Cdecl arguments.
	/// </summary>
	[DllImport(dllname, EntryPoint = "pixConvert1To16", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvert1To16(Pix* pixd, Pix* pixs, ushort val0, ushort val1);

	[DllImport(dllname, EntryPoint = "pixConvert1To32", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvert1To32(Pix* pixd, Pix* pixs, uint val0, uint val1);

	[DllImport(dllname, EntryPoint = "pixConvert1To2Cmap", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvert1To2Cmap(Pix* pixs);

	[DllImport(dllname, EntryPoint = "pixConvert1To2", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvert1To2(Pix* pixd, Pix* pixs, int val0, int val1);

	[DllImport(dllname, EntryPoint = "pixConvert1To4Cmap", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvert1To4Cmap(Pix* pixs);

	[DllImport(dllname, EntryPoint = "pixConvert1To4", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvert1To4(Pix* pixd, Pix* pixs, int val0, int val1);

	[DllImport(dllname, EntryPoint = "pixConvert1To8", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvert1To8(Pix* pixd, Pix* pixs, byte val0, byte val1);

	[DllImport(dllname, EntryPoint = "pixConvert2To8", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvert2To8(Pix* pixs, byte val0, byte val1, byte val2, byte val3, int cmapflag);

	[DllImport(dllname, EntryPoint = "pixConvert4To8", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvert4To8(Pix* pixs, int cmapflag);

	[DllImport(dllname, EntryPoint = "pixConvert8To16", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvert8To16(Pix* pixs, int leftshift);

	[DllImport(dllname, EntryPoint = "pixConvertTo1", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvertTo1(Pix* pixs, int threshold);

	[DllImport(dllname, EntryPoint = "pixConvertTo1BySampling", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvertTo1BySampling(Pix* pixs, int factor, int threshold);

	[DllImport(dllname, EntryPoint = "pixConvertTo8", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvertTo8(Pix* pixs, int cmapflag);

	[DllImport(dllname, EntryPoint = "pixConvertTo8BySampling", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvertTo8BySampling(Pix* pixs, int factor, int cmapflag);

	/// <summary>
	/// Leptonica 1.82 exports this call as pixConvertTo8Colormap.
	/// </summary>
	[DllImport(dllname, EntryPoint = "pixConvertTo8Colormap", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvertTo8Color(Pix* pixs, int dither);

	[DllImport(dllname, EntryPoint = "pixConvertTo16", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvertTo16(Pix* pixs);

	/// <summary>
	/// BitmapFromPix relies on this call to turn other depths into 32 bpp before copying, and the
	/// result is a new Pix.
	/// </summary>
	[DllImport(dllname, EntryPoint = "pixConvertTo32", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvertTo32(Pix* pixs);

	[DllImport(dllname, EntryPoint = "pixConvertTo32BySampling", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvertTo32BySampling(Pix* pixs, int factor);

	[DllImport(dllname, EntryPoint = "pixConvert8To32", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvert8To32(Pix* pixs);

	[DllImport(dllname, EntryPoint = "pixConvertTo8Or32", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvertTo8Or32(Pix* pixs, int copyflag, int warnflag);

	[DllImport(dllname, EntryPoint = "pixConvert24To32", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvert24To32(Pix* pixs);

	[DllImport(dllname, EntryPoint = "pixConvert32To24", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvert32To24(Pix* pixs);

	[DllImport(dllname, EntryPoint = "pixConvert32To16", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvert32To16(Pix* pixs, int type);

	[DllImport(dllname, EntryPoint = "pixConvert32To8", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvert32To8(Pix* pixs, int type16, int type8);

	[DllImport(dllname, EntryPoint = "pixRemoveAlpha", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixRemoveAlpha(Pix* pixs);

	[DllImport(dllname, EntryPoint = "pixAddAlphaTo1bpp", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixAddAlphaTo1bpp(Pix* pixd, Pix* pixs);

	[DllImport(dllname, EntryPoint = "pixConvertLossless", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvertLossless(Pix* pixs, int d);

	[DllImport(dllname, EntryPoint = "pixConvertForPSWrap", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvertForPSWrap(Pix* pixs);

	[DllImport(dllname, EntryPoint = "pixConvertToSubpixelRGB", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvertToSubpixelRGB(Pix* pixs, float scalex, float scaley, int order);

	[DllImport(dllname, EntryPoint = "pixConvertGrayToSubpixelRGB", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvertGrayToSubpixelRGB(Pix* pixs, float scalex, float scaley, int order);

	[DllImport(dllname, EntryPoint = "pixConvertColorToSubpixelRGB", CallingConvention = CallingConvention.Cdecl)]
	public static extern Pix* pixConvertColorToSubpixelRGB(Pix* pixs, float scalex, float scaley, int order);
}
