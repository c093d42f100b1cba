/*
 * Defines plain value structs and enums laid out for exchange with native code, plus a converter
 * that turns a Bitmap into an 8-bit indexed grayscale image. The two calibration structs hold
 * fixed-length double arrays marked for by-value marshaling, and their constructors allocate those
 * arrays at exactly the declared sizes. The converter picks a path by the input's pixel format and
 * writes one byte per pixel into a new 8bpp image. It then installs a 256-step gray palette, so
 * each byte value reads as that gray level.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;

namespace CyroMex
{
   public struct PelvoliaCalibInt
   {
      /// <summary>
      /// ByValArray with SizeConst marshals the array inline as a fixed block of nine doubles, so
      /// its position and size in the native layout do not depend on the managed array reference.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
      public double[] Matrix;
      public double FocalX;
      public double FocalY;
      public double FocalSkew;
      public double PrincipalX;
      public double PrincipalY;
      public double dTheta;
      public double RadialK1;
      public double RadialK2;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
      public double[] Reserved;
      /// <summary>
      /// Only this constructor allocates the arrays; default(PelvoliaCalibInt) or a parameterless
      /// new leaves Matrix and Reserved null, and the bInit value is never read.
      /// </summary>
      public PelvoliaCalibInt(Boolean bInit = true)
      {
         Matrix = new double[9];
         FocalX = 0.0;
         FocalY = 0.0;
         FocalSkew = 0.0;
         PrincipalX = 0.0;
         PrincipalY = 0.0;
         dTheta = 0.0;
         RadialK1 = 0.0;
         RadialK2 = 0.0;
         Reserved = new double[5];
      }
   }


   public struct PelvoliaCalibExt
   {
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
      public double[] Rotation;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
      public double[] Translation;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
      public double[] RodriguesVector;

      /// <summary>
      /// As with the intrinsic struct, a default instance has null arrays; this constructor sizes
      /// them 9, 3 and 3 to match the SizeConst values.
      /// </summary>
      public PelvoliaCalibExt(Boolean bInit = true )
      {
         Rotation = new double[9];
         Translation = new double[3];
         RodriguesVector = new double[3];
      }
   }

   public class GrayscaleConverter
   {
      /// <summary>
      /// Returns null for a null input; otherwise always returns a new Format8bppIndexed bitmap of
      /// the same size, leaving the input unchanged.
      /// </summary>
      public Bitmap fnChangeGrayImage(Bitmap InputImage)
      {
         Bitmap OutImage = null;
         BitmapData BmpData = null, OutBmpData = null;
         if (InputImage == null)
         {
            return OutImage;
         }
         unsafe
         {
            byte* pPixel = null, pPixel1 = null;
            double dTmpR = 0, dTmpG = 0, dTmpB = 0;
            int width = InputImage.Width;
            int height = InputImage.Height;

            OutImage = new Bitmap(width, height, PixelFormat.Format8bppIndexed);

            if (InputImage.PixelFormat == PixelFormat.Format32bppRgb ||
                InputImage.PixelFormat == PixelFormat.Format32bppArgb ||
                InputImage.PixelFormat == PixelFormat.Format32bppPArgb)
            {
               // All three 32-bit formats are locked as Format32bppRgb, so each pixel is read as
               // four bytes in B, G, R, X order and any alpha is ignored.
               BmpData = InputImage.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppRgb);
               OutBmpData = OutImage.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format8bppIndexed);

               pPixel = (byte*)BmpData.Scan0;
               pPixel1 = (byte*)OutBmpData.Scan0;

               int nOffset = 4;

               for (int y = 0; y < height; ++y)
               {
                  for (int x = 0; x < width; ++x)
                  {
                     // Rows are addressed through Stride rather than width times bytes per pixel
                     // because bitmap rows may carry padding, and the output uses its own Stride
                     // for the same reason.
                     int nPos = y * BmpData.Stride + (x * nOffset);
                     dTmpR = pPixel[nPos + 2] * 0.298912;
                     dTmpG = pPixel[nPos + 1] * 0.586611;
                     dTmpB = pPixel[nPos] * 0.114478;
                     // The weights sum to 1.000001, so white 255,255,255 gives 255.0003 and
                     // truncates to 255; the sum stays below 256, so the cast cannot wrap.
                     pPixel1[y * OutBmpData.Stride + x] = (byte)(dTmpR + dTmpG + dTmpB);
                  }
               }
            }
            else if (InputImage.PixelFormat == PixelFormat.Format24bppRgb)
            {
               BmpData = InputImage.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
               OutBmpData = OutImage.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format8bppIndexed);

               pPixel = (byte*)BmpData.Scan0;
               pPixel1 = (byte*)OutBmpData.Scan0;

               // Each 24-bit pixel takes three bytes, so width 5 gives 15 data bytes per row, and
               // Stride supplies any padding after them.
               int nOffset = 3;

               for (int y = 0; y < height; ++y)
               {
                  for (int x = 0; x < width; ++x)
                  {
                     int nPos = y * BmpData.Stride + (x * nOffset);
                     dTmpR = pPixel[nPos + 2] * 0.298912;
                     dTmpG = pPixel[nPos + 1] * 0.586611;
                     dTmpB = pPixel[nPos] * 0.114478;
                     // For R=200, G=100, B=50 the sum is 59.7824 + 58.6611 + 5.7239 = 124.1674,
                     // which the cast truncates to 124.
                     pPixel1[y * OutBmpData.Stride + x] = (byte)(dTmpR + dTmpG + dTmpB);
                  }
               }
            }
            else if (InputImage.PixelFormat == PixelFormat.Format8bppIndexed)
            {
               // Indexed input bytes are copied unchanged. The input palette is never consulted,
               // so after the gray ramp below each index value shows as that gray level.
               BmpData = InputImage.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format8bppIndexed);
               OutBmpData = OutImage.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format8bppIndexed);
               pPixel = (byte*)BmpData.Scan0;
               pPixel1 = (byte*)OutBmpData.Scan0;
               for (int y = 0; y < height; ++y)
               {
                  for (int x = 0; x < width; ++x)
                  {
                     pPixel1[y * OutBmpData.Stride + x] = pPixel[y * BmpData.Stride + x];
                  }
               }
            }
            else
            {
               // Only the output is locked here and BmpData stays null. GetPixel therefore reads
               // from an unlocked input, and the input unlock below is skipped.
               OutBmpData = OutImage.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format8bppIndexed);
               pPixel1 = (byte*)OutBmpData.Scan0;
               for (int y = 0; y < height; ++y)
               {
                  for (int x = 0; x < width; ++x)
                  {
                     // The integer average truncates: R=10, G=20, B=31 gives 61 / 3 = 20.
                     pPixel1[y * OutBmpData.Stride + x] = (byte)((InputImage.GetPixel(x, y).R + InputImage.GetPixel(x, y).G + InputImage.GetPixel(x, y).B) / 3);
                  }
               }
            }
            // The Palette getter returns a copy, so the edited palette only takes effect through
            // the assignment back to OutImage.Palette after the loop.
            ColorPalette palette = OutImage.Palette;
            for (int i = 0; i < palette.Entries.Length; i++)
            {
               // Each entry i maps to gray level i, so an 8bpp image's 256 entries run from black
               // at 0 to white at 255.
               palette.Entries[i] = Color.FromArgb(i, i, i);
            }
            OutImage.Palette = palette;

            // Unlocking happens only after all pixel writes. Each LockBits above is matched here,
            // and the null checks cover the branch that locks only the output.
            if (BmpData != null)
            {
               InputImage.UnlockBits(BmpData);
            }
            if (OutBmpData != null)
            {
               OutImage.UnlockBits(OutBmpData);
            }
         }
         return OutImage;
      }
   }


   /// <summary>
   /// Black is 0 and white is 1.
   /// </summary>
   public enum PelvoliaBinColor
   {
      PELVOLIA_BIN_BLACK = 0,
      PELVOLIA_BIN_WHITE
   };


   /// <summary>
   /// Zero means success and every failure code is negative, with related failures grouped in
   /// ranges such as -110 to -113 and -150 to -153.
   /// </summary>
   public enum PelvoliaLibErrCode : int
   {
      FUNC_OK = 0,                 /* 정상 반환 */
      FUNC_NOT_ENOUGH_MEM = -1,    /* 메모리 부족 */
      FUNC_ILLEGAL_ARGUMENT = -2,  /* 잘못된 인자 */
      FUNC_CANNOT_CALC = -100,     /* 계산을 할 수 없음 */
      FUNC_CANNOT_USE = -999,      /* 사용할 수 없음 */


      FUNC_DET_EQ_ZERO = -110,      /* d.et(A) = 0*/
      FUNC_FAILED_EIGEN = -111,     /* 고유 값 분해 실패*/
      FUNC_FAILED_SVD = -112,       /* Singular Value Decomposition 실패*/
      FUNC_FAILED_CHOLESKY = -113,  /* Cholesky Decomposition 실패*/

      FUNC_FAILED_ROBUST = -130,     /* 성공 횟수가 0임*/
      FUNC_FAILED_ELLIPSE = -131,    /* 타원식을 구할 수 없음*/
      FUNC_FAILED_ELLIPSOID = -132,  /* 구면식을 구할 수 없음*/
      FUNC_FAILED_CONE = -133,       /* 원뿔식을 구할 수 없음*/

      FUNC_FAILED_HOMOGRAPHY = -150,     /* homography를 구할 수 없음*/
      FUNC_FAILED_CAM_PRM = -151,     /* Intrinsic camera parameter를 구할 수 없음*/
      FUNC_FAILED_BUNDLE_ADJ = -152,     /* Exterior camera parameter를 구할 수 없음*/
      FUNC_FAILED_UNDISTORT = -153,     /* Distortion을 제거할 수 없음*/
   };


   public struct PelvoliaOcsDABC
   {
      public double dA;
      public double dB;
      public double dC;
   };


   public struct PelvoliaOcsDABCD
   {
      public double CoefficientA;
      public double CoefficientB;
      public double CoefficientC;
      public double CoefficientD;
   };


   /// <summary>
   /// Center and Orientation are nested three-double points, followed by three separate scalar
   /// values.
   /// </summary>
   public struct PelvoliaOcsDCRUVW
   {
      public PelvoliaOcsDXYZ Center;      /* Center */
      public PelvoliaOcsDXYZ Orientation;
      public double U;
      public double V;
      public double W;
   };


   /// <summary>
   /// Holds two nested three-double points, one labelled position and one labelled velocity.
   /// </summary>
   public struct PelvoliaOcsDPV
   {
      public PelvoliaOcsDXYZ Position;           /* Position */
      public PelvoliaOcsDXYZ Velocity;           /* Velocity */
   };


   public struct PelvoliaOcsDXY
   {
      public double dX;
      public double dY;
   };


   public struct PelvoliaOcsDXYLSQ
   {
      public double dXo;           /* Major 축 중심 */
      public double dYo;           /* Minor 축 중심 */
      public double dL;            /* Major 축의 길이 */
      public double dS;            /* Minor 축의 길이 */
      public double dQ;            /* 회전 각도 */
   };


   public struct PointXyQ
   {
      public double X;
      public double Y;
      public double Q;
   };


   public struct PelvoliaOcsDXYR
   {
      public double dX;
      public double dY;
      public double dR;
   };


   public struct PelvoliaOcsDXYZ
   {
      public double X;
      public double Y;
      public double Z;
   };


   /// <summary>
   /// Integer rectangle given by an origin X, Y and a size iWidth, iHeight.
   /// </summary>
   public struct PelvoliaRect
   {
      public int X;
      public int Y;
      public int iWidth;
      public int iHeight;
   };

}
