// Example of the CyroMexFit and CyroMex libraries: fits a circle to the 2D points of a file
// ("x y" per line) both ways, and, given an image as well, writes its 8-bit gray copy beside it.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using CyroMex;
using CyroMex.Fit;

class Program
{
	static void Main(string[] args)
	{
		PelvoliaOcsDXY[] points = File.ReadAllLines(args[0])
			.Select(line => line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
			.Where(f => f.Length >= 2)
			.Select(f => new PelvoliaOcsDXY { dX = double.Parse(f[0], CultureInfo.InvariantCulture), dY = double.Parse(f[1], CultureInfo.InvariantCulture) })
			.ToArray();
		foreach (int mode in new[] { 0, 1 })
		{
			PelvoliaOcsDXYR circle = new PelvoliaOcsDXYR();
			int rc = pelvoliaFit.Circle(points.Length, points, mode, 2.7, ref circle);
			Console.WriteLine("{0}: {1} ({2}), centre ({3:0.###}, {4:0.###}), radius {5:0.###}",
				mode == 0 ? "least squares" : "robust", rc, (PelvoliaLibErrCode)rc, circle.dX, circle.dY, circle.dR);
		}
		if (args.Length > 1)
		{
			string grayFile = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(args[1])), Path.GetFileNameWithoutExtension(args[1]) + "_gray.png");
			using (Bitmap image = new Bitmap(args[1]))
			using (Bitmap gray = new GrayscaleConverter().fnChangeGrayImage(image))
			{
				gray.Save(grayFile, ImageFormat.Png);
			}
			Console.WriteLine("gray copy: " + grayFile);
		}
	}
}
