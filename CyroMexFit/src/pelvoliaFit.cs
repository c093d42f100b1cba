using System.Runtime.InteropServices;
using System;

namespace CyroMex.Fit
{
	/**
	* @ingroup CyroMex_api
	* @defgroup CyroMex_api_fit pelvoliaFit - fitting library for least square
	*/
	/**
	* @ingroup CyroMex_api_fit
	* @class pelvoliaFit
	* @brief Object Coordinate System Engine fitting library for least square.
	*/
	public class pelvoliaFit
	{
		/// <summary>
		/// Every entry point passes the first array element by ref, so the native side gets a
		/// pointer to contiguous elements and reads n of them from there. With ExactSpelling false
		/// and CharSet.Auto, the runtime may also try a suffixed export name when the plain name is
		/// absent. No parameter here is a string, so the CharSet only affects that name lookup.
		/// </summary>
		[DllImport("pelvoliaLibImport.dll",ExactSpelling=false, CharSet=CharSet.Auto)]
		static extern int fnPelvoliaFitMean1dim (int n, ref double daPoint, int iCalcMode, double dRobustCoef, ref double dpMean);
		/// <summary>
		/// The PelvoliaOcs structs cross the boundary by address. Their managed field layout must
		/// therefore match the native structs exactly, or fields are read from the wrong offsets.
		/// </summary>
		[DllImport("pelvoliaLibImport.dll",ExactSpelling=false, CharSet=CharSet.Auto)]
		static extern int fnPelvoliaFitMean2dim (int n, ref PelvoliaOcsDXY taPoint, int iCalcMode, double dRobustCoef, ref PelvoliaOcsDXY tpMean);
		[DllImport("pelvoliaLibImport.dll",ExactSpelling=false, CharSet=CharSet.Auto)]
		static extern int fnPelvoliaFitLine (int n, ref PelvoliaOcsDXY taPoint, int iCalcMode, double dRobustCoef, ref PelvoliaOcsDABC tpLine);
		[DllImport("pelvoliaLibImport.dll",ExactSpelling=false, CharSet=CharSet.Auto)]
		static extern int fnPelvoliaFitCircle (int n, ref PelvoliaOcsDXY taPoint, int iCalcMode, double dRobustCoef, ref PelvoliaOcsDXYR tpCircle);
		[DllImport("pelvoliaLibImport.dll",ExactSpelling=false, CharSet=CharSet.Auto)]
		static extern int fnPelvoliaFitEllipse (int n, ref PelvoliaOcsDXY taPoint, int iCalcMode, double dRobustCoef, ref PelvoliaOcsDXYLSQ tpEllipse);
		/// <summary>
		/// daCoef is a single double passed by reference. Only the address of that one variable
		/// goes across, and the native routine decides how many doubles it writes from there.
		/// </summary>
		[DllImport("pelvoliaLibImport.dll",ExactSpelling=false, CharSet=CharSet.Auto)]
		static extern int fnPelvoliaFitEllipseC (int n, ref PelvoliaOcsDXY taPoint, int iCalcMode, double dRobustCoef, ref double daCoef);
		/// <summary>
		/// Same coefficient-by-address convention as fnPelvoliaFitEllipseC.
		/// </summary>
		[DllImport("pelvoliaLibImport.dll",ExactSpelling=false, CharSet=CharSet.Auto)]
		static extern int fnPelvoliaFitConics (int n, ref PelvoliaOcsDXY taPoint, int iCalcMode, double dRobustCoef, ref double daCoef);
		[DllImport("pelvoliaLibImport.dll",ExactSpelling=false, CharSet=CharSet.Auto)]
		static extern int fnPelvoliaFitMean3dim (int n, ref PelvoliaOcsDXYZ taPoint, int iCalcMode, double dRobustCoef, ref PelvoliaOcsDXYZ tpMean);
		[DllImport("pelvoliaLibImport.dll",ExactSpelling=false, CharSet=CharSet.Auto)]
		static extern int fnPelvoliaFitLineIn3d (int n, ref PelvoliaOcsDXYZ taPoint, int iCalcMode, double dRobustCoef, ref PelvoliaOcsDPV tpLine);
		[DllImport("pelvoliaLibImport.dll",ExactSpelling=false, CharSet=CharSet.Auto)]
		static extern int fnPelvoliaFitPlane (int n, ref PelvoliaOcsDXYZ taPoint, int iCalcMode, double dRobustCoef, ref PelvoliaOcsDABCD tpPlane);
		[DllImport("pelvoliaLibImport.dll",ExactSpelling=false, CharSet=CharSet.Auto)]
		static extern int fnPelvoliaFitEllipsoid (int n, ref PelvoliaOcsDXYZ taPoint, int iCalcMode, double dRobustCoef, ref PelvoliaOcsDCRUVW tpEllipsoid);

		/// <summary>
		/// PelvoliaFitMean1dim() On 1-dimensional array we calculate average of least square fitting object.
		/// @ingroup CyroMex_api_fit
		/// @param[in] n element number.
		/// @param[in] daPoint array of element.
		/// @param[in] iCalcMode Calculation mode.
		/// @param[in] dRobustCoef innner factor.
		/// @param[out] dpMean average of elements.
		/// @retval The number of calculated elements.
		/// </summary>
		public static int Mean1dim( int n, double[] daPoint, int iCalcMode, double dRobustCoef, ref double dpMean )
		{
			// Indexing element 0 makes an empty array throw IndexOutOfRangeException and a null
			// array throw NullReferenceException before any native call. n is never compared with
			// daPoint.Length. The native routine trusts n, so it must not exceed the array length.
			return fnPelvoliaFitMean1dim( n, ref daPoint[0], iCalcMode, dRobustCoef, ref dpMean );
		}

		/// <summary>
		/// PelvoliaFitMean2dim() On 2-dimensional array we calculate average of least square fitting object.
		/// @ingroup pelvoliaFit
		/// @param[in] n element number.
		/// @param[in] taPoint array of element.
		/// @param[in] iCalcMode Calculation mode.
		/// @param[in] dRobustCoef innner factor.
		/// @param[out] tpMean average of elements.
		/// @retval The number of calculated elements.
		/// </summary>
		public static int Mean2dim( int n, PelvoliaOcsDXY[] taPoint, int iCalcMode, double dRobustCoef, ref PelvoliaOcsDXY tpMean )
		{
			// Same contract as Mean1dim: the array must hold at least one element and at least n
			// elements. The result is written into tpMean through its reference.
			return fnPelvoliaFitMean2dim( n, ref taPoint[0], iCalcMode, dRobustCoef, ref tpMean );

		}

		/// <summary>
		/// PelvoliaFitLine() On 2-dimensional array, calculation of a line coefficient that have minimal error from point array.
		/// @ingroup pelvoliaFit
		/// @param[in] n element number.
		/// @param[in] taPoint array of element.
		/// @param[in] iCalcMode Calculation mode.
		/// @param[in] dRobustCoef innner factor.
		/// @param[out] tpLine has been fitted line.
		/// @retval The number of calculated elements.
		/// </summary>
		public static int Line( int n, PelvoliaOcsDXY[] taPoint, int iCalcMode, double dRobustCoef, ref PelvoliaOcsDABC tpLine )
		{
			// The return value is passed through unchanged. Any error signalling comes only from
			// the native routine's return code, and this wrapper throws no exception of its own
			// beyond the element-0 index.
			return fnPelvoliaFitLine( n, ref taPoint[0], iCalcMode, dRobustCoef, ref tpLine );

		}

		/// <summary>
		/// PelvoliaFitCircle() On 2-dimensional array, calculation of a circle coefficient that have minimal error from point array.
		/// @ingroup pelvoliaFit
		/// @param[in] n element number.
		/// @param[in] taPoint array of element.
		/// @param[in] iCalcMode Calculation mode.
		/// @param[in] dRobustCoef innner factor.
		/// @param[out] tpCircle has been fitted circle.
		/// @retval The number of calculated elements.
		/// </summary>
		public static int Circle( int n, PelvoliaOcsDXY[] taPoint, int iCalcMode, double dRobustCoef, ref PelvoliaOcsDXYR tpCircle )
		{
			// n must not exceed taPoint.Length, and the array must be non-empty for the element-0
			// reference to exist.
			return fnPelvoliaFitCircle( n, ref taPoint[0], iCalcMode, dRobustCoef, ref tpCircle );

		}

		/// <summary>
		/// PelvoliaFitEllipse() On 2-dimensional array, calculation of an ellipse coefficient that have minimal error from point array.
		/// @ingroup pelvoliaFit
		/// @param[in] n element number.
		/// @param[in] taPoint array of element.
		/// @param[in] iCalcMode Calculation mode.
		/// @param[in] dRobustCoef innner factor.
		/// @param[out] tpEllipse has been fitted ellipse.
		/// @retval The number of calculated elements.
		/// </summary>
		public static int Ellipse( int n, PelvoliaOcsDXY[] taPoint, int iCalcMode, double dRobustCoef, ref PelvoliaOcsDXYLSQ tpEllipse )
		{
			// tpEllipse is filled in place by the native routine. Its value before the call is
			// passed in as well, because a ref parameter marshals in both directions.
			return fnPelvoliaFitEllipse( n, ref taPoint[0], iCalcMode, dRobustCoef, ref tpEllipse );

		}

		/// <summary>
		/// PelvoliaFitEllipseC() On 2-dimensional array, calculation of an ellipse coefficient that have minimal error from point array.
		/// @ingroup pelvoliaFit
		/// @param[in] n element number.
		/// @param[in] taPoint array of element.
		/// @param[in] iCalcMode Calculation mode.
		/// @param[in] dRobustCoef innner factor.
		/// @param[out] daCoef coefficient of ellipse.
		/// @retval The number of calculated elements.
		/// </summary>
		public static int EllipseC( int n, PelvoliaOcsDXY[] taPoint, int iCalcMode, double dRobustCoef, ref double daCoef )
		{
			// Pass a reference to the first element of a buffer sized for the coefficients the
			// native routine writes. A lone double variable receives only the first coefficient's
			// slot.
			return fnPelvoliaFitEllipseC( n, ref taPoint[0], iCalcMode, dRobustCoef, ref daCoef );

		}

		/// <summary>
		/// PelvoliaFitConics() On 2-dimensional conics array, calculation of a conics coefficient that have minimal error from point array.
		/// @ingroup pelvoliaFit
		/// @param[in] n element number.
		/// @param[in] taPoint array of element.
		/// @param[in] iCalcMode Calculation mode.
		/// @param[in] dRobustCoef innner factor.
		/// @param[out] daCoef coefficient of conics.
		/// @retval The number of calculated elements.
		/// </summary>
		public static int Conics( int n, PelvoliaOcsDXY[] taPoint, int iCalcMode, double dRobustCoef, ref double daCoef )
		{
			// Same buffer rule as EllipseC: the caller owns the coefficient storage and must size
			// it before the call.
			return fnPelvoliaFitConics( n, ref taPoint[0], iCalcMode, dRobustCoef, ref daCoef );

		}

		/// <summary>
		/// PelvoliaFitMean3dim() On 3-dimensional array we calculate average of least square fitting object.
		/// @ingroup pelvoliaFit
		/// @param[in] n element number.
		/// @param[in] taPoint array of element.
		/// @param[in] iCalcMode Calculation mode.
		/// @param[in] dRobustCoef innner factor.
		/// @param[out] tpMean average of elements.
		/// @retval The number of calculated elements.
		/// </summary>
		public static int Mean3dim( int n, PelvoliaOcsDXYZ[] taPoint, int iCalcMode, double dRobustCoef, ref PelvoliaOcsDXYZ tpMean )
		{
			// The 3D routines take PelvoliaOcsDXYZ points under the same rules: non-empty array, n no
			// larger than its length.
			return fnPelvoliaFitMean3dim( n, ref taPoint[0], iCalcMode, dRobustCoef, ref tpMean );

		}

		/// <summary>
		/// PelvoliaFitLineIn3d() On 3-dimensional array, calculation of a space line coefficient that have minimal error from point array.
		/// @ingroup pelvoliaFit
		/// @param[in] n element number.
		/// @param[in] taPoint array of element.
		/// @param[in] iCalcMode Calculation mode.
		/// @param[in] dRobustCoef innner factor.
		/// @param[out] tpLine has been fitted line.
		/// @retval The number of calculated elements.
		/// </summary>
		public static int LineIn3d( int n, PelvoliaOcsDXYZ[] taPoint, int iCalcMode, double dRobustCoef, ref PelvoliaOcsDPV tpLine )
		{
			// tpLine is an PelvoliaOcsDPV, written by the native routine through the reference.
			return fnPelvoliaFitLineIn3d( n, ref taPoint[0], iCalcMode, dRobustCoef, ref tpLine );

		}

		/// <summary>
		/// PelvoliaFitPlane() On 3-dimensional array, calculation of a plane coefficient that have minimal error from point array.
		/// @ingroup pelvoliaFit
		/// @param[in] n element number.
		/// @param[in] taPoint array of element.
		/// @param[in] iCalcMode Calculation mode.
		/// @param[in] dRobustCoef innner factor.
		/// @param[out] tpPlane has been fitted plane.
		/// @retval The number of calculated elements.
		/// </summary>
		public static int Plane( int n, PelvoliaOcsDXYZ[] taPoint, int iCalcMode, double dRobustCoef, ref PelvoliaOcsDABCD tpPlane )
		{
			// The plane result goes into tpPlane. The array and n rules match the other 3D fits.
			return fnPelvoliaFitPlane( n, ref taPoint[0], iCalcMode, dRobustCoef, ref tpPlane );

		}

		/// <summary>
		/// PelvoliaFitEllipsoid() On 3-dimensional array, calculation of an elipsoid coefficient that have minimal error from point array.
		/// @ingroup pelvoliaFit
		/// @param[in] n element number.
		/// @param[in] taPoint array of element.
		/// @param[in] iCalcMode Calculation mode.
		/// @param[in] dRobustCoef innner factor.
		/// @param[out] tpEllipsoid has been fitted elipsoid.
		/// @retval The number of calculated elements.
		/// </summary>
		public static int Ellipsoid( int n, PelvoliaOcsDXYZ[] taPoint, int iCalcMode, double dRobustCoef, ref PelvoliaOcsDCRUVW tpEllipsoid )
		{
			// tpEllipsoid is an PelvoliaOcsDCRUVW, filled in place. The array must be non-empty and
			// hold at least n points.
			return fnPelvoliaFitEllipsoid( n, ref taPoint[0], iCalcMode, dRobustCoef, ref tpEllipsoid );

		}


	}
}
