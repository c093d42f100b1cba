/*
 * Static helpers that produce display text: a status message for each PelvoliaLibErrCode value,
 * numbers formatted to the Decimal user setting, a grid cell value read as a flag, and the help
 * text for a 3D fitting type. The methods share no state. Only fnGetStringFormat depends on
 * outside state, reading the application settings on each call.
 */
using System;
using System.Windows.Forms;
using CyroMex;

namespace RobustInspector
{
    class ClsCommon
    {
        /// <summary>
        /// Converts a library result code to text. Most codes map to Japanese messages, and four
        /// fitting failures return their enum member name. Any value not listed returns "ERROR".
        /// </summary>
        public static string fnGetErrCodeString(int nCode)
        {
            string sCode;

            switch (nCode)
            {
                case (int)PelvoliaLibErrCode.FUNC_OK: sCode = "正常終了"; break;
                case (int)PelvoliaLibErrCode.FUNC_NOT_ENOUGH_MEM: sCode = "ワークメモリ不足"; break;
                case (int)PelvoliaLibErrCode.FUNC_ILLEGAL_ARGUMENT: sCode = "引数が不適当"; break;
                case (int)PelvoliaLibErrCode.FUNC_CANNOT_CALC: sCode = "計算不可"; break;
                case (int)PelvoliaLibErrCode.FUNC_DET_EQ_ZERO: sCode = "行列式がゼロ"; break;
                case (int)PelvoliaLibErrCode.FUNC_FAILED_EIGEN: sCode = "固有値・固有ベクトル計算失敗"; break;
                case (int)PelvoliaLibErrCode.FUNC_FAILED_SVD: sCode = "特異値分解計算失敗"; break;
                case (int)PelvoliaLibErrCode.FUNC_FAILED_CHOLESKY: sCode = "コレスキー分解計算失敗"; break;
                case (int)PelvoliaLibErrCode.FUNC_FAILED_ROBUST: sCode = "ロバスト推定失敗"; break;
                case (int)PelvoliaLibErrCode.FUNC_FAILED_ELLIPSE: sCode = "楕円にならなかった"; break;
                case (int)PelvoliaLibErrCode.FUNC_FAILED_ELLIPSOID: sCode = "楕円体にならなかった"; break;
                case (int)PelvoliaLibErrCode.FUNC_FAILED_CONE: sCode = "錐面にならなかった"; break;

                // These four cases return the enum member name itself instead of a Japanese
                // message.
                case (int)PelvoliaLibErrCode.FUNC_FAILED_HOMOGRAPHY:
                    sCode = "FUNC_FAILED_HOMOGRAPHY"; break;
                case (int)PelvoliaLibErrCode.FUNC_FAILED_CAM_PRM:
                    sCode = "FUNC_FAILED_CAM_PRM"; break;
                case (int)PelvoliaLibErrCode.FUNC_FAILED_BUNDLE_ADJ:
                    sCode = "FUNC_FAILED_BUNDLE_ADJ"; break;
                case (int)PelvoliaLibErrCode.FUNC_FAILED_UNDISTORT:
                    sCode = "FUNC_FAILED_UNDISTORT"; break;

                case (int)PelvoliaLibErrCode.FUNC_CANNOT_USE: sCode = "使用不可"; break;
                default:
                    sCode = "ERROR";
                    break;
            }

            return sCode;
        }

        /// <summary>
        /// Formats d with exactly Decimal digits after the point, for Decimal values 0 to 10,
        /// rounding the rest. For example, 3.14159 with Decimal 2 gives "3.14". No format provider
        /// is passed, so the current culture's decimal separator is used.
        /// </summary>
        public static string fnGetStringFormat(double d)
        {
            // The integer format is the fallback. A Decimal value outside 0 to 10 matches no case
            // below and keeps this result, so 3.14159 becomes "3".
            string strData = string.Format("{0:0}", d);

            switch (RobustInspector.Properties.Settings.Default.Decimal)
            {
                case 0: strData = string.Format("{0:0}", d); break;
                case 1: strData = string.Format("{0:0.0}", d); break;
                case 2: strData = string.Format("{0:0.00}", d); break;
                case 3: strData = string.Format("{0:0.000}", d); break;
                case 4: strData = string.Format("{0:0.0000}", d); break;
                case 5: strData = string.Format("{0:0.00000}", d); break;
                case 6: strData = string.Format("{0:0.000000}", d); break;
                case 7: strData = string.Format("{0:0.0000000}", d); break;
                case 8: strData = string.Format("{0:0.00000000}", d); break;
                case 9: strData = string.Format("{0:0.000000000}", d); break;
                case 10: strData = string.Format("{0:0.0000000000}", d); break;
            }

            return strData;
        }


        /// <summary>
        /// Reads a cell value as a flag. It is true only for a boxed bool true or the exact strings
        /// "1" and "True". Null, "true", "0" and values of any other type give false.
        /// </summary>
        public static bool fnCheckDataGridViewOnOff(object oo)
        {
            bool bOnOff = false;

            if (oo is bool)
            {
                if ((bool)oo == true)
                {
                    bOnOff = true;
                }
            }

            if (oo is string)
            {
                if ((string)oo == "1") bOnOff = true;
                if ((string)oo == "True") bOnOff = true;
            }

            return bOnOff;
        }

        /// <summary>
        /// Returns the help text for a 3D fitting type: 0 gives only the heading, 1 line fitting, 2
        /// plane fitting and 3 ellipsoid fitting. Any other value gives an empty string. Lines are
        /// joined with CRLF.
        /// </summary>
        public static string fn3D_Comment(int nType)
        {
            string strText="";
            switch (nType)
            {
                case 0: strText = "補足説明"; break;  //補足説明
                case 1: //直線の当てはめ
                    strText = "補足説明\r\n" +
                        "３次元点群に対して直線x = p + tv （直線上の１点p と方向ベクトルvで表したベクトル\r\n" +
                        "方程式． t は実数）を当てはめ，その直線のパラメータp とv の計算を行います．\r\n" +
                        "\r\n" +
                        "なお，方向ベクトルv は単位ベクトルとなっています．\r\n";
                    break;
                case 2: //平面
                    strText = "補足説明\r\n" +
                        "３次元点群に対して平面ax + by + cz + d = 0を当てはめ，\r\n" +
                        "その係数a ，b ，c ， d の計算を行います．\r\n" +
                        "\r\n" +
                        "なお，法線ベクトル(a,b,c)は単位ベクトルとなっています。\r\n";
                    break;
                case 3: //楕円体
                    strText = "補足説明\r\n" +
                        "３次元点群に対して楕円体を当てはめ，その中心座標，長軸半径，中軸半径，短軸半径\r\n" +
                        "および楕円体の姿勢（長軸のxy 平面への射影とx 軸とのなす角u ，長軸とxy 平面との\r\n" +
                        "なす角v および長軸まわりの回転角w）の計算を行います．\r\n";
                    break;
            }

            return strText;
        }

    }
}
