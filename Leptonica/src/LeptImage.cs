/*
 * Wraps a native Leptonica Pix pointer and exposes its properties and image operations as .NET
 * members. Each transform passes pix to a LeptApi function and wraps the returned pointer in a new
 * LeptImage through the protected pointer constructor. The result of a failed call is wrapped
 * without a check. Property getters return 0, null or IntPtr.Zero while pix is null. Dispose(true)
 * releases the native image through Close at most once, guarded by _disposed. Dispose(false) calls
 * Close without that guard.
 */
using System;
using System.Drawing;

namespace Leptonica;

public partial class LeptImage : IDisposable
{
	/// <summary>
	/// Native image owned by this wrapper; null stands for an empty image, which the getters check
	/// for but most transform calls pass on unchecked.
	/// </summary>
	protected unsafe Pix* pix;

	/// <summary>
	/// Set by ReleaseOnDispose after Close, or by derived classes through _IsDisposed; nothing
	/// resets it here.
	/// </summary>
	private bool _disposed;

	/// <summary>
	/// Stores the pointer as given, null included; every transform below builds its result through
	/// this constructor.
	/// </summary>
	protected unsafe LeptImage(Pix* ptr)
	{
		pix = ptr;
	}

	public unsafe LeptImage(Bitmap bitmap)
	{
		// A null bitmap leaves pix null instead of being passed to LeptApi.PixFromBitmap.
		pix = bitmap != null ? LeptApi.PixFromBitmap(bitmap) : null;
	}

	/// <summary>
	/// Width, height and depth go to pixCreate unchecked, so any validation is left to the native
	/// call.
	/// </summary>
	public unsafe LeptImage(int width, int height, int depth)
	{
		pix = LeptApi.pixCreate(width, height, depth);
	}

	/// <summary>
	/// Gives an empty image: size 0x0, ToBitmap returns null and GetFileFormat returns IFF_UNKNOWN.
	/// </summary>
	public unsafe LeptImage()
	{
		pix = null;
	}

	/// <summary>
	/// The _disposed check makes repeated Dispose calls run Close only once.
	/// </summary>
	private void ReleaseOnDispose()
	{
		if (!_disposed)
		{
			Close();
			_disposed = true;
		}
	}

	/// <summary>
	/// Neither checks nor sets _disposed; Dispose() calls GC.SuppressFinalize, so the runtime does
	/// not finalize an object that was disposed explicitly.
	/// </summary>
	private void ReleaseOnFinalize()
	{
		Close();
	}

	/// <summary>
	/// Setting this back to false lets the next Dispose call Close again.
	/// </summary>
	protected bool _IsDisposed
	{
		get { return _disposed; }
		set { _disposed = value; }
	}

	/// <summary>
	/// Delegates to the width/height overload with the two parts of size.
	/// </summary>
	public Bitmap ToBitmap(Size size, bool smooth)
	{
		return ToBitmap(size.Width, size.Height, smooth);
	}

	public unsafe Bitmap ToBitmap()
	{
		return pix != null ? LeptApi.BitmapFromPix(pix) : null;
	}

	/// <summary>
	/// Delegates to the width/height overload with the two parts of size.
	/// </summary>
	public Bitmap Thumbnail(Size size)
	{
		return Thumbnail(size.Width, size.Height);
	}

	/// <summary>
	/// Built from Width and Height, so it is 0x0 while pix is null.
	/// </summary>
	public Size Size => new Size(Width, Height);

	/// <summary>
	/// The setter passes pix on without the null check the getter makes; Height and Depth follow
	/// the same pattern.
	/// </summary>
	public unsafe int Width
	{
		get { return pix != null ? LeptApi.pixGetWidth(pix) : 0; }
		set { LeptApi.pixSetWidth(pix, value); }
	}

	public unsafe int Height
	{
		get { return pix != null ? LeptApi.pixGetHeight(pix) : 0; }
		set { LeptApi.pixSetHeight(pix, value); }
	}

	public unsafe int Depth
	{
		get { return pix != null ? LeptApi.pixGetDepth(pix) : 0; }
		set { LeptApi.pixSetDepth(pix, value); }
	}

	/// <summary>
	/// Reads a 32-bit int straight from byte offset 24 of the native structure instead of calling
	/// LeptApi, so it depends on that layout.
	/// </summary>
	public unsafe int HorizontalResolution
	{
		get
		{
			return pix != null ? *(int*)((byte*)pix + 24) : 0;
		}
	}

	/// <summary>
	/// Same direct read as HorizontalResolution, four bytes further on at offset 28.
	/// </summary>
	public unsafe int VerticalResolution
	{
		get
		{
			return pix != null ? *(int*)((byte*)pix + 28) : 0;
		}
	}

	public unsafe int SamplesPerPixel
	{
		get { return pix != null ? LeptApi.pixGetSpp(pix) : 0; }
	}

	public unsafe int WordsPerLine
	{
		get { return pix != null ? LeptApi.pixGetWpl(pix) : 0; }
	}

	/// <summary>
	/// IntPtr.Zero while pix is null, otherwise the native pixel buffer pointer wrapped in an
	/// IntPtr.
	/// </summary>
	public unsafe IntPtr Data
	{
		get { return pix != null ? new IntPtr(LeptApi.pixGetData(pix)) : IntPtr.Zero; }
	}

	/// <summary>
	/// Delegates to the four-int overload with the rectangle's left, top, width and height.
	/// </summary>
	public LeptImage ClipRectangle(Rectangle rect)
	{
		return ClipRectangle(rect.Left, rect.Top, rect.Width, rect.Height);
	}

	/// <summary>
	/// pixClone hands back a reference to the same native image, while Copy passes a null
	/// destination so pixCopy allocates a separate one.
	/// </summary>
	public unsafe LeptImage Clone()
	{
		return new LeptImage(LeptApi.pixClone(pix));
	}

	public unsafe LeptImage Copy()
	{
		return new LeptImage(LeptApi.pixCopy(null, pix));
	}

	public unsafe LeptImage Deskew(int redsearch)
	{
		return new LeptImage(LeptApi.pixDeskew(pix, redsearch));
	}

	/// <summary>
	/// A null destination asks Leptonica for a new image rather than writing into an existing one;
	/// FlipTB, Invert, Rotate180 and the Convert1ToN calls use the same convention.
	/// </summary>
	public unsafe LeptImage FlipLR()
	{
		return new LeptImage(LeptApi.pixFlipLR(null, pix));
	}

	public unsafe LeptImage FlipTB()
	{
		return new LeptImage(LeptApi.pixFlipTB(null, pix));
	}

	public unsafe LeptImage Invert()
	{
		return new LeptImage(LeptApi.pixInvert(null, pix));
	}

	public unsafe LeptImage RemoveBorder(int npix)
	{
		return new LeptImage(LeptApi.pixRemoveBorder(pix, npix));
	}

	public unsafe LeptImage RemoveBorderToSize(int width, int height)
	{
		return new LeptImage(LeptApi.pixRemoveBorderToSize(pix, width, height));
	}

	public unsafe LeptImage Rotate90(RotateMode mode)
	{
		Pix* rotated;
		// Rotate180 goes to pixRotate180. Any other mode is passed straight to pixRotate90 as its
		// direction.
		if (mode != RotateMode.Rotate180)
		{
			rotated = LeptApi.pixRotate90(pix, (int)mode);
		}
		else
		{
			rotated = LeptApi.pixRotate180(null, pix);
		}

		return new LeptImage(rotated);
	}

	public unsafe LeptImage Rotate(float angle, RotateType type, BringInColor incolor, int width, int height)
	{
		// The angle in degrees is multiplied by LeptApi.DegToRad before reaching pixRotate. Width
		// and height pass through unchanged.
		return new LeptImage(LeptApi.pixRotate(pix, LeptApi.DegToRad * angle, (int)type, (int)incolor, width, height));
	}

	public unsafe LeptImage Scale(float scalex, float scaley)
	{
		return new LeptImage(LeptApi.pixScale(pix, scalex, scaley));
	}

	public unsafe LeptImage ScaleSmooth(float scalex, float scaley)
	{
		return new LeptImage(LeptApi.pixScaleSmooth(pix, scalex, scaley));
	}

	public unsafe LeptImage ScaleToSize(int width, int height)
	{
		return new LeptImage(LeptApi.pixScaleToSize(pix, width, height));
	}

	public unsafe LeptImage Threshold8(int d, int nlevels, int cmapflag)
	{
		return new LeptImage(LeptApi.pixThreshold8(pix, d, nlevels, cmapflag));
	}

	public unsafe LeptImage RemoveColormapGeneral(int type, int ifnocmap)
	{
		return new LeptImage(LeptApi.pixRemoveColormapGeneral(pix, type, ifnocmap));
	}

	public unsafe LeptImage RemoveColormap(int type)
	{
		return new LeptImage(LeptApi.pixRemoveColormap(pix, type));
	}

	/// <summary>
	/// Unlike the methods around it, this returns the native call's int result instead of a new
	/// image, and the call works on this image itself.
	/// </summary>
	public unsafe int AddGrayColormap8()
	{
		return LeptApi.pixAddGrayColormap8(pix);
	}

	public unsafe LeptImage AddMinimalGrayColormap8()
	{
		return new LeptImage(LeptApi.pixAddMinimalGrayColormap8(pix));
	}

	public unsafe LeptImage ConvertRGBToLuminance()
	{
		return new LeptImage(LeptApi.pixConvertRGBToLuminance(pix));
	}

	public unsafe LeptImage ConvertRGBToGray(float rwt, float gwt, float bwt)
	{
		return new LeptImage(LeptApi.pixConvertRGBToGray(pix, rwt, gwt, bwt));
	}

	public unsafe LeptImage ConvertRGBToGrayFast()
	{
		return new LeptImage(LeptApi.pixConvertRGBToGrayFast(pix));
	}

	public unsafe LeptImage ConvertRGBToGrayMinMax(int type)
	{
		return new LeptImage(LeptApi.pixConvertRGBToGrayMinMax(pix, type));
	}

	public unsafe LeptImage ConvertRGBToGraySatBoost(int refval)
	{
		return new LeptImage(LeptApi.pixConvertRGBToGraySatBoost(pix, refval));
	}

	public unsafe LeptImage ConvertGrayToColormap()
	{
		return new LeptImage(LeptApi.pixConvertGrayToColormap(pix));
	}

	public unsafe LeptImage ConvertGrayToColormap8(int mindepth)
	{
		return new LeptImage(LeptApi.pixConvertGrayToColormap8(pix, mindepth));
	}

	public unsafe LeptImage ColorizeGray(uint color, int cmapflag)
	{
		return new LeptImage(LeptApi.pixColorizeGray(pix, color, cmapflag));
	}

	public unsafe LeptImage ConvertRGBToColormap(int ditherflag)
	{
		return new LeptImage(LeptApi.pixConvertRGBToColormap(pix, ditherflag));
	}

	public unsafe LeptImage Convert16To8(int type)
	{
		return new LeptImage(LeptApi.pixConvert16To8(pix, type));
	}

	public unsafe LeptImage ConvertGrayToFalseColor(float gamma)
	{
		return new LeptImage(LeptApi.pixConvertGrayToFalseColor(pix, gamma));
	}

	public unsafe LeptImage UnpackBinary(int depth, int invert)
	{
		return new LeptImage(LeptApi.pixUnpackBinary(pix, depth, invert));
	}

	public unsafe LeptImage Convert1To16(ushort val0, ushort val1)
	{
		return new LeptImage(LeptApi.pixConvert1To16(null, pix, val0, val1));
	}

	public unsafe LeptImage Convert1To32(uint val0, uint val1)
	{
		return new LeptImage(LeptApi.pixConvert1To32(null, pix, val0, val1));
	}

	public unsafe LeptImage Convert1To2Cmap()
	{
		return new LeptImage(LeptApi.pixConvert1To2Cmap(pix));
	}

	public unsafe LeptImage Convert1To2(int val0, int val1)
	{
		return new LeptImage(LeptApi.pixConvert1To2(null, pix, val0, val1));
	}

	public unsafe LeptImage Convert1To4Cmap()
	{
		return new LeptImage(LeptApi.pixConvert1To4Cmap(pix));
	}

	public unsafe LeptImage Convert1To4(int val0, int val1)
	{
		return new LeptImage(LeptApi.pixConvert1To4(null, pix, val0, val1));
	}

	public unsafe LeptImage Convert1To8(byte val0, byte val1)
	{
		return new LeptImage(LeptApi.pixConvert1To8(null, pix, val0, val1));
	}

	public unsafe LeptImage Convert2To8(byte val0, byte val1, byte val2, byte val3, int cmapflag)
	{
		return new LeptImage(LeptApi.pixConvert2To8(pix, val0, val1, val2, val3, cmapflag));
	}

	public unsafe LeptImage Convert4To8(int cmapflag)
	{
		return new LeptImage(LeptApi.pixConvert4To8(pix, cmapflag));
	}

	public unsafe LeptImage Convert8To16(int leftshift)
	{
		return new LeptImage(LeptApi.pixConvert8To16(pix, leftshift));
	}

	/// <summary>
	/// A threshold of 0 is replaced by 130, so ConvertTo1(0) passes 130 while ConvertTo1(100)
	/// passes 100; negative values pass through unchanged.
	/// </summary>
	public unsafe LeptImage ConvertTo1(int threshold)
	{
		return new LeptImage(LeptApi.pixConvertTo1(pix, threshold != 0 ? threshold : 130));
	}

	public unsafe LeptImage ConvertTo1BySampling(int factor, int threshold)
	{
		return new LeptImage(LeptApi.pixConvertTo1BySampling(pix, factor, threshold));
	}

	public unsafe LeptImage ConvertTo8(int cmapflag)
	{
		return new LeptImage(LeptApi.pixConvertTo8(pix, cmapflag));
	}

	public unsafe LeptImage ConvertTo8BySampling(int factor, int cmapflag)
	{
		return new LeptImage(LeptApi.pixConvertTo8BySampling(pix, factor, cmapflag));
	}

	public unsafe LeptImage ConvertTo8Color(int dither)
	{
		return new LeptImage(LeptApi.pixConvertTo8Color(pix, dither));
	}

	public unsafe LeptImage ConvertTo16()
	{
		return new LeptImage(LeptApi.pixConvertTo16(pix));
	}

	public unsafe LeptImage ConvertTo32()
	{
		return new LeptImage(LeptApi.pixConvertTo32(pix));
	}

	public unsafe LeptImage ConvertTo32BySampling(int factor)
	{
		return new LeptImage(LeptApi.pixConvertTo32BySampling(pix, factor));
	}

	public unsafe LeptImage Convert8To32()
	{
		return new LeptImage(LeptApi.pixConvert8To32(pix));
	}

	public unsafe LeptImage ConvertTo8Or32(int copyflag, int warnflag)
	{
		return new LeptImage(LeptApi.pixConvertTo8Or32(pix, copyflag, warnflag));
	}

	public unsafe LeptImage Convert24To32()
	{
		return new LeptImage(LeptApi.pixConvert24To32(pix));
	}

	public unsafe LeptImage Convert32To24()
	{
		return new LeptImage(LeptApi.pixConvert32To24(pix));
	}

	public unsafe LeptImage Convert32To16(int type)
	{
		return new LeptImage(LeptApi.pixConvert32To16(pix, type));
	}

	/// <summary>
	/// Traced: type 1 passes (5, 1), type 2 passes (6, 2) and type 4 passes (7, 4) as the two-byte
	/// and byte choices.
	/// </summary>
	public unsafe LeptImage Convert32To8(int type)
	{
		// type is the byte choice of Convert16To8: L_LS_BYTE (1), L_MS_BYTE (2) or L_CLIP_TO_FF (4).
		// The two-byte choice of the same kind is L_LS_TWO_BYTES (5), L_MS_TWO_BYTES (6) or
		// L_CLIP_TO_FFFF (7).
		return new LeptImage(LeptApi.pixConvert32To8(pix, type == 4 ? 7 : type + 4, type));
	}

	public unsafe LeptImage RemoveAlpha()
	{
		return new LeptImage(LeptApi.pixRemoveAlpha(pix));
	}

	public unsafe LeptImage AddAlphaTo1bpp()
	{
		return new LeptImage(LeptApi.pixAddAlphaTo1bpp(null, pix));
	}

	public unsafe LeptImage ConvertLossless(int d)
	{
		return new LeptImage(LeptApi.pixConvertLossless(pix, d));
	}

	public unsafe LeptImage ConvertForPSWrap()
	{
		return new LeptImage(LeptApi.pixConvertForPSWrap(pix));
	}

	public unsafe LeptImage ConvertToSubpixelRGB(float scalex, float scaley, int order)
	{
		return new LeptImage(LeptApi.pixConvertToSubpixelRGB(pix, scalex, scaley, order));
	}

	public unsafe LeptImage ConvertGrayToSubpixelRGB(float scalex, float scaley, int order)
	{
		return new LeptImage(LeptApi.pixConvertGrayToSubpixelRGB(pix, scalex, scaley, order));
	}

	public unsafe LeptImage ConvertColorToSubpixelRGB(float scalex, float scaley, int order)
	{
		return new LeptImage(LeptApi.pixConvertColorToSubpixelRGB(pix, scalex, scaley, order));
	}

	/// <summary>
	/// Reads a 32-bit int at byte offset 32 of the native structure and casts it to FileFormat; an
	/// empty image gives IFF_UNKNOWN.
	/// </summary>
	public unsafe FileFormat GetFileFormat()
	{
		if (pix != null)
		{
			return (FileFormat)(*(int*)((byte*)pix + 32));
		}

		return FileFormat.IFF_UNKNOWN;
	}

	/// <summary>
	/// pix is passed even when null, so LeptInfo receives the empty case as well.
	/// </summary>
	public unsafe LeptInfo GetInfo()
	{
		return new LeptInfo(pix);
	}

	/// <summary>
	/// Gives IntPtr.Zero for an empty image; the pointer still belongs to this object and is
	/// released when it is disposed.
	/// </summary>
	public unsafe IntPtr GetPIXHandle()
	{
		return new IntPtr(pix);
	}

	/// <summary>
	/// true comes from Dispose() and goes through the guarded release; false goes to the unguarded
	/// one.
	/// </summary>
	protected virtual void Dispose(bool disposing)
	{
		if (disposing)
		{
			ReleaseOnDispose();
			return;
		}

		ReleaseOnFinalize();
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		// Called after the release, so finalization is suppressed only once Close has already run
		// through the guarded path.
		GC.SuppressFinalize(this);
	}
}
