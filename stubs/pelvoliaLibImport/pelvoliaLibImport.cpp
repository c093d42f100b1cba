// Stand-in for the native fitting library pelvoliaLibImport.dll, which is not available here.
// It implements the 11 entry points that CyroMexFit/src/pelvoliaFit.cs declares, built into
// libpelvoliaLibImport.so (Mono maps the DllImport name to it). Every result is computed from the
// given points with Eigen. The structs of CyroMex.cs are plain sequential doubles, so points and
// results are read and written here as double arrays in field order.
//
// Return codes are PelvoliaLibErrCode values. iCalcMode 0 is least squares; 1 is robust estimation:
// iteratively reweighted least squares with Tukey's biweight, cut off at dRobustCoef * sigma,
// sigma = 1.4826 * median absolute residual, re-estimated every round. It starts from the fit with
// the least median residual among the least-squares fit and fits of random minimal subsets, so
// that an outlier which drags least squares far does not hold the start.
//
// Ellipse: centre, semi-axes L >= S, Q the major axis angle from +X in radians (-pi/2, pi/2].
// Ellipsoid: Center, Orientation = long, middle and short radii, then in radians U = angle between
// +X and the long axis projected on the XY plane (-pi/2, pi/2], V = angle between the long axis
// and the XY plane, W = rotation of the middle axis about the long axis, 0 when the middle axis
// lies in the XY plane (along Z x long axis), right-handed about the long axis, (-pi/2, pi/2].
#include <Eigen/Dense>
#include <algorithm>
#include <cmath>
#include <random>
#include <vector>

using Eigen::MatrixXd;
using Eigen::VectorXd;

enum
{
	FUNC_OK = 0,
	FUNC_ILLEGAL_ARGUMENT = -2,
	FUNC_CANNOT_CALC = -100,
	FUNC_FAILED_ROBUST = -130,
	FUNC_FAILED_ELLIPSE = -131,
	FUNC_FAILED_ELLIPSOID = -132,
};

typedef Eigen::Matrix<double, Eigen::Dynamic, Eigen::Dynamic, Eigen::RowMajor> Points;
// A fit computes its parameters from the points with one weight per point; a residual function
// gives each point's signed distance to a fit.
typedef int (*FitFn)(const MatrixXd& P, const VectorXd& w, VectorXd& par);
typedef VectorXd (*ResidualFn)(const MatrixXd& P, const VectorXd& par);

static const double PI = 3.14159265358979323846;

static VectorXd fnWeightedMean(const MatrixXd& P, const VectorXd& w)
{
	return (P.transpose() * w) / w.sum();
}

// The weighted mean c and the axes (columns, by ascending spread) of the weighted scatter about
// it; false when the k-th largest spread is none.
static bool fnPrincipal(const MatrixXd& P, const VectorXd& w, int k, VectorXd& c, MatrixXd& axes)
{
	c = fnWeightedMean(P, w);
	MatrixXd D = P.rowwise() - c.transpose();
	Eigen::SelfAdjointEigenSolver<MatrixXd> es(D.transpose() * w.asDiagonal() * D);
	axes = es.eigenvectors();
	return es.eigenvalues()(P.cols() - k) > 1e-20 * (1.0 + c.squaredNorm()) * w.sum();
}

static double fnMedian(const VectorXd& r)
{
	std::vector<double> v(r.size());
	for (int i = 0; i < r.size(); ++i)
	{
		v[i] = std::abs(r(i));
	}
	std::nth_element(v.begin(), v.begin() + v.size() / 2, v.end());
	return v[v.size() / 2];
}

static void fnRobustStart(const MatrixXd& P, int nMin, FitFn fit, ResidualFn residual, VectorXd& par)
{
	int n = (int)P.rows();
	std::mt19937 rng(1);
	double best = fnMedian(residual(P, par));
	for (int t = 0; t < 500 && n > nMin; ++t)
	{
		VectorXd w = VectorXd::Zero(n), cand;
		for (int c = 0; c < nMin; )
		{
			int i = (int)(rng() % n);
			c += w(i) == 0 ? 1 : 0;
			w(i) = 1;
		}
		if (fit(P, w, cand) == FUNC_OK && fnMedian(residual(P, cand)) < best)
		{
			best = fnMedian(residual(P, cand));
			par = cand;
		}
	}
}

static int fnRun(int n, const double* pts, int d, int nMin, int iCalcMode, double dRobustCoef,
                 FitFn fit, ResidualFn residual, VectorXd& par)
{
	if (n < nMin || (iCalcMode != 0 && iCalcMode != 1) || (iCalcMode == 1 && !(dRobustCoef > 0)))
	{
		return FUNC_ILLEGAL_ARGUMENT;
	}
	MatrixXd P = Eigen::Map<const Points>(pts, n, d);
	VectorXd w = VectorXd::Ones(n);
	int rc = fit(P, w, par);
	if (rc != FUNC_OK || iCalcMode == 0)
	{
		return rc;
	}
	fnRobustStart(P, nMin, fit, residual, par);
	// Below this the residuals are exact zeros, and a point that fits counts as an inlier.
	double eps = 1e-9 * (1.0 + P.cwiseAbs().maxCoeff());
	for (int it = 0; it < 100; ++it)
	{
		VectorXd r = residual(P, par).cwiseAbs();
		double cut = std::max(dRobustCoef * 1.4826 * fnMedian(r), eps);
		VectorXd wn(n);
		for (int i = 0; i < n; ++i)
		{
			double u = r(i) / cut;
			wn(i) = u < 1.0 ? (1.0 - u * u) * (1.0 - u * u) : 0.0;
		}
		if ((wn.array() > 0).count() < nMin || fit(P, wn, par) != FUNC_OK)
		{
			return FUNC_FAILED_ROBUST;
		}
		bool settled = (wn - w).cwiseAbs().maxCoeff() < 1e-9;
		w = wn;
		if (settled)
		{
			break;
		}
	}
	return FUNC_OK;
}

static int fnFitMean(const MatrixXd& P, const VectorXd& w, VectorXd& par)
{
	par = fnWeightedMean(P, w);
	return FUNC_OK;
}

static VectorXd fnResMean(const MatrixXd& P, const VectorXd& par)
{
	return (P.rowwise() - par.transpose()).rowwise().norm();
}

// 2D line A x + B y + C = 0, (A, B) the unit normal: the scatter's least direction.
static int fnFitLine(const MatrixXd& P, const VectorXd& w, VectorXd& par)
{
	VectorXd c;
	MatrixXd axes;
	if (!fnPrincipal(P, w, 1, c, axes))
	{
		return FUNC_CANNOT_CALC;
	}
	VectorXd nrm = axes.col(0);
	if (nrm(1) < 0 || (nrm(1) == 0 && nrm(0) < 0))
	{
		nrm = -nrm;
	}
	par.resize(3);
	par << nrm(0), nrm(1), -nrm.dot(c);
	return FUNC_OK;
}

static VectorXd fnResLine(const MatrixXd& P, const VectorXd& par)
{
	return (P * par.head(2)).array() + par(2);
}

// Points moved to their weighted mean m and scaled by s, so that conic and quadric fits stay
// well conditioned; T maps homogeneous original coordinates to these.
static MatrixXd fnNormalize(const MatrixXd& P, const VectorXd& w, MatrixXd& T)
{
	int d = (int)P.cols();
	VectorXd m = fnWeightedMean(P, w);
	MatrixXd U = P.rowwise() - m.transpose();
	double s = std::sqrt(U.rowwise().squaredNorm().dot(w) / w.sum());
	if (!(s > 0))
	{
		s = 1.0;
	}
	T = MatrixXd::Identity(d + 1, d + 1) / s;
	T.topRightCorner(d, 1) = -m / s;
	T(d, d) = 1.0;
	return U / s;
}

// Circle: x^2 + y^2 + D x + E y + F = 0 by weighted linear least squares.
static int fnFitCircle(const MatrixXd& P, const VectorXd& w, VectorXd& par)
{
	MatrixXd T;
	MatrixXd U = fnNormalize(P, w, T);
	int n = (int)U.rows();
	MatrixXd A(n, 3);
	A << U, VectorXd::Ones(n);
	VectorXd sw = w.cwiseSqrt();
	VectorXd b = -U.rowwise().squaredNorm();
	Eigen::ColPivHouseholderQR<MatrixXd> qr(sw.asDiagonal() * A);
	qr.setThreshold(1e-10);
	if (qr.rank() < 3)
	{
		return FUNC_CANNOT_CALC;
	}
	VectorXd def = qr.solve(VectorXd(sw.asDiagonal() * b));
	double cx = -def(0) / 2, cy = -def(1) / 2, r2 = cx * cx + cy * cy - def(2);
	if (!(r2 > 0))
	{
		return FUNC_CANNOT_CALC;
	}
	double s = 1.0 / T(0, 0);
	par.resize(3);
	par << cx * s - T(0, 2) * s, cy * s - T(1, 2) * s, std::sqrt(r2) * s;
	return FUNC_OK;
}

static VectorXd fnResCircle(const MatrixXd& P, const VectorXd& par)
{
	return fnResMean(P, par.head(2)).array() - par(2);
}

// A conic (d = 2) or quadric (d = 3) is held as the symmetric (d+1)x(d+1) matrix Q with
// f(x) = [x 1] Q [x 1]^T, flattened into par. Coefficients a..f of a x^2 + b xy + c y^2 + d x +
// e y + f map to Q as below.
static MatrixXd fnConicMatrix(const VectorXd& k)
{
	MatrixXd Q(3, 3);
	Q << k(0), k(1) / 2, k(3) / 2,
	     k(1) / 2, k(2), k(4) / 2,
	     k(3) / 2, k(4) / 2, k(5);
	return Q;
}

static VectorXd fnConicCoef(const MatrixXd& Q)
{
	VectorXd k(6);
	k << Q(0, 0), 2 * Q(0, 1), Q(1, 1), 2 * Q(0, 2), 2 * Q(1, 2), Q(2, 2);
	return k;
}

// Q in normalized coordinates back to original ones, flattened into par.
static void fnDenormalize(const MatrixXd& Qn, const MatrixXd& T, VectorXd& par)
{
	MatrixXd Q = T.transpose() * Qn * T;
	Q /= Q.norm();
	par = Eigen::Map<VectorXd>(Q.data(), Q.size());
}

static MatrixXd fnQuadric(const VectorXd& par)
{
	int m = (int)std::lround(std::sqrt((double)par.size()));
	return Eigen::Map<const MatrixXd>(par.data(), m, m);
}

// Sampson distance f(x) / |grad f(x)|.
static VectorXd fnResQuadric(const MatrixXd& P, const VectorXd& par)
{
	MatrixXd Q = fnQuadric(par);
	int d = (int)P.cols();
	VectorXd r(P.rows());
	for (int i = 0; i < P.rows(); ++i)
	{
		VectorXd x(d + 1);
		x << P.row(i).transpose(), 1.0;
		VectorXd g = 2 * (Q.topRows(d) * x);
		r(i) = x.dot(Q * x) / std::max(g.norm(), 1e-300);
	}
	return r;
}

// General conic or quadric: the unit coefficient vector minimizing the weighted algebraic error.
static int fnFitQuadric(const MatrixXd& P, const VectorXd& w, VectorXd& par)
{
	MatrixXd T;
	MatrixXd U = fnNormalize(P, w, T);
	int d = (int)U.cols(), m = d + 1, nk = m * (m + 1) / 2;
	MatrixXd D(U.rows(), nk);
	for (int i = 0; i < U.rows(); ++i)
	{
		VectorXd x(m);
		x << U.row(i).transpose(), 1.0;
		for (int a = 0, k = 0; a < m; ++a)
		{
			for (int b = a; b < m; ++b, ++k)
			{
				D(i, k) = x(a) * x(b) * (a == b ? 1.0 : 2.0);
			}
		}
	}
	Eigen::SelfAdjointEigenSolver<MatrixXd> es(D.transpose() * w.asDiagonal() * D);
	if (es.info() != Eigen::Success)
	{
		return FUNC_CANNOT_CALC;
	}
	VectorXd k = es.eigenvectors().col(0);
	MatrixXd Qn(m, m);
	for (int a = 0, j = 0; a < m; ++a)
	{
		for (int b = a; b < m; ++b, ++j)
		{
			Qn(a, b) = Qn(b, a) = k(j);
		}
	}
	fnDenormalize(Qn, T, par);
	return FUNC_OK;
}

// Ellipse-specific direct least squares (constraint 4ac - b^2 = 1), in the numerically stable
// form that splits the quadratic and linear parts.
static int fnFitEllipse(const MatrixXd& P, const VectorXd& w, VectorXd& par)
{
	MatrixXd T;
	MatrixXd U = fnNormalize(P, w, T);
	int n = (int)U.rows();
	MatrixXd D1(n, 3), D2(n, 3);
	D1 << U.col(0).cwiseAbs2(), U.col(0).cwiseProduct(U.col(1)), U.col(1).cwiseAbs2();
	D2 << U, VectorXd::Ones(n);
	Eigen::Matrix3d S1 = D1.transpose() * w.asDiagonal() * D1;
	Eigen::Matrix3d S2 = D1.transpose() * w.asDiagonal() * D2;
	Eigen::Matrix3d S3 = D2.transpose() * w.asDiagonal() * D2;
	Eigen::FullPivLU<Eigen::Matrix3d> lu(S3);
	lu.setThreshold(1e-10);
	if (!lu.isInvertible())
	{
		return FUNC_FAILED_ELLIPSE;
	}
	Eigen::Matrix3d Tl = -lu.solve(Eigen::Matrix3d(S2.transpose()));
	Eigen::Matrix3d M = S1 + S2 * Tl, C;
	C << M.row(2) / 2, -M.row(1), M.row(0) / 2;
	Eigen::EigenSolver<Eigen::Matrix3d> es(C);
	if (es.info() != Eigen::Success)
	{
		return FUNC_FAILED_ELLIPSE;
	}
	for (int j = 0; j < 3; ++j)
	{
		Eigen::Vector3d a1 = es.eigenvectors().col(j).real();
		if (4 * a1(0) * a1(2) - a1(1) * a1(1) > 0)
		{
			VectorXd k(6);
			k << a1, Tl * a1;
			fnDenormalize(fnConicMatrix(k), T, par);
			return FUNC_OK;
		}
	}
	return FUNC_FAILED_ELLIPSE;
}

// Centre, radii (longest first) and axes (columns, same order) of an ellipse or ellipsoid Q.
static bool fnAxes(const MatrixXd& Qin, VectorXd& c, VectorXd& radii, MatrixXd& axes)
{
	int d = (int)Qin.rows() - 1;
	MatrixXd Q = Qin.topLeftCorner(d, d).trace() < 0 ? MatrixXd(-Qin) : Qin;
	MatrixXd A = Q.topLeftCorner(d, d);
	Eigen::FullPivLU<MatrixXd> lu(A);
	if (!lu.isInvertible())
	{
		return false;
	}
	c = -lu.solve(VectorXd(Q.col(d).head(d)));
	double f0 = Q(d, d) + Q.col(d).head(d).dot(c);
	Eigen::SelfAdjointEigenSolver<MatrixXd> es(A);
	if (es.info() != Eigen::Success || !(es.eigenvalues()(0) > 0) || !(f0 < 0))
	{
		return false;
	}
	radii = (-f0 / es.eigenvalues().array()).sqrt();
	axes = es.eigenvectors();
	return true;
}

// Fits an ellipse (d = 2) or ellipsoid (d = 3) and gives its centre, radii and axes; failed is the
// code returned when the fitted quadric is none.
static int fnFitAxes(int n, const double* pts, int d, int nMin, int iCalcMode, double dRobustCoef, FitFn fit,
                     int failed, VectorXd& c, VectorXd& radii, MatrixXd& axes)
{
	VectorXd par;
	int rc = fnRun(n, pts, d, nMin, iCalcMode, dRobustCoef, fit, fnResQuadric, par);
	if (rc == FUNC_OK && !fnAxes(fnQuadric(par), c, radii, axes))
	{
		rc = failed;
	}
	return rc;
}

// An angle of an undirected axis brought into (-pi/2, pi/2].
static double fnAxisAngle(double q)
{
	while (q > PI / 2)
	{
		q -= PI;
	}
	while (q <= -PI / 2)
	{
		q += PI;
	}
	return q;
}

// Runs a fit and writes its parameters to out.
static int fnFitTo(int n, const double* pts, int d, int nMin, int iCalcMode, double dRobustCoef,
                   FitFn fit, ResidualFn residual, double* out)
{
	VectorXd par;
	int rc = fnRun(n, pts, d, nMin, iCalcMode, dRobustCoef, fit, residual, par);
	if (rc == FUNC_OK)
	{
		std::copy(par.data(), par.data() + par.size(), out);
	}
	return rc;
}

extern "C" int fnPelvoliaFitMean1dim(int n, const double* daPoint, int iCalcMode, double dRobustCoef, double* dpMean)
{
	return fnFitTo(n, daPoint, 1, 1, iCalcMode, dRobustCoef, fnFitMean, fnResMean, dpMean);
}

extern "C" int fnPelvoliaFitMean2dim(int n, const double* taPoint, int iCalcMode, double dRobustCoef, double* tpMean)
{
	return fnFitTo(n, taPoint, 2, 1, iCalcMode, dRobustCoef, fnFitMean, fnResMean, tpMean);
}

extern "C" int fnPelvoliaFitLine(int n, const double* taPoint, int iCalcMode, double dRobustCoef, double* tpLine)
{
	return fnFitTo(n, taPoint, 2, 2, iCalcMode, dRobustCoef, fnFitLine, fnResLine, tpLine);
}

extern "C" int fnPelvoliaFitCircle(int n, const double* taPoint, int iCalcMode, double dRobustCoef, double* tpCircle)
{
	return fnFitTo(n, taPoint, 2, 3, iCalcMode, dRobustCoef, fnFitCircle, fnResCircle, tpCircle);
}

extern "C" int fnPelvoliaFitEllipse(int n, const double* taPoint, int iCalcMode, double dRobustCoef, double* tpEllipse)
{
	VectorXd c, radii;
	MatrixXd axes;
	int rc = fnFitAxes(n, taPoint, 2, 5, iCalcMode, dRobustCoef, fnFitEllipse, FUNC_FAILED_ELLIPSE, c, radii, axes);
	if (rc == FUNC_OK)
	{
		double out[5] = { c(0), c(1), radii(0), radii(1), fnAxisAngle(std::atan2(axes(1, 0), axes(0, 0))) };
		std::copy(out, out + 5, tpEllipse);
	}
	return rc;
}

extern "C" int fnPelvoliaFitEllipseC(int n, const double* taPoint, int iCalcMode, double dRobustCoef, double* daCoef)
{
	VectorXd par;
	int rc = fnRun(n, taPoint, 2, 5, iCalcMode, dRobustCoef, fnFitEllipse, fnResQuadric, par);
	if (rc != FUNC_OK)
	{
		return rc;
	}
	VectorXd k = fnConicCoef(fnQuadric(par));
	double det = 4 * k(0) * k(2) - k(1) * k(1);
	if (!(det > 0))
	{
		return FUNC_FAILED_ELLIPSE;
	}
	k *= (k(0) < 0 ? -1.0 : 1.0) / std::sqrt(det);
	std::copy(k.data(), k.data() + 6, daCoef);
	return FUNC_OK;
}

extern "C" int fnPelvoliaFitConics(int n, const double* taPoint, int iCalcMode, double dRobustCoef, double* daCoef)
{
	VectorXd par;
	int rc = fnRun(n, taPoint, 2, 5, iCalcMode, dRobustCoef, fnFitQuadric, fnResQuadric, par);
	if (rc == FUNC_OK)
	{
		VectorXd k = fnConicCoef(fnQuadric(par)).normalized();
		std::copy(k.data(), k.data() + 6, daCoef);
	}
	return rc;
}

extern "C" int fnPelvoliaFitMean3dim(int n, const double* taPoint, int iCalcMode, double dRobustCoef, double* tpMean)
{
	return fnFitTo(n, taPoint, 3, 1, iCalcMode, dRobustCoef, fnFitMean, fnResMean, tpMean);
}

// 3D line: a point on it (the weighted centroid) and the unit direction of greatest spread.
static int fnFitLine3d(const MatrixXd& P, const VectorXd& w, VectorXd& par)
{
	VectorXd c;
	MatrixXd axes;
	if (!fnPrincipal(P, w, 1, c, axes))
	{
		return FUNC_CANNOT_CALC;
	}
	par.resize(6);
	par << c, axes.col(2);
	return FUNC_OK;
}

static VectorXd fnResLine3d(const MatrixXd& P, const VectorXd& par)
{
	MatrixXd D = P.rowwise() - par.head(3).transpose();
	VectorXd v = par.tail(3);
	return (D - (D * v) * v.transpose()).rowwise().norm();
}

extern "C" int fnPelvoliaFitLineIn3d(int n, const double* taPoint, int iCalcMode, double dRobustCoef, double* tpLine)
{
	return fnFitTo(n, taPoint, 3, 2, iCalcMode, dRobustCoef, fnFitLine3d, fnResLine3d, tpLine);
}

// Plane a x + b y + c z + d = 0 with (a, b, c) the unit normal: the scatter's least direction.
static int fnFitPlane(const MatrixXd& P, const VectorXd& w, VectorXd& par)
{
	VectorXd c;
	MatrixXd axes;
	if (!fnPrincipal(P, w, 2, c, axes))
	{
		return FUNC_CANNOT_CALC;
	}
	VectorXd nrm = axes.col(0);
	par.resize(4);
	par << nrm, -nrm.dot(c);
	return FUNC_OK;
}

static VectorXd fnResPlane(const MatrixXd& P, const VectorXd& par)
{
	return (P * par.head(3)).array() + par(3);
}

extern "C" int fnPelvoliaFitPlane(int n, const double* taPoint, int iCalcMode, double dRobustCoef, double* tpPlane)
{
	return fnFitTo(n, taPoint, 3, 3, iCalcMode, dRobustCoef, fnFitPlane, fnResPlane, tpPlane);
}

extern "C" int fnPelvoliaFitEllipsoid(int n, const double* taPoint, int iCalcMode, double dRobustCoef, double* tpEllipsoid)
{
	VectorXd c, radii;
	MatrixXd axes;
	int rc = fnFitAxes(n, taPoint, 3, 9, iCalcMode, dRobustCoef, fnFitQuadric, FUNC_FAILED_ELLIPSOID, c, radii, axes);
	if (rc != FUNC_OK)
	{
		return rc;
	}
	Eigen::Vector3d lng = axes.col(0), mid = axes.col(1);
	if (lng(0) < 0 || (lng(0) == 0 && lng(1) < 0))
	{
		lng = -lng;
	}
	Eigen::Vector3d ref = Eigen::Vector3d::UnitZ().cross(lng);
	if (ref.norm() < 1e-12)
	{
		ref = Eigen::Vector3d::UnitY();
	}
	ref.normalize();
	double out[9] = { c(0), c(1), c(2), radii(0), radii(1), radii(2),
	                  fnAxisAngle(std::atan2(lng(1), lng(0))),
	                  std::asin(std::max(-1.0, std::min(1.0, lng(2)))),
	                  fnAxisAngle(std::atan2(ref.cross(mid).dot(lng), ref.dot(mid))) };
	std::copy(out, out + 9, tpEllipsoid);
	return FUNC_OK;
}
