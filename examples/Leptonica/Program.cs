using System;
using System.Drawing;
using Leptonica;

namespace LeptonicaExample;

/// <summary>
/// Loads the image file named by the first argument, prints its info, and writes a grayscale copy
/// rotated by 90 degrees clockwise to the file named by the second.
/// </summary>
static class Program
{
	static void Main(string[] args)
	{
		using (Bitmap bitmap = new Bitmap(args[0]))
		using (LeptImage image = new LeptImage(bitmap))
		{
			LeptInfo info = image.GetInfo();
			Console.WriteLine("{0}x{1}, {2} bpp, {3} spp, {4}x{5} ppi, {6}", info.Width, info.Height, info.Depth,
				info.SamplesPerPixel, info.HorizontalResolution, info.VerticalResolution, info.FileFormat);

			using (LeptImage gray = image.ConvertTo8(0))
			using (LeptImage rotated = gray.Rotate90(RotateMode.Clockwise))
			using (Bitmap result = rotated.ToBitmap())
			{
				result.Save(args[1]);
				Console.WriteLine("{0}: {1}x{2}", args[1], result.Width, result.Height);
			}
		}
	}
}
