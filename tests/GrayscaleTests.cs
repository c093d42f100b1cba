/*
 * Checks that GrayscaleConverter returns an 8-bit indexed image with a linear gray palette, and
 * how each source format maps to gray. True colour uses a weighted sum, 8-bit indexed keeps each
 * index, other formats use the plain average of R, G and B, and null gives null.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using CyroMex;
using Xunit;

namespace Tests
{
	public class GrayscaleTests
	{
		// The output is 8-bit indexed with palette entry i = gray i; returns its values row by row.
		static int[][] Gray(Bitmap src)
		{
			Bitmap o = new GrayscaleConverter().fnChangeGrayImage(src);
			Assert.Equal(PixelFormat.Format8bppIndexed, o.PixelFormat);
			Assert.Equal(Enumerable.Range(0, 256).Select(i => Color.FromArgb(i, i, i).ToArgb()), o.Palette.Entries.Select(c => c.ToArgb()));
			// Because palette entry i is (i, i, i), the red channel of each pixel is its gray
			// level.
			return Enumerable.Range(0, o.Height).Select(y => Enumerable.Range(0, o.Width).Select(x => (int)o.GetPixel(x, y).R).ToArray()).ToArray();
		}

		[Theory, InlineData(PixelFormat.Format32bppArgb), InlineData(PixelFormat.Format24bppRgb)]
		public void TrueColourIsTheWeightedSum(PixelFormat format)
		{
			Bitmap src = new Bitmap(3, 2, format);
			Color[] colours = { Color.FromArgb(100, 150, 200), Color.White, Color.FromArgb(255, 0, 0),
			                    Color.Black, Color.FromArgb(10, 20, 30), Color.FromArgb(0, 0, 255) };
			for (int i = 0; i < 6; i++)
			{
				src.SetPixel(i % 3, i / 3, colours[i]);
			}
			// 0.298912 R + 0.586611 G + 0.114478 B, truncated; the weights sum to 1.000001.
			Assert.Equal(new[] { new[] { 140, 255, 76 }, new[] { 0, 18, 29 } }, Gray(src));
		}

		[Fact]
		public void IndexedKeepsEachIndexAsItsGray()
		{
			Bitmap src = new Bitmap(2, 2, PixelFormat.Format8bppIndexed);
			ColorPalette pal = src.Palette;
			// Entry 77 is made red, yet that pixel's gray is still 77, so the palette colour is
			// not used for 8-bit sources.
			pal.Entries[77] = Color.Red;
			src.Palette = pal;
			BitmapData data = src.LockBits(new Rectangle(0, 0, 2, 2), ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);
			Marshal.Copy(new byte[] { 77, 3 }, 0, data.Scan0, 2);
			// The second row starts one stride on, since rows may be padded past their width.
			Marshal.Copy(new byte[] { 250, 0 }, 0, data.Scan0 + data.Stride, 2);
			src.UnlockBits(data);
			Assert.Equal(new[] { new[] { 77, 3 }, new[] { 250, 0 } }, Gray(src));
		}

		[Fact]
		public void OtherFormatsTakeThePlainAverage()
		{
			Bitmap src = new Bitmap(2, 1, PixelFormat.Format4bppIndexed);
			ColorPalette pal = src.Palette;
			pal.Entries[1] = Color.FromArgb(255, 0, 0);
			pal.Entries[2] = Color.FromArgb(90, 120, 151);
			src.Palette = pal;
			BitmapData data = src.LockBits(new Rectangle(0, 0, 2, 1), ImageLockMode.WriteOnly, PixelFormat.Format4bppIndexed);
			// 0x12 packs two 4-bit pixels, the high nibble first: index 1 (red) gives (255 + 0 +
			// 0) / 3 = 85, and index 2 gives 361 / 3, truncated to 120.
			Marshal.WriteByte(data.Scan0, 0x12);
			src.UnlockBits(data);
			Assert.Equal(new[] { new[] { 85, 120 } }, Gray(src));
		}

		[Fact]
		public void NullGivesNull()
		{
			Assert.Null(new GrayscaleConverter().fnChangeGrayImage(null));
		}
	}
}
