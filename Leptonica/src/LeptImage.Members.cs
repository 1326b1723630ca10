using System;
using System.Drawing;

namespace Leptonica;

public partial class LeptImage
{
	/// <summary>
	/// Runs only for an object that was not disposed, since Dispose suppresses finalization.
	/// </summary>
	~LeptImage()
	{
		Dispose(false);
	}

	/// <summary>
	/// Destroys the native image and leaves pix null, so a second call does nothing.
	/// </summary>
	public unsafe void Close()
	{
		if (pix != null)
		{
			Pix* p = pix;
			LeptApi.pixDestroy(&p);
			pix = null;
		}
	}

	/// <summary>
	/// A Bitmap of the given size: smooth scaling when smooth is true, sampling otherwise. An
	/// empty image gives null.
	/// </summary>
	public unsafe Bitmap ToBitmap(int width, int height, bool smooth)
	{
		if (pix == null)
			return null;

		Pix* scaled = smooth
			? LeptApi.pixScaleSmoothToSize(pix, width, height)
			: LeptApi.pixScaleBySamplingToSize(pix, width, height);
		if (scaled == null)
			return null;
		try
		{
			return LeptApi.BitmapFromPix(scaled);
		}
		finally
		{
			LeptApi.pixDestroy(&scaled);
		}
	}

	/// <summary>
	/// The image fitted inside width x height, keeping its aspect ratio, scaled smoothly.
	/// </summary>
	public Bitmap Thumbnail(int width, int height)
	{
		int w = Width, h = Height;
		if (w == 0 || h == 0)
			return null;

		double scale = Math.Min((double)width / w, (double)height / h);
		return ToBitmap(Math.Max(1, (int)Math.Round(w * scale)), Math.Max(1, (int)Math.Round(h * scale)), true);
	}

	public unsafe LeptImage ClipRectangle(int x, int y, int width, int height)
	{
		IntPtr box = LeptApi.boxCreate(x, y, width, height);
		try
		{
			return new LeptImage(LeptApi.pixClipRectangle(pix, box, IntPtr.Zero));
		}
		finally
		{
			LeptApi.boxDestroy(ref box);
		}
	}
}
