namespace Leptonica;

/// <summary>
/// Leptonica's native image. Only pointers to it cross into managed code; LeptImage reads the
/// fields it needs through the native accessors or at fixed offsets.
/// </summary>
public struct Pix
{
}

/// <summary>
/// Rotate90's mode: 0 rotates by 180, the others are pixRotate90's direction.
/// </summary>
public enum RotateMode
{
	Rotate180 = 0,
	Clockwise = 1,
	CounterClockwise = -1,
}

public enum RotateType
{
	L_ROTATE_AREA_MAP = 1,
	L_ROTATE_SHEAR = 2,
	L_ROTATE_SAMPLING = 3,
}

public enum BringInColor
{
	L_BRING_IN_WHITE = 1,
	L_BRING_IN_BLACK = 2,
}

public enum FileFormat
{
	IFF_UNKNOWN = 0,
	IFF_BMP,
	IFF_JFIF_JPEG,
	IFF_PNG,
	IFF_TIFF,
	IFF_TIFF_PACKBITS,
	IFF_TIFF_RLE,
	IFF_TIFF_G3,
	IFF_TIFF_G4,
	IFF_TIFF_LZW,
	IFF_TIFF_ZIP,
	IFF_PNM,
	IFF_PS,
	IFF_GIF,
	IFF_JP2,
	IFF_WEBP,
	IFF_LPDF,
	IFF_TIFF_JPEG,
	IFF_DEFAULT,
	IFF_SPIX,
}

/// <summary>
/// A snapshot of an image's header that stays valid after the image is disposed. An empty image
/// gives zeros and IFF_UNKNOWN.
/// </summary>
public class LeptInfo
{
	public unsafe LeptInfo(Pix* pix)
	{
		if (pix != null)
		{
			Width = LeptApi.pixGetWidth(pix);
			Height = LeptApi.pixGetHeight(pix);
			Depth = LeptApi.pixGetDepth(pix);
			SamplesPerPixel = LeptApi.pixGetSpp(pix);
			HorizontalResolution = LeptApi.pixGetXRes(pix);
			VerticalResolution = LeptApi.pixGetYRes(pix);
			FileFormat = (FileFormat)LeptApi.pixGetInputFormat(pix);
		}
	}

	public int Width { get; }
	public int Height { get; }
	public int Depth { get; }
	public int SamplesPerPixel { get; }
	public int HorizontalResolution { get; }
	public int VerticalResolution { get; }
	public FileFormat FileFormat { get; }
}
