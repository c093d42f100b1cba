/*
 * Shows an interactive window for one of four 2D fits (a mean point, a straight line, a circle or
 * an ellipse, chosen by the constructor's type), using (X, Y) points entered in a grid. Points
 * move between the grid and the shared ClsDatas object in both directions: Load copies them in,
 * Calc and Close write them back. Calc runs in a fixed order: fnCheckListData validates the grid
 * and stores it in ClsDatas, fnRun calls the pelvoliaFit routine twice (mode 0 and mode 1) and
 * lists both results, and fnDraw plots the active points and each fit that returned FUNC_OK. Mode
 * 0 results appear in the left list and in yellow, and mode 1 results in the right list and in
 * red. fnDraw also records each point's marker rectangle, so hovering over a marker shows a
 * tooltip with its row number and coordinates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;


using CyroMex;
using CyroMex.Fit;

namespace RobustInspector
{
	public class FrmRobust2D_Ave : System.Windows.Forms.Form
	{
		/// <summary>
		/// Half-length in pixels of each arm of the cross drawn at a mean or a circle centre, so a
		/// full cross spans 41 pixels.
		/// </summary>
		private const int DRAW_CROSS_MARK_SIZE = 20;

		/// <summary>
		/// Selects the fit: 0 is a mean point, 1 a line, 2 a circle and 3 an ellipse; it picks the
		/// window title, the fit call and the drawing routine.
		/// </summary>
		private int m_n2dType = 0;

		/// <summary>
		/// Point store shared with the caller, and the only channel through which points reach the
		/// fits; grid row i is stored at index i.
		/// </summary>
		private ClsDatas m_cDatas;

		/// <summary>
		/// Minimum number of active points Calc accepts; the hover tooltip also uses it to decide
		/// whether any markers are drawn.
		/// </summary>
		private int m_nMinDataCount;
		/// <summary>
		/// Passed as the spread factor to every pelvoliaFit call; the constructor sets 2.7 to match the
		/// designer default of the numeric box.
		/// </summary>
		private double m_dRobustCoef = 0;

		/// <summary>
		/// Return code of the mode 0 fit from the last Calc; fnDraw draws that fit only when this
		/// equals FUNC_OK.
		/// </summary>
		int m_nErrCode0 = 0;
		/// <summary>
		/// Return code of the mode 1 fit, checked the same way for the red drawing.
		/// </summary>
		int m_nErrCode1 = 0;

		/// <summary>
		/// Each result pair holds the mode 0 (suffix 0) and mode 1 (suffix 1) output of one fit
		/// type; only the pair for m_n2dType is filled on a given run.
		/// </summary>
		PelvoliaOcsDXY m_tpMean0;
		PelvoliaOcsDXY m_tpMean1;
		PelvoliaOcsDABC m_tpLine0;
		PelvoliaOcsDABC m_tpLine1;
		PelvoliaOcsDXYR m_tpCircle0;
		PelvoliaOcsDXYR m_tpCircle1;
		PelvoliaOcsDXYLSQ m_tpEllipse0;
		PelvoliaOcsDXYLSQ m_tpEllipse1;

		/// <summary>
		/// Screen rectangle of each drawn active-point marker, filled by fnDraw in the same order
		/// as m_DataListNo.
		/// </summary>
		List<Rectangle> m_DataList;
		/// <summary>
		/// ClsDatas index, which is also the grid row index, of the marker at the same position in
		/// m_DataList.
		/// </summary>
		List<int>		m_DataListNo;
		/// <summary>
		/// Empty style: assigning it on CellLeave lets the cell fall back to the inherited grid and
		/// column style.
		/// </summary>
		DataGridViewCellStyle defaultCellStyle;
		DataGridViewCellStyle mouseCellStyle;
		/// <summary>
		/// Marker the mouse is currently over; it keeps the tooltip from being reset on every move
		/// within the same marker.
		/// </summary>
		Rectangle m_rectNow = Rectangle.Empty;


		/// <summary>
		/// The form only keeps the ClsDatas reference, so every fnSet and fnInit it makes is
		/// visible to the caller after the form closes.
		/// </summary>
		public FrmRobust2D_Ave(int _n2dType, ClsDatas _cDatas, int _nMinDataCount)
		{
			InitializeComponent();

			m_n2dType = _n2dType;
			m_cDatas = _cDatas;
			m_DataList = new List<Rectangle>();
			m_DataListNo = new List<int>();
			m_nMinDataCount = _nMinDataCount;

			m_dRobustCoef = 2.7;
		}

		private void FrmRobust2D_Ave_Load(object sender, EventArgs e)
		{
			//DataGridViewの初期背景色を保存しておく
			defaultCellStyle = new DataGridViewCellStyle();
			//マウスがあっているセルの背景色を保存しておく
			mouseCellStyle = new DataGridViewCellStyle();
			mouseCellStyle.BackColor = Color.Coral;
			mouseCellStyle.SelectionBackColor = Color.Coral;

			// Copies the first m_nActiveDataNum stored points into the grid as text, so a reopened
			// window shows what the last Calc or Close saved.
			if (0 < m_cDatas.m_nActiveDataNum)
			{
				double dX, dY;
				bool b;

				for (int i = 0; i < m_cDatas.m_nActiveDataNum; i++)
				{
					m_cDatas.fnGet(i, out b, out dX, out dY);
					dataGridView1.Rows.Add(b, dX.ToString(), dY.ToString());
				}
			}
			// Sets the window title for the chosen fit type; any other type value keeps the
			// designer title.
			if (0 == m_n2dType)
			{
				this.Text = "２次元　点群の平均値";
			}
			if (1 == m_n2dType)
			{
				this.Text = "２次元　平面上の直線近似";
			}
			if (2 == m_n2dType)
			{
				this.Text = "２次元　円近似";
			}
			if (3 == m_n2dType)
			{
				this.Text = "２次元　惰円近似";
			}
		}

		private void btnCalc_Click(object sender, System.EventArgs e)
		{
			// Nothing is fitted or drawn unless the grid passes validation, and fnDraw depends on
			// the error codes and results fnRun has just set.
			if (fnCheckListData())
			{
				fnRun();
				fnDraw();
			}
		}

		private void numericRobustCoef_ValueChanged(object sender, System.EventArgs e)
		{
			// The box is read-only, so the spinner arrows are the only way to change the value;
			// the designer sets its range to 0 to 20 with one decimal.
			m_dRobustCoef = (double)(numericRobustCoef.Value);
		}

		private void btnPaste_Click(object sender, System.EventArgs e)
		{
			// Rows from the clipboard are appended below any existing rows; nothing is replaced.
			if (Clipboard.ContainsText())
			{
				int nCount = 0;

				string strAllData = Clipboard.GetText();
				StringReader st = new StringReader(strAllData);
				// Reads the clipboard text line by line; every line, blank or not, counts toward
				// the row limit.
				while (st.Peek() > -1)
				{
					string me = st.ReadLine();
					if (nCount < FrmMain.MAX_DATA_NUM)
					{
						// Tabs, commas and line breaks all separate fields, and empty fields are
						// dropped, so "1,,2" gives the two values 1 and 2.
						string[] d = new string[] { "\t", "\r", "\n", "," };
						string[] strVal = me.Split(d, StringSplitOptions.RemoveEmptyEntries);
						if (2 <= strVal.Length)
						{
							// A leading True or False is taken as the On/Off flag and needs two
							// more fields; for example "False\t3\t4" adds an off row (3, 4).
							if ("True" == strVal[0] || "False" == strVal[0])
							{
								if (3 <= strVal.Length)
								{
									dataGridView1.Rows.Add(strVal[0], strVal[1], strVal[2]);
								}
							}
							else
							{
								// Without a flag word the first two fields become X and Y and the
								// row starts on; extra fields are ignored, and the values are not
								// parsed at this point.
								dataGridView1.Rows.Add(true, strVal[0], strVal[1]);
							}
						}
					}
					nCount++;
				}

				// nCount includes the lines past the limit that were skipped, so the warning
				// appears only when at least one line was dropped.
				if (FrmMain.MAX_DATA_NUM < nCount)
				{
					MessageBox.Show("最大データ数を超えたので、超えたデータは削除されました。", "注意",
						MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}

				st.Close();

			}
		}

		private void btnCopy_Click(object sender, System.EventArgs e)
		{
			// Copies the selected cells without header text, since the designer sets
			// ClipboardCopyMode to EnableWithoutHeaderText.
			if (dataGridView1.GetClipboardContent() != null)
			{
				Clipboard.SetDataObject(dataGridView1.GetClipboardContent());
			}
		}

		private void btnClearAll_Click(object sender, System.EventArgs e)
		{
			dataGridView1.Rows.Clear();
			pictureBox1.Image = null;
			listBoxAns0.Items.Clear();
			listBoxAns1.Items.Clear();
			txtRtnCode0.Text = "";
			txtRtnCode1.Text = "";

			// Also empties the shared point store, so the caller sees no points even if the window
			// is then closed.
			m_cDatas.fnInit();
		}

		private void dataGridView1_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
		{
			// Draws the 1-based row number right-aligned in the row header with a 4-pixel right
			// margin; this is the same number the point tooltip shows.
			Rectangle rect = new Rectangle(
				e.RowBounds.Location.X,
				e.RowBounds.Location.Y,
				dataGridView1.RowHeadersWidth - 4,
				e.RowBounds.Height);

			TextRenderer.DrawText(e.Graphics, (e.RowIndex + 1).ToString(),
				dataGridView1.RowHeadersDefaultCellStyle.Font,
				rect,
				dataGridView1.RowHeadersDefaultCellStyle.ForeColor,
				TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
		}

		private void dataGridView1_CellValidating(object sender, System.Windows.Forms.DataGridViewCellValidatingEventArgs e)
		{
			DataGridView dgv = (DataGridView)sender;

			//検証する列が新規入力用行のもので未入力のときは、何もしない
			// または カレントセルが編集されていない
			if ((e.RowIndex == dgv.NewRowIndex && e.FormattedValue.ToString() == "") || !dgv.IsCurrentCellInEditMode)
			{
				return;
			}

			//On/OFF列の場合
			if (e.ColumnIndex == 0)
			{
				// The On/Off checkbox column needs no number check.
				return;
			}

			double dData;

			//入力されたテキストがdoubleに変換できるか調べる 
			bool bOk = double.TryParse(e.FormattedValue.ToString(), out dData);

			// Rejecting an empty or non-numeric entry keeps the user in the cell until a parsable
			// value is typed or the edit is cancelled.
			if (e.FormattedValue.ToString() == "" ||
				!bOk)
			{
				//不正な値の場合はキャンセルする
				e.Cancel = true;
				return;
			}
			// A valid numeric edit turns that row on, so editing a point makes it active again.
			dataGridView1[0, e.RowIndex].Value = true;
		}

		/// <summary>
		/// Returns true only when every active row parses as two numbers and there are at least
		/// m_nMinDataCount of them; on success it stores every row in m_cDatas.
		/// </summary>
		bool fnCheckListData()
		{
			int i, num;
			int cnt = 0;
			int activeNum = 0;

			string strXval;
			string strYval;

			double dX, dY;
			bool b, bX, bY;

			//データチェック
			bool bDataOk = true;

			// Count minus one leaves out the grid's trailing new-entry row.
			num = dataGridView1.Rows.Count - 1;
			for (i = 0; i < num; i++)
			{
				if (ClsCommon.fnCheckDataGridViewOnOff(dataGridView1[0, i].Value))
				{
					activeNum++;

					strXval = (string)dataGridView1[1, i].Value;
					strYval = (string)dataGridView1[2, i].Value;

					bX = double.TryParse(strXval, out dX);
					bY = double.TryParse(strYval, out dY);

					if (!bX)
					{
						bDataOk = false;
					}
					if (!bY)
					{
						bDataOk = false;
					}
					// Stops at the first active row with a bad X or Y; inactive rows are not
					// checked at all.
					if (!bDataOk)
					{
						break;
					}

					cnt++;
				}
			}

			if (!bDataOk)
			{
				//XYリストに数値でない項目があります。
				MessageBox.Show("リスト内に数値以外が含まれています。", "エラー",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);

				return false;
			}

			//チェック項目が最小データ数以上あるか
			if (m_nMinDataCount > cnt ||
				m_nMinDataCount > activeNum)
			{
				//データ数が足りません。
				String str = String.Format("データ数が足りません。{0}個以上必要です", m_nMinDataCount);
				MessageBox.Show(str, "エラー",
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);

				return false;
			}

			//クラスにpushする
			for (i = 0; i < num; i++)
			{
				strXval = (string)dataGridView1[1, i].Value;
				strYval = (string)dataGridView1[2, i].Value;

				bX = double.TryParse(strXval, out dX);
				bY = double.TryParse(strYval, out dY);
				b = ClsCommon.fnCheckDataGridViewOnOff(dataGridView1[0, i].Value);

				m_cDatas.fnSet(i, b, dX, dY);
			}

			// m_nActiveDataNum holds the total row count here, not the number of rows that are on;
			// the loops that read it check each point's flag.
			m_cDatas.m_nActiveDataNum = num;

			return true;
		}

		/// <summary>
		/// Fills the result lists and message boxes for the selected fit type; it always returns
		/// true, and the fit's outcome is reported only through m_nErrCode0 and m_nErrCode1.
		/// </summary>
		bool fnRun()
		{
			int i;


			// Every result field starts as NaN before the fit for the selected type runs.
			m_tpMean0.dX				= double.NaN;
			m_tpMean0.dY				= double.NaN;
			m_tpMean1.dX				= double.NaN;
			m_tpMean1.dY				= double.NaN;
			m_tpLine0.dA				= double.NaN;
			m_tpLine0.dB				= double.NaN;
			m_tpLine0.dC				= double.NaN;
			m_tpLine1.dA				= double.NaN;
			m_tpLine1.dB				= double.NaN;
			m_tpLine1.dC				= double.NaN;
			m_tpCircle0.dX				= double.NaN;
			m_tpCircle0.dY				= double.NaN;
			m_tpCircle0.dR				= double.NaN;
			m_tpCircle1.dX				= double.NaN;
			m_tpCircle1.dY				= double.NaN;
			m_tpCircle1.dR				= double.NaN;
			m_tpEllipse0.dXo	= double.NaN;
			m_tpEllipse0.dYo	= double.NaN;
			m_tpEllipse0.dL		= double.NaN;
			m_tpEllipse0.dS		= double.NaN;
			m_tpEllipse0.dQ		= double.NaN;
			m_tpEllipse1.dXo	= double.NaN;
			m_tpEllipse1.dYo	= double.NaN;
			m_tpEllipse1.dL		= double.NaN;
			m_tpEllipse1.dS		= double.NaN;
			m_tpEllipse1.dQ		= double.NaN;
			
			double dx, dy;
			bool bType;
			int nCount = 0;

			String str;

			// Only the first nCount entries are filled with the active points in grid order; the
			// fits receive nCount so they use just those entries.
			PelvoliaOcsDXY[] pPos = new PelvoliaOcsDXY[m_cDatas.m_nActiveDataNum + 1];

			for (i = 0; i < m_cDatas.m_nActiveDataNum; i++)
			{
				m_cDatas.fnGet(i, out bType, out dx, out dy);
				if (bType)
				{
					pPos[nCount].dX = dx;
					pPos[nCount].dY = dy;
					nCount++;
				}
			}

			listBoxAns0.Items.Clear();
			listBoxAns1.Items.Clear();

			switch (m_n2dType)
			{
				case 0:
					// Each fit runs on the same points with mode 0 and then mode 1, and the same
					// coefficient is passed to both calls.
					m_nErrCode0 = pelvoliaFit.Mean2dim(nCount, pPos, 0, m_dRobustCoef, ref m_tpMean0);
					m_nErrCode1 = pelvoliaFit.Mean2dim(nCount, pPos, 1, m_dRobustCoef, ref m_tpMean1);

					str = "Ｘ座標：" + ClsCommon.fnGetStringFormat(m_tpMean0.dX);
					listBoxAns0.Items.Add(str);
					str = "Ｙ座標：" + ClsCommon.fnGetStringFormat(m_tpMean0.dY);
					listBoxAns0.Items.Add(str);

					str = "Ｘ座標：" + ClsCommon.fnGetStringFormat(m_tpMean1.dX);
					listBoxAns1.Items.Add(str);
					str = "Ｙ座標：" + ClsCommon.fnGetStringFormat(m_tpMean1.dY);
					listBoxAns1.Items.Add(str);
					break;

				case 1:
					m_nErrCode0 = pelvoliaFit.Line(nCount, pPos, 0, m_dRobustCoef, ref m_tpLine0);
					m_nErrCode1 = pelvoliaFit.Line(nCount, pPos, 1, m_dRobustCoef, ref m_tpLine1);

					listBoxAns0.Items.Add("直線 Ax + By + C = 0 の係数");
					listBoxAns0.Items.Add("");
					str = "係数　 Ａ：" + ClsCommon.fnGetStringFormat(m_tpLine0.dA);
					listBoxAns0.Items.Add(str);
					str = "係数　 Ｂ：" + ClsCommon.fnGetStringFormat(m_tpLine0.dB);
					listBoxAns0.Items.Add(str);
					str = "定数項Ｃ：" + ClsCommon.fnGetStringFormat(m_tpLine0.dC);
					listBoxAns0.Items.Add(str);

					listBoxAns1.Items.Add("直線 Ax + By + C = 0 の係数");
					listBoxAns1.Items.Add("");
					str = "係数　 Ａ：" + ClsCommon.fnGetStringFormat(m_tpLine1.dA);
					listBoxAns1.Items.Add(str);
					str = "係数　 Ｂ：" + ClsCommon.fnGetStringFormat(m_tpLine1.dB);
					listBoxAns1.Items.Add(str);
					str = "定数項Ｃ：" + ClsCommon.fnGetStringFormat(m_tpLine1.dC);
					listBoxAns1.Items.Add(str);
					break;

				case 2:
					m_nErrCode0 = pelvoliaFit.Circle(nCount, pPos, 0, m_dRobustCoef, ref m_tpCircle0);
					m_nErrCode1 = pelvoliaFit.Circle(nCount, pPos, 1, m_dRobustCoef, ref m_tpCircle1);

					str = "円の中心Ｘ座標：" + ClsCommon.fnGetStringFormat(m_tpCircle0.dX);
					listBoxAns0.Items.Add(str);
					str = "円の中心Ｙ座標：" + ClsCommon.fnGetStringFormat(m_tpCircle0.dY);
					listBoxAns0.Items.Add(str);
					str = "円の半径　　　　：" + ClsCommon.fnGetStringFormat(m_tpCircle0.dR);
					listBoxAns0.Items.Add(str);

					str = "円の中心Ｘ座標：" + ClsCommon.fnGetStringFormat(m_tpCircle1.dX);
					listBoxAns1.Items.Add(str);
					str = "円の中心Ｙ座標：" + ClsCommon.fnGetStringFormat(m_tpCircle1.dY);
					listBoxAns1.Items.Add(str);
					str = "円の半径　　　　：" + ClsCommon.fnGetStringFormat(m_tpCircle1.dR);
					listBoxAns1.Items.Add(str);
					break;

				case 3:
					m_nErrCode0 = pelvoliaFit.Ellipse(nCount, pPos, 0, m_dRobustCoef, ref m_tpEllipse0);
					m_nErrCode1 = pelvoliaFit.Ellipse(nCount, pPos, 1, m_dRobustCoef, ref m_tpEllipse1);

					str = "惰円の中心Ｘ座標：" + ClsCommon.fnGetStringFormat(m_tpEllipse0.dXo);
					listBoxAns0.Items.Add(str);
					str = "惰円の中心Ｙ座標：" + ClsCommon.fnGetStringFormat(m_tpEllipse0.dYo);
					listBoxAns0.Items.Add(str);
					str = "長軸の半径　　　　：" + ClsCommon.fnGetStringFormat(m_tpEllipse0.dL);
					listBoxAns0.Items.Add(str);
					str = "短軸の半径　　　　：" + ClsCommon.fnGetStringFormat(m_tpEllipse0.dS);
					listBoxAns0.Items.Add(str);
					// The fit returns the tilt dQ in radians; it is shown in degrees, so for
					// example 0.5236 rad appears as about 30.
					str = "長軸の傾き(deg) 　：" + ClsCommon.fnGetStringFormat(m_tpEllipse0.dQ * 180.0 / Math.PI);
					listBoxAns0.Items.Add(str);

					str = "惰円の中心Ｘ座標：" + ClsCommon.fnGetStringFormat(m_tpEllipse1.dXo);
					listBoxAns1.Items.Add(str);
					str = "惰円の中心Ｙ座標：" + ClsCommon.fnGetStringFormat(m_tpEllipse1.dYo);
					listBoxAns1.Items.Add(str);
					str = "長軸の半径　　　　：" + ClsCommon.fnGetStringFormat(m_tpEllipse1.dL);
					listBoxAns1.Items.Add(str);
					str = "短軸の半径　　　　：" + ClsCommon.fnGetStringFormat(m_tpEllipse1.dS);
					listBoxAns1.Items.Add(str);
					str = "長軸の傾き(deg) 　：" + ClsCommon.fnGetStringFormat(m_tpEllipse1.dQ * 180.0 / Math.PI);
					listBoxAns1.Items.Add(str);
					break;
			}

			// The return codes are turned into message text for each result column.
			txtRtnCode0.Text = ClsCommon.fnGetErrCodeString(m_nErrCode0);
			txtRtnCode1.Text = ClsCommon.fnGetErrCodeString(m_nErrCode1);

			return true;
		}

		/// <summary>
		/// Redraws the whole plot on a new bitmap sized to the picture box, with a 10-pixel margin
		/// m, and rebuilds the marker lists used by the hover tooltip.
		/// </summary>
		void fnDraw()
		{
			int i;
			bool bType;
			int xp, yp;
			double dx, dy;
			double Xmax, Xmin, Ymax, Ymin;
			int W = pictureBox1.Width;
			int H = pictureBox1.Height;
			int m = 10;
			float fScale;

			Bitmap bmp = new Bitmap(pictureBox1.Width, pictureBox1.Height);
			Graphics g = Graphics.FromImage(bmp);

			// The scale comes from active points only, so the fitted shapes are drawn in the same
			// frame and may extend past the bitmap edges.
			fnCalcMinMax(out Xmin, out Xmax, out Ymin, out Ymax);
			fScale = fnCalcScale(W, H, m, Xmin, Xmax, Ymin, Ymax);

			m_DataList.Clear();
			m_DataListNo.Clear();

			Rectangle r = Rectangle.Empty;
			for (i = 0; i < m_cDatas.m_nActiveDataNum; i++)
			{
				m_cDatas.fnGet(i, out bType, out dx, out dy);
				fnChangeDataToPicture(dx, dy, m, fScale, Xmin, Ymin, Ymax, out xp, out yp);
				if (bType)
				{
					// Each marker is a white 6 by 6 square centred on the point, and its rectangle
					// is kept for hit-testing.
					r.X = xp - 3;
					r.Y = yp - 3;
					r.Width = 6;
					r.Height = 6;
					g.FillRectangle(Brushes.White, r);

					m_DataList.Add(r);
					m_DataListNo.Add(i);
				}
			}

			switch (m_n2dType)
			{
				case 0:
					// A fit is drawn only when its call returned FUNC_OK.
					if (m_nErrCode0 == (int)PelvoliaLibErrCode.FUNC_OK)
					{
						fnDrawCrossMark(g, Pens.Yellow, m, fScale, Xmin, Ymin, Ymax, m_tpMean0);
					}
					if (m_nErrCode1 == (int)PelvoliaLibErrCode.FUNC_OK)
					{
						fnDrawCrossMark(g, Pens.Red, m, fScale, Xmin, Ymin, Ymax, m_tpMean1);
					}
					break;

				case 1:
					if (m_nErrCode0 == (int)PelvoliaLibErrCode.FUNC_OK)
					{
						fnDrawLine(g, Pens.Yellow, m, fScale, Xmin, Ymin, Xmax, Ymax, m_tpLine0);
					}
					if (m_nErrCode1 == (int)PelvoliaLibErrCode.FUNC_OK)
					{
						fnDrawLine(g, Pens.Red, m, fScale, Xmin, Ymin, Xmax, Ymax, m_tpLine1);
					}
					break;

				case 2:
					if (m_nErrCode0 == (int)PelvoliaLibErrCode.FUNC_OK)
					{
						fnDrawCircle(g, Pens.Yellow, m, fScale, Xmin, Ymin, Xmax, Ymax, m_tpCircle0);
					}
					if (m_nErrCode1 == (int)PelvoliaLibErrCode.FUNC_OK)
					{
						fnDrawCircle(g, Pens.Red, m, fScale, Xmin, Ymin, Xmax, Ymax, m_tpCircle1);
					}
					break;

				case 3:
					if (m_nErrCode0 == (int)PelvoliaLibErrCode.FUNC_OK)
					{
						fnDrawEllipse(g, Pens.Yellow, m, fScale, Xmin, Ymin, Xmax, Ymax, m_tpEllipse0);
					}
					if (m_nErrCode1 == (int)PelvoliaLibErrCode.FUNC_OK)
					{
						fnDrawEllipse(g, Pens.Red, m, fScale, Xmin, Ymin, Xmax, Ymax, m_tpEllipse1);
					}
					break;

			}


			// The old image is disposed before the new bitmap replaces it, so each redraw does not
			// keep the previous bitmap's resources.
			g.Dispose();

			pictureBox1.Image?.Dispose();
			pictureBox1.Image = bmp;
		}

		/// <summary>
		/// Gets the bounding box of the active points; with no active points it keeps MaxValue and
		/// MinValue as its limits. It always returns true.
		/// </summary>
		bool fnCalcMinMax(out double Xmin, out double Xmax, out double Ymin, out double Ymax)
		{
			int i;

			Xmin = double.MaxValue;
			Ymin = double.MaxValue;
			Xmax = double.MinValue;
			Ymax = double.MinValue;

			bool bType;
			double dx, dy;

			for (i = 0; i < m_cDatas.m_nActiveDataNum; i++)
			{
				m_cDatas.fnGet(i, out bType, out dx, out dy);
				if (bType)
				{
					Xmin = Math.Min(dx, Xmin);
					Ymin = Math.Min(dy, Ymin);
					Xmax = Math.Max(dx, Xmax);
					Ymax = Math.Max(dy, Ymax);
				}
			}

			return true;
		}

		/// <summary>
		/// Uses one scale for both axes so that circles stay round. Example: W=H=500 and m=10 give
		/// 479 usable pixels; an X range of 100 and a Y range of 50 give 4.79 and 9.58, and 4.79 is
		/// used.
		/// </summary>
		float fnCalcScale(int W, int H, int m, double Xmin, double Xmax, double Ymin, double Ymax)
		{
			float fScale;

			double dScaleX, dScaleY;

			// If all points share one X, the double division by zero gives infinity and Math.Min
			// then takes the Y scale.
			dScaleX = (W - 1 - 2 * m) / Math.Abs(Xmax - Xmin);
			dScaleY = (H - 1 - 2 * m) / Math.Abs(Ymax - Ymin);

			fScale = (float)Math.Min(dScaleX, dScaleY);

			return fScale;
		}

		//座標変換
		bool fnChangeDataToPicture(double X, double Y, double m, double s, double Xmin, double Ymin, double Ymax, out int x, out int y)
		{
			double dx;
			double dy;
			// CoodinateType 0 flips Y so that larger Y is drawn higher. Example: s=4.79, m=10,
			// Xmin=0, Ymax=50; the point (100, 50) maps to (489, 10).
			if (Properties.Settings.Default.CoodinateType == 0)
			{
				dx = s * (X - Xmin) + m;
				dy = -(s * (Y - Ymax)) + m;
			}
			else
			{
				dx = s * (X - Xmin) + m;
				dy = s * (Y - Ymin) + m;
			}

			// Adding 0.5 and truncating rounds to the nearest pixel for non-negative coordinates.
			x = (int)(dx + 0.5);
			y = (int)(dy + 0.5);

			return true;
		}

		/// <summary>
		/// Inverse of fnChangeDataToPicture for the same margin, scale and limits, using the same
		/// CoodinateType choice.
		/// </summary>
		bool fnChangePictureToData(int x, int y, double m, double s, double Xmin, double Ymin, double Ymax, out double X, out double Y)
		{
			if (Properties.Settings.Default.CoodinateType == 0)
			{
				X = (x - m) / s + Xmin;
				Y = -(y - m) / s + Ymax;
			}
			else
			{
				X = (x - m) / s + Xmin;
				Y = (y - m) / s + Ymin;
			}
			
			return true;
		}

		private void listBoxAns0_KeyDown(object sender, KeyEventArgs e)
		{
			// Clearing the other list's selection means only one result column is selected at a
			// time.
			listBoxAns1.ClearSelected();

			// Ctrl+C copies the selected lines, each ending in CRLF.
			if (e.KeyCode == Keys.C && e.Control)
			{
				string strClip = "";
				for (int i = 0; i < listBoxAns0.SelectedItems.Count; i++)
				{
					strClip += listBoxAns0.SelectedItems[i] + "\r\n";
				}
				Clipboard.SetText(strClip);
			}
		}

		private void listBoxAns1_KeyDown(object sender, KeyEventArgs e)
		{
			listBoxAns0.ClearSelected();

			if (e.KeyCode == Keys.C && e.Control)
			{
				string strClip = "";
				for (int i = 0; i < listBoxAns1.SelectedItems.Count; i++)
				{
					strClip += listBoxAns1.SelectedItems[i] + "\r\n";
				}

				Clipboard.SetText(strClip);
			}
		}

		private void btnRsltCopy_Click(object sender, System.EventArgs e)
		{

		}

		private void listBoxAns0_MouseDown(object sender, MouseEventArgs e)
		{
			listBoxAns1.ClearSelected();
		}

		private void listBoxAns1_MouseDown(object sender, MouseEventArgs e)
		{
			listBoxAns0.ClearSelected();
		}

		private void pictureBox1_MouseMove(object sender, MouseEventArgs e)
		{
			// データがない場合は何もしない
			if (m_nMinDataCount > m_DataList.Count)
			{
				return;
			}

			int i;
			double dX, dY;
			string strVal, strX, strY;
			bool btype;
			bool bFound = false;

			//マウス座標がマーカーの上に乗ったか
			for (i = 0; i < m_DataList.Count; i++)
			{
				// The first marker containing the cursor wins when markers overlap.
				if (m_DataList[i].Contains(e.Location))
				{
					// The tooltip is rebuilt only when the cursor moves onto a different marker.
					if (m_rectNow != m_DataList[i])
					{
						m_rectNow = m_DataList[i];

						//i = セルのインデックス
						m_cDatas.fnGet(m_DataListNo[i], out btype, out dX, out dY);
						strX = ClsCommon.fnGetStringFormat(dX);
						strY = ClsCommon.fnGetStringFormat(dY);

						strVal = string.Format("{0}:( {1}, {2} )", m_DataListNo[i]+1, strX, strY);
						toolTip1.SetToolTip(this.pictureBox1, strVal);
					}
					bFound = true;
					break;
				}
			}

			//どのデータ上にもない
			if (!bFound)
			{
				// Clearing m_rectNow here and on MouseLeave makes the next entry onto any marker
				// set the tooltip again.
				m_rectNow = Rectangle.Empty;
				toolTip1.SetToolTip(this.pictureBox1, "");
			}
		}

		private void pictureBox1_MouseLeave(object sender, EventArgs e)
		{
			m_rectNow = Rectangle.Empty;
		}

		private void ToolStripMenuItem_AllOn_Click(object sender, EventArgs e)
		{
			fnDataGridViewAllOnOff(true);
		}

		private void ToolStripMenuItem_AllOff_Click(object sender, EventArgs e)
		{
			fnDataGridViewAllOnOff(false);
		}

		private void ToolStripMenuItemSelectOn_Click(object sender, EventArgs e)
		{
			fnDataGridViewSelectOnOff(true);
		}

		private void ToolStripMenuItemSelectOff_Click(object sender, EventArgs e)
		{
			fnDataGridViewSelectOnOff(false);
		}

		void fnDataGridViewAllOnOff(bool bOnOff)
		{
			// Count minus one leaves out the new-entry row; a grid with only that row has nothing
			// to switch.
			int totalRow = dataGridView1.RowCount - 1;
			if (totalRow == 0)
			{
				return;
			}

			//現在のスクロール位置・カレントセルを保存しておく
			int iDisplayedRowIndex = dataGridView1.FirstDisplayedScrollingRowIndex;	//FirstDisplayedRowIndexは見切れてたりすると、1高くなってしまうため
			// The current row and scroll position are saved so they can be restored after the loop
			// moves the current cell.
			int iCurrentCell = dataGridView1.CurrentCell.RowIndex;

			//カレントセルを最終行の1列目に移動する
			dataGridView1.CurrentCell = dataGridView1[0, totalRow];

			//そのあと一発でやるとみえてないのも含めて
			//全行にやってしまうのでFOR
			for (int i = 0; i < totalRow; i++)
			{
				// Only the On/Off cells change; the values stay in the grid until the next Calc or
				// Close stores them in ClsDatas.
				dataGridView1[0, i].Value = bOnOff;
			}

			dataGridView1.CurrentCell = dataGridView1[0, iCurrentCell];
			dataGridView1.FirstDisplayedScrollingRowIndex = iDisplayedRowIndex;
		}

		void fnDataGridViewSelectOnOff(bool bOnOff)
		{
			//ヘッダー行の有無確認
			int totalRow = dataGridView1.RowCount - 1;
			if (totalRow == 0)
			{
				return;
			}

			//現在のスクロール位置を保存しておく
			int iDisplayedRowIndex =
				dataGridView1.FirstDisplayedScrollingRowIndex;

			int i;

			//選択行の行番号を取得
			List<int> cellNoArray = new List<int>();
			// Row indices are gathered before any change, and each row is then marked selected
			// again after its flag is set.
			foreach (DataGridViewRow r in dataGridView1.SelectedRows)
			{
				cellNoArray.Add(r.Index);
			}

			for (i = 0; i < cellNoArray.Count; i++)
			{
				dataGridView1[0, cellNoArray[i]].Value = bOnOff;
				dataGridView1.Rows[cellNoArray[i]].Selected = true;
			}

			// Restores the scroll position saved before the changes.
			dataGridView1.FirstDisplayedScrollingRowIndex = iDisplayedRowIndex;

			btnCalc.Focus(); //DataGridViewからフォーカスを外す
			dataGridView1.Focus(); //再び、DataGridViewにフォーカスを戻す
		}

		private void dataGridView1_CellPainting(object sender, System.Windows.Forms.DataGridViewCellPaintingEventArgs e)
		{
		}

		private void dataGridView1_CellEnter(object sender, DataGridViewCellEventArgs e)
		{
			// Negative indices belong to header cells, which are never restyled.
			if (e.ColumnIndex >= 0 && e.RowIndex >= 0)
			{
				DataGridView dgv = (DataGridView)sender;
				// Paints the entered cell coral, including while it is selected; CellLeave puts
				// the empty style back.
				dgv[e.ColumnIndex, e.RowIndex].Style = mouseCellStyle;
			}
		}

		private void dataGridView1_CellLeave(object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex >= 0 && e.RowIndex >= 0)
			{
				DataGridView dgv = (DataGridView)sender;
				dgv[e.ColumnIndex, e.RowIndex].Style = defaultCellStyle;
			}
		}

		private void dataGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
		}

		//閉じる
		private void btnClose_Click(object sender, EventArgs e)
		{
			int i, num;

			String strX, strY;
			double dX, dY;

			bool flag;

			// Writes every row back to the shared store without validation: a text that does not
			// parse becomes 0 and keeps its On/Off flag; the button's DialogResult OK then closes
			// a modally shown form.
			num = dataGridView1.Rows.Count - 1;
			for (i = 0; i < num; i++)
			{
				strX = (String)dataGridView1[1, i].Value;
				strY = (String)dataGridView1[2, i].Value;

				double.TryParse(strX, out dX);
				double.TryParse(strY, out dY);

				//on/offを読み込んでフラグに
				flag = ClsCommon.fnCheckDataGridViewOnOff(dataGridView1[0, i].Value);
				m_cDatas.fnSet(i, flag, dX, dY);
			}
			m_cDatas.m_nActiveDataNum = num;
		}

		/// <summary>
		/// Draws a cross of DRAW_CROSS_MARK_SIZE pixels each way at the mean point mapped to the
		/// picture.
		/// </summary>
		void fnDrawCrossMark(Graphics g, Pen p, int m, float fScale, double Xmin, double Ymin, double Ymax, PelvoliaOcsDXY tPos)
		{
			int x, y;

			fnChangeDataToPicture(tPos.dX, tPos.dY, m, fScale, Xmin, Ymin, Ymax, out x, out y);

			g.DrawLine(p, x + DRAW_CROSS_MARK_SIZE, y, x - DRAW_CROSS_MARK_SIZE, y);
			g.DrawLine(p, x, y + DRAW_CROSS_MARK_SIZE, x, y - DRAW_CROSS_MARK_SIZE);
		}

		void fnDrawLine(Graphics g, Pen p, int m, float fScale, double Xmin, double Ymin, double Xmax, double Ymax, PelvoliaOcsDABC tLine)
		{
			double x1, y1, x2, y2;

			double dDeg;
			// Atan2(A, -B) is the angle of the line's direction (-B, A); for example y=5 (A=0,
			// B=1, C=-5) gives 180 degrees.
			dDeg = Math.Atan2(tLine.dA, -tLine.dB) * 180 / Math.PI;
			dDeg = Math.Abs(dDeg);

			// Lines within 45 degrees of horizontal are solved for y at Xmin and Xmax, which
			// divides by B; steeper lines are solved for x at Ymin and Ymax, which divides by A.
			// This keeps the divisor at least as large as the other coefficient.
			if (dDeg <= 45.0 || 135.0 <= dDeg)
			{
				x1 = Xmin;
				y1 = (-tLine.dA * x1 - tLine.dC) / tLine.dB;
				x2 = Xmax;
				y2 = (-tLine.dA * x2 - tLine.dC) / tLine.dB;
			}
			else
			{
				y1 = Ymin;
				x1 = (-tLine.dB * y1 - tLine.dC) / tLine.dA;
				y2 = Ymax;
				x2 = (-tLine.dB * y2 - tLine.dC) / tLine.dA;
			}

			int xp1, yp1, xp2, yp2;
			fnChangeDataToPicture(x1, y1, m, fScale, Xmin, Ymin, Ymax, out xp1, out yp1);
			fnChangeDataToPicture(x2, y2, m, fScale, Xmin, Ymin, Ymax, out xp2, out yp2);

			g.DrawLine(p, xp1, yp1, xp2, yp2);
		}

		/// <summary>
		/// Draws a cross at the centre, then the circle. Example: radius 2 at scale 5 gives r=10,
		/// so the centre (100, 100) gives a 21 by 21 box with its corner at (90, 90).
		/// </summary>
		void fnDrawCircle(Graphics g, Pen p, int m, float fScale, double Xmin, double Ymin, double Xmax, double Ymax, PelvoliaOcsDXYR tCircle)
		{
			int cx, cy;
			int dia;

			fnChangeDataToPicture(tCircle.dX, tCircle.dY, m, fScale, Xmin, Ymin, Ymax, out cx, out cy);

			g.DrawLine(p, cx + DRAW_CROSS_MARK_SIZE, cy, cx - DRAW_CROSS_MARK_SIZE, cy);
			g.DrawLine(p, cx, cy + DRAW_CROSS_MARK_SIZE, cx, cy - DRAW_CROSS_MARK_SIZE);

			double r;
			r = tCircle.dR * fScale;

			// DrawEllipse takes the top-left corner and size of the bounding box, so the mapped
			// centre is moved back by the pixel radius.
			cx = (int)(cx - r + 0.5);
			cy = (int)(cy - r + 0.5);
			dia = (int)(r * 2 + 1 + 0.5);

			g.DrawEllipse(p, cx, cy, dia, dia);
		}

		void fnDrawEllipse(Graphics g, Pen p, int m, float fScale, double Xmin, double Ymin, double Xmax, double Ymax, PelvoliaOcsDXYLSQ tEllipse)
		{
			int cx, cy;
			int cw, ch;

			fnChangeDataToPicture(tEllipse.dXo, tEllipse.dYo, m, fScale, Xmin, Ymin, Ymax, out cx, out cy);

			double w, h;

			// dL and dS are treated as semi-axes; each is scaled to pixels and drawn on both sides
			// of the centre.
			w = tEllipse.dL * fScale;
			h = tEllipse.dS * fScale;

			cw = (int)(w + 0.5);
			ch = (int)(h + 0.5);

			// The transform centres drawing on the ellipse and turns it by dQ; it must be reset
			// before anything else uses g. With CoodinateType 0 Y is flipped, so the angle is too.
			g.TranslateTransform(cx, cy);
			g.RotateTransform((float)((Properties.Settings.Default.CoodinateType == 0 ? -1 : 1) * tEllipse.dQ * 180 / Math.PI));

			// The ellipse is drawn at the origin of the rotated frame, with its axes drawn at
			// twice each semi-axis length.
			g.DrawEllipse(p, -cw, -ch, cw * 2 + 1, ch * 2 + 1);
			g.DrawLine(p, -cw * 2, 0, cw * 2, 0);
			g.DrawLine(p, 0, -ch * 2, 0, ch * 2);

			g.ResetTransform();
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Disposes the designer container, which owns the tooltip and the context menu, before the
		/// base form is disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region デザイナで生成されたコード

		/// <summary>
		/// Builds the controls and connects each handler above to its event; the grid columns are
		/// On/Off, X and Y in that order, and the code depends on those indexes.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnCopy = new System.Windows.Forms.Button();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.contextMenuStripOnOff = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItem_AllOn = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_AllOff = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemSelectOn = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemSelectOff = new System.Windows.Forms.ToolStripMenuItem();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnClearAll = new System.Windows.Forms.Button();
            this.btnPaste = new System.Windows.Forms.Button();
            this.btnCalc = new System.Windows.Forms.Button();
            this.btnRsltCopy = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.numericRobustCoef = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.listBoxAns1 = new System.Windows.Forms.ListBox();
            this.listBoxAns0 = new System.Windows.Forms.ListBox();
            this.txtRtnCode1 = new System.Windows.Forms.TextBox();
            this.txtRtnCode0 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtAns1 = new System.Windows.Forms.TextBox();
            this.txtAns0 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnClose = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.contextMenuStripOnOff.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericRobustCoef)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.groupBox1.Controls.Add(this.btnCopy);
            this.groupBox1.Controls.Add(this.dataGridView1);
            this.groupBox1.Controls.Add(this.btnClearAll);
            this.groupBox1.Controls.Add(this.btnPaste);
            this.groupBox1.Location = new System.Drawing.Point(18, 17);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(424, 578);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "データ入力";
            // 
            // btnCopy
            // 
            this.btnCopy.Location = new System.Drawing.Point(12, 87);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(72, 57);
            this.btnCopy.TabIndex = 1;
            this.btnCopy.Text = "コピー";
            this.btnCopy.UseVisualStyleBackColor = true;
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.dataGridView1.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.ContextMenuStrip = this.contextMenuStripOnOff;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3});
            this.dataGridView1.Location = new System.Drawing.Point(96, 26);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowTemplate.Height = 21;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(310, 537);
            this.dataGridView1.StandardTab = true;
            this.dataGridView1.TabIndex = 3;
            this.dataGridView1.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellEnter);
            this.dataGridView1.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridView1_CellFormatting);
            this.dataGridView1.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellLeave);
            this.dataGridView1.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dataGridView1_CellPainting);
            this.dataGridView1.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridView1_CellValidating);
            this.dataGridView1.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dataGridView1_RowPostPaint);
            // 
            // Column1
            // 
            this.Column1.ContextMenuStrip = this.contextMenuStripOnOff;
            this.Column1.FalseValue = "0";
            this.Column1.HeaderText = "On/Off";
            this.Column1.Name = "Column1";
            this.Column1.TrueValue = "1";
            this.Column1.Width = 50;
            // 
            // contextMenuStripOnOff
            // 
            this.contextMenuStripOnOff.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_AllOn,
            this.ToolStripMenuItem_AllOff,
            this.ToolStripMenuItemSelectOn,
            this.ToolStripMenuItemSelectOff});
            this.contextMenuStripOnOff.Name = "contextMenuStripOnOff";
            this.contextMenuStripOnOff.Size = new System.Drawing.Size(124, 92);
            // 
            // ToolStripMenuItem_AllOn
            // 
            this.ToolStripMenuItem_AllOn.Name = "ToolStripMenuItem_AllOn";
            this.ToolStripMenuItem_AllOn.Size = new System.Drawing.Size(123, 22);
            this.ToolStripMenuItem_AllOn.Text = "全てON";
            this.ToolStripMenuItem_AllOn.Click += new System.EventHandler(this.ToolStripMenuItem_AllOn_Click);
            // 
            // ToolStripMenuItem_AllOff
            // 
            this.ToolStripMenuItem_AllOff.Name = "ToolStripMenuItem_AllOff";
            this.ToolStripMenuItem_AllOff.Size = new System.Drawing.Size(123, 22);
            this.ToolStripMenuItem_AllOff.Text = "全てOFF";
            this.ToolStripMenuItem_AllOff.Click += new System.EventHandler(this.ToolStripMenuItem_AllOff_Click);
            // 
            // ToolStripMenuItemSelectOn
            // 
            this.ToolStripMenuItemSelectOn.Name = "ToolStripMenuItemSelectOn";
            this.ToolStripMenuItemSelectOn.Size = new System.Drawing.Size(123, 22);
            this.ToolStripMenuItemSelectOn.Text = "選択ON";
            this.ToolStripMenuItemSelectOn.Click += new System.EventHandler(this.ToolStripMenuItemSelectOn_Click);
            // 
            // ToolStripMenuItemSelectOff
            // 
            this.ToolStripMenuItemSelectOff.Name = "ToolStripMenuItemSelectOff";
            this.ToolStripMenuItemSelectOff.Size = new System.Drawing.Size(123, 22);
            this.ToolStripMenuItemSelectOff.Text = "選択OFF";
            this.ToolStripMenuItemSelectOff.Click += new System.EventHandler(this.ToolStripMenuItemSelectOff_Click);
            // 
            // Column2
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Column2.DefaultCellStyle = dataGridViewCellStyle1;
            this.Column2.HeaderText = "X座標";
            this.Column2.Name = "Column2";
            this.Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column3
            // 
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Column3.DefaultCellStyle = dataGridViewCellStyle2;
            this.Column3.HeaderText = "Ｙ座標";
            this.Column3.Name = "Column3";
            this.Column3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // btnClearAll
            // 
            this.btnClearAll.Location = new System.Drawing.Point(12, 150);
            this.btnClearAll.Name = "btnClearAll";
            this.btnClearAll.Size = new System.Drawing.Size(72, 57);
            this.btnClearAll.TabIndex = 2;
            this.btnClearAll.Text = "全削除";
            this.btnClearAll.UseVisualStyleBackColor = true;
            this.btnClearAll.Click += new System.EventHandler(this.btnClearAll_Click);
            // 
            // btnPaste
            // 
            this.btnPaste.Location = new System.Drawing.Point(12, 24);
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.Size = new System.Drawing.Size(72, 57);
            this.btnPaste.TabIndex = 0;
            this.btnPaste.Text = "貼り付け";
            this.btnPaste.UseVisualStyleBackColor = true;
            this.btnPaste.Click += new System.EventHandler(this.btnPaste_Click);
            // 
            // btnCalc
            // 
            this.btnCalc.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.btnCalc.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnCalc.Location = new System.Drawing.Point(461, 17);
            this.btnCalc.Name = "btnCalc";
            this.btnCalc.Size = new System.Drawing.Size(72, 578);
            this.btnCalc.TabIndex = 2;
            this.btnCalc.Text = "計算\r\n";
            this.btnCalc.UseVisualStyleBackColor = false;
            this.btnCalc.Click += new System.EventHandler(this.btnCalc_Click);
            // 
            // btnRsltCopy
            // 
            this.btnRsltCopy.Location = new System.Drawing.Point(28, 85);
            this.btnRsltCopy.Name = "btnRsltCopy";
            this.btnRsltCopy.Size = new System.Drawing.Size(51, 23);
            this.btnRsltCopy.TabIndex = 12;
            this.btnRsltCopy.Text = "コピー";
            this.btnRsltCopy.UseVisualStyleBackColor = true;
            this.btnRsltCopy.Visible = false;
            this.btnRsltCopy.Click += new System.EventHandler(this.btnRsltCopy_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.numericRobustCoef);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Location = new System.Drawing.Point(18, 599);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(424, 112);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "計算パラメータ";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(16, 61);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(403, 24);
            this.label6.TabIndex = 13;
            this.label6.Text = "この係数の目安は，データのばらつきの標準偏差がσであって，kσ 以上のデータ点を\r\n無" +
    "視したい場合には，この係数 k を入力してください（推奨値：2.7）";
            // 
            // numericRobustCoef
            // 
            this.numericRobustCoef.DecimalPlaces = 1;
            this.numericRobustCoef.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numericRobustCoef.Location = new System.Drawing.Point(135, 28);
            this.numericRobustCoef.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.numericRobustCoef.Name = "numericRobustCoef";
            this.numericRobustCoef.ReadOnly = true;
            this.numericRobustCoef.Size = new System.Drawing.Size(83, 19);
            this.numericRobustCoef.TabIndex = 0;
            this.numericRobustCoef.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericRobustCoef.Value = new decimal(new int[] {
            27,
            0,
            0,
            65536});
            this.numericRobustCoef.ValueChanged += new System.EventHandler(this.numericRobustCoef_ValueChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(16, 30);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(96, 12);
            this.label5.TabIndex = 11;
            this.label5.Text = "ばらつきを表す係数";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.btnRsltCopy);
            this.groupBox3.Controls.Add(this.listBoxAns1);
            this.groupBox3.Controls.Add(this.listBoxAns0);
            this.groupBox3.Controls.Add(this.txtRtnCode1);
            this.groupBox3.Controls.Add(this.txtRtnCode0);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.txtAns1);
            this.groupBox3.Controls.Add(this.txtAns0);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Location = new System.Drawing.Point(550, 557);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(535, 154);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "計算結果";
            // 
            // listBoxAns1
            // 
            this.listBoxAns1.FormattingEnabled = true;
            this.listBoxAns1.ItemHeight = 12;
            this.listBoxAns1.Location = new System.Drawing.Point(314, 39);
            this.listBoxAns1.Name = "listBoxAns1";
            this.listBoxAns1.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxAns1.Size = new System.Drawing.Size(188, 76);
            this.listBoxAns1.TabIndex = 1;
            this.listBoxAns1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBoxAns1_KeyDown);
            this.listBoxAns1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listBoxAns1_MouseDown);
            // 
            // listBoxAns0
            // 
            this.listBoxAns0.FormattingEnabled = true;
            this.listBoxAns0.ItemHeight = 12;
            this.listBoxAns0.Location = new System.Drawing.Point(119, 39);
            this.listBoxAns0.Name = "listBoxAns0";
            this.listBoxAns0.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxAns0.Size = new System.Drawing.Size(188, 76);
            this.listBoxAns0.TabIndex = 0;
            this.listBoxAns0.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBoxAns0_KeyDown);
            this.listBoxAns0.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listBoxAns0_MouseDown);
            // 
            // txtRtnCode1
            // 
            this.txtRtnCode1.Location = new System.Drawing.Point(314, 124);
            this.txtRtnCode1.Name = "txtRtnCode1";
            this.txtRtnCode1.ReadOnly = true;
            this.txtRtnCode1.Size = new System.Drawing.Size(188, 19);
            this.txtRtnCode1.TabIndex = 9;
            this.txtRtnCode1.TabStop = false;
            this.txtRtnCode1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtRtnCode0
            // 
            this.txtRtnCode0.Location = new System.Drawing.Point(119, 124);
            this.txtRtnCode0.Name = "txtRtnCode0";
            this.txtRtnCode0.ReadOnly = true;
            this.txtRtnCode0.Size = new System.Drawing.Size(188, 19);
            this.txtRtnCode0.TabIndex = 6;
            this.txtRtnCode0.TabStop = false;
            this.txtRtnCode0.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(26, 127);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(50, 12);
            this.label4.TabIndex = 8;
            this.label4.Text = "メッセージ";
            // 
            // txtAns1
            // 
            this.txtAns1.Location = new System.Drawing.Point(444, 19);
            this.txtAns1.Multiline = true;
            this.txtAns1.Name = "txtAns1";
            this.txtAns1.ReadOnly = true;
            this.txtAns1.Size = new System.Drawing.Size(51, 17);
            this.txtAns1.TabIndex = 7;
            this.txtAns1.Visible = false;
            // 
            // txtAns0
            // 
            this.txtAns0.Location = new System.Drawing.Point(244, 21);
            this.txtAns0.Multiline = true;
            this.txtAns0.Name = "txtAns0";
            this.txtAns0.ReadOnly = true;
            this.txtAns0.Size = new System.Drawing.Size(63, 17);
            this.txtAns0.TabIndex = 6;
            this.txtAns0.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(26, 70);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "計算結果";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(141, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(97, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "最小二乗法(黄色)";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(337, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "ロバスト推定（赤色）";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Black;
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Cross;
            this.pictureBox1.Location = new System.Drawing.Point(16, 26);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(500, 500);
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.MouseLeave += new System.EventHandler(this.pictureBox1_MouseLeave);
            this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.pictureBox1);
            this.groupBox4.Location = new System.Drawing.Point(550, 17);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(535, 534);
            this.groupBox4.TabIndex = 5;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "グラフィック";
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(1100, 17);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(72, 57);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "閉じる";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // FrmRobust2D_Ave
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1184, 723);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.btnCalc);
            this.Controls.Add(this.groupBox1);
            this.Name = "FrmRobust2D_Ave";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FrmRobust2D_Ave";
            this.Load += new System.EventHandler(this.FrmRobust2D_Ave_Load);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.contextMenuStripOnOff.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericRobustCoef)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// Created in InitializeComponent, it holds the tooltip and context menu, so Dispose
		/// releases them with the form.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnClearAll;
		private System.Windows.Forms.Button btnPaste;
		private System.Windows.Forms.DataGridView dataGridView1;
		private System.Windows.Forms.Button btnCalc;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.NumericUpDown numericRobustCoef;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.TextBox txtAns1;
		private System.Windows.Forms.TextBox txtAns0;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtRtnCode1;
		private System.Windows.Forms.TextBox txtRtnCode0;
		private System.Windows.Forms.ListBox listBoxAns1;
		private System.Windows.Forms.ListBox listBoxAns0;
		private System.Windows.Forms.Button btnRsltCopy;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripOnOff;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_AllOn;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_AllOff;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemSelectOn;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemSelectOff;
		private System.Windows.Forms.Button btnCopy;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.DataGridViewCheckBoxColumn Column1;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
		#endregion
	}
}
