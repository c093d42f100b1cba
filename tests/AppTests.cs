/*
 * Checks application-level behaviour. FrmMain must hand each fit dialog its type, minimum count
 * and lasting buffer. The license flag must be cleared when no file loads. The tests also cover
 * ClsCommon's error texts, number format, on/off cell parsing and ClsDatas index bounds.
 */
using System;
using RobustInspector;
using RobustInspector.Properties;
using Xunit;

namespace Tests
{
	public class AppTests
	{
		[Fact]
		public void FrmMainOpensEachFitDialogWithItsTypeAndKeepsItsRows()
		{
			string[] buttons = { "btn2D_Ave", "btn2D_Line", "btn2D_Circle", "btn2D_Ellipse" };
			string[] titles = { "２次元　点群の平均値", "２次元　平面上の直線近似", "２次元　円近似", "２次元　惰円近似" };
			int[] minCounts = { 1, 2, 3, 5 };
			Ui.WithMain(main =>
			{
				for (int type = 0; type < 4; type++)
				{
					ClsDatas first = null;
					Ui.WithDialog(main, buttons[type], dlg =>
					{
						Assert.Equal(titles[type], dlg.Text);
						Assert.Equal(type, Ui.Get<int>(dlg, "m_n2dType"));
						Assert.Equal(minCounts[type], Ui.Get<int>(dlg, "m_nMinDataCount"));
						first = Ui.Get<ClsDatas>(dlg, "m_cDatas");
					});
					// The second opening must receive the very same ClsDatas object; this shared
					// instance is how rows survive closing the dialog.
					Ui.WithDialog(main, buttons[type], dlg => Assert.Same(first, Ui.Get<ClsDatas>(dlg, "m_cDatas")));
				}
			});
		}

		[Fact]
		public void LicenceIsRefusedWithoutItsFile()
		{
			ClsLicense license = new ClsLicense { bLicense = true };
			// The flag is preset to true, so this checks that a failed load actively clears it
			// rather than leaving the old value.
			Assert.Equal(0, new clsLoadSave_SecretData().fnLoad(ref license));
			Assert.False(license.bLicense);
		}

		[Fact]
		public void ErrorCodeStrings()
		{
			Assert.Equal("正常終了", ClsCommon.fnGetErrCodeString(0));
			Assert.Equal("引数が不適当", ClsCommon.fnGetErrCodeString(-2));
			Assert.Equal("ロバスト推定失敗", ClsCommon.fnGetErrCodeString(-130));
			Assert.Equal("楕円にならなかった", ClsCommon.fnGetErrCodeString(-131));
			Assert.Equal("FUNC_FAILED_UNDISTORT", ClsCommon.fnGetErrCodeString(-153));
			// -3 has no text of its own, so the lookup falls back to the generic string.
			Assert.Equal("ERROR", ClsCommon.fnGetErrCodeString(-3));
		}

		[Fact]
		public void DecimalSettingSetsTheDigitsShown()
		{
			try
			{
				// With the default of 3 digits, 2.3456 rounds to 2.346.
				Assert.Equal("2.346", ClsCommon.fnGetStringFormat(2.3456));
				Settings.Default["Decimal"] = 0;
				Assert.Equal("2", ClsCommon.fnGetStringFormat(2.3456));
				Settings.Default["Decimal"] = 10;
				Assert.Equal("2.3456000000", ClsCommon.fnGetStringFormat(2.3456));
				Settings.Default["Decimal"] = 11;
				// 11 gives the same text as 0, so 10 is the largest digit count the test expects
				// to be honoured.
				Assert.Equal("2", ClsCommon.fnGetStringFormat(2.3456));
			}
			finally
			{
				// Restores the default so later tests that format numbers still see 3 digits.
				Settings.Default["Decimal"] = 3;
			}
		}

		[Fact]
		public void OnOffCellValues()
		{
			Assert.True(ClsCommon.fnCheckDataGridViewOnOff(true));
			Assert.True(ClsCommon.fnCheckDataGridViewOnOff("1"));
			Assert.True(ClsCommon.fnCheckDataGridViewOnOff("True"));
			Assert.False(ClsCommon.fnCheckDataGridViewOnOff(false));
			Assert.False(ClsCommon.fnCheckDataGridViewOnOff("0"));
			Assert.False(ClsCommon.fnCheckDataGridViewOnOff(null));
			// The int 1 is refused although the string "1" is accepted, so only bools and these
			// strings count as on.
			Assert.False(ClsCommon.fnCheckDataGridViewOnOff(1));
		}

		[Fact]
		public void DatasKeepRowsWithinTheirBounds()
		{
			ClsDatas datas = new ClsDatas(2);
			bool b;
			double x, y;
			Assert.True(datas.fnSet(1, true, 3, 4));
			// A capacity of 2 allows indices 0 and 1 only; 2 and -1 are rejected.
			Assert.False(datas.fnSet(2, true, 5, 6));
			Assert.False(datas.fnSet(-1, true, 5, 6));
			Assert.True(datas.fnGet(1, out b, out x, out y));
			Assert.True(b);
			Assert.Equal(3, x);
			Assert.Equal(4, y);
			// A failed read still sets its out values, to false and NaN.
			Assert.False(datas.fnGet(2, out b, out x, out y));
			Assert.False(b);
			Assert.True(double.IsNaN(x));

			datas.fnInit();
			// fnInit sets the active count to -1 but keeps the capacity, so an in-range read still
			// succeeds and returns an off row with NaN coordinates.
			Assert.Equal(-1, datas.m_nActiveDataNum);
			Assert.True(datas.fnGet(1, out b, out x, out y));
			Assert.False(b);
			Assert.True(double.IsNaN(y));
		}
	}
}
