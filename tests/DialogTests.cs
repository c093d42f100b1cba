/*
 * Drives FrmRobust2D_Ave through the Ui helpers, with FrmMain opening each dialog. Points reach
 * the dialog as clipboard text through the paste button. The tests then click Calc and read the
 * two result lists, the plot bitmap and the marker rectangles. Expected least-squares values come
 * from calling pelvoliaFit directly with mode 0. Other tests cover grid typing and validation, the
 * on/off menu, copying, tooltips, and the Y orientation setting.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CyroMex;
using CyroMex.Fit;
using RobustInspector;
using RobustInspector.Properties;
using Xunit;

namespace Tests
{
	public class DialogTests
	{
		static readonly string[] Buttons = { "btn2D_Ave", "btn2D_Line", "btn2D_Circle", "btn2D_Ellipse" };

		// n points of the ellipse at (cx, cy), semi-axes a, b, major axis at q rad, then more points.
		static PelvoliaOcsDXY[] EllipsePoints(double cx, double cy, double a, double b, double q, int n, params double[] more)
		{
			// Point i sits at angle 2πi/n on the axis-aligned ellipse, is rotated by q, then moved
			// to (cx, cy); the extra values are appended as further x, y pairs.
			return Xy(Enumerable.Range(0, n).SelectMany(i =>
			{
				double t = 2 * Math.PI * i / n, x = a * Math.Cos(t), y = b * Math.Sin(t);
				return new[] { cx + x * Math.Cos(q) - y * Math.Sin(q), cy + x * Math.Sin(q) + y * Math.Cos(q) };
			}).Concat(more).ToArray());
		}

		static PelvoliaOcsDXY[] Xy(double[] v)
		{
			// Integer division drops a trailing unpaired value.
			return Enumerable.Range(0, v.Length / 2).Select(i => new PelvoliaOcsDXY { dX = v[2 * i], dY = v[2 * i + 1] }).ToArray();
		}

		static string Text(PelvoliaOcsDXY[] points)
		{
			// The "R" format round-trips each double, so pasting gives the dialog exactly these
			// values; there is one line per point, with a tab between x and y.
			return string.Join("\r\n", points.Select(p => p.dX.ToString("R") + "\t" + p.dY.ToString("R")));
		}

		// What the dialog's least-squares list must show for these points.
		static double[] LeastSquares(int type, PelvoliaOcsDXY[] p)
		{
			PelvoliaOcsDXY m = new PelvoliaOcsDXY();
			PelvoliaOcsDABC l = new PelvoliaOcsDABC();
			PelvoliaOcsDXYR c = new PelvoliaOcsDXYR();
			PelvoliaOcsDXYLSQ e = new PelvoliaOcsDXYLSQ();
			switch (type)
			{
				// Return codes are ignored; the ellipse angle is turned from radians to degrees,
				// as the test expects the list to show it.
				case 0: pelvoliaFit.Mean2dim(p.Length, p, 0, 2.7, ref m); return new[] { m.dX, m.dY };
				case 1: pelvoliaFit.Line(p.Length, p, 0, 2.7, ref l); return new[] { l.dA, l.dB, l.dC };
				case 2: pelvoliaFit.Circle(p.Length, p, 0, 2.7, ref c); return new[] { c.dX, c.dY, c.dR };
				default: pelvoliaFit.Ellipse(p.Length, p, 0, 2.7, ref e); return new[] { e.dXo, e.dYo, e.dL, e.dS, e.dQ * 180 / Math.PI };
			}
		}

		static void Paste(FrmRobust2D_Ave dlg, string text)
		{
			Clipboard.SetText(text);
			Ui.Click(dlg, "btnPaste");
		}

		static string[] Numbers(ListBox list)
		{
			// Keeps only lines containing the full-width colon and takes the text after the last
			// one, which is the value part of a "label：value" line.
			return list.Items.Cast<string>().Where(s => s.Contains("：")).Select(s => s.Substring(s.LastIndexOf('：') + 1)).ToArray();
		}

		static bool HasColor(Bitmap bmp, Rectangle r, Color c)
		{
			// Clipping to the bitmap keeps GetPixel in bounds for markers that reach past the
			// image edge.
			r.Intersect(new Rectangle(Point.Empty, bmp.Size));
			for (int y = r.Top; y < r.Bottom; y++)
			{
				for (int x = r.Left; x < r.Right; x++)
				{
					if (bmp.GetPixel(x, y).ToArgb() == c.ToArgb())
					{
						return true;
					}
				}
			}
			return false;
		}

		static bool[] Checks(DataGridView grid)
		{
			// RowCount - 1 leaves out the grid's trailing new-entry row.
			return Enumerable.Range(0, grid.RowCount - 1).Select(i => ClsCommon.fnCheckDataGridViewOnOff(grid[0, i].Value)).ToArray();
		}

		// Points of each shape with one outlier that drags least squares; the robust fit is the shape.
		public static IEnumerable<object[]> Shapes()
		{
			// Eight points on a unit circle round (10, 20) average exactly (10, 20); the point
			// (40, 60) pulls the least-squares mean away.
			yield return new object[] { 0, EllipsePoints(10, 20, 1, 1, 0, 8, 40, 60), new[] { 10.0, 20 } };
			// Points on y = 2x + 1 for x = 0 to 4, plus (2, -10); the expected robust line is -2x
			// + y - 1 = 0, scaled so that A² + B² = 1.
			yield return new object[] { 1, Xy(new double[] { 0, 1, 1, 3, 2, 5, 3, 7, 4, 9, 2, -10 }), new[] { -2 / Math.Sqrt(5), 1 / Math.Sqrt(5), -1 / Math.Sqrt(5) } };
			// Twelve points on the radius-5 circle at (3, -2), with (12, 6) as the outlier.
			yield return new object[] { 2, EllipsePoints(3, -2, 5, 5, 0, 12, 12, 6), new[] { 3.0, -2, 5 } };
			// A 40 by 20 ellipse at (100, 50) turned by π/6; the expected angle is 30 because the
			// list shows degrees.
			yield return new object[] { 3, EllipsePoints(100, 50, 40, 20, Math.PI / 6, 16, 150, 40), new[] { 100.0, 50, 40, 20, 30 } };
		}

		[Theory, MemberData(nameof(Shapes))]
		public void CalcShowsBothFitsOfThePastedPoints(int type, PelvoliaOcsDXY[] points, double[] robust)
		{
			Ui.WithMain(main => Ui.WithDialog(main, Buttons[type], dlg =>
			{
				Paste(dlg, Text(points));
				Ui.Click(dlg, "btnCalc");

				Assert.Equal("正常終了", Ui.Get<TextBox>(dlg, "txtRtnCode0").Text);
				Assert.Equal("正常終了", Ui.Get<TextBox>(dlg, "txtRtnCode1").Text);
				string[] ls = Numbers(Ui.Get<ListBox>(dlg, "listBoxAns0"));
				string[] rb = Numbers(Ui.Get<ListBox>(dlg, "listBoxAns1"));
				// Both sides go through fnGetStringFormat, so the match is at the displayed
				// digits.
				Assert.Equal(robust.Select(ClsCommon.fnGetStringFormat), rb);
				Assert.Equal(LeastSquares(type, points).Select(ClsCommon.fnGetStringFormat), ls);
				// The outlier must make the two fits show different values, or the case would not
				// tell them apart.
				Assert.NotEqual(rb, ls);

				Bitmap bmp = (Bitmap)Ui.Get<PictureBox>(dlg, "pictureBox1").Image;
				Rectangle all = new Rectangle(Point.Empty, bmp.Size);
				Assert.True(HasColor(bmp, all, Color.Yellow));
				Assert.True(HasColor(bmp, all, Color.Red));
				// The test expects one marker rectangle per pasted point, with white pixels inside
				// the first marker.
				List<Rectangle> markers = Ui.Get<List<Rectangle>>(dlg, "m_DataList");
				Assert.Equal(points.Length, markers.Count);
				Assert.True(HasColor(bmp, markers[0], Color.White));
			}));
		}

		[Fact]
		public void CloseAndReopenKeepRowsAndCheckStates()
		{
			Ui.WithMain(main =>
			{
				Ui.WithDialog(main, "btn2D_Circle", dlg =>
				{
					// The test expects three rows: two plain numbers give a checked row, a leading
					// False unchecks the row, and a comma separator is accepted too.
					Paste(dlg, "1\t2\r\nFalse\t3\t4\r\n5,6");
					Assert.Equal(new[] { true, false, true }, Checks(Ui.Get<DataGridView>(dlg, "dataGridView1")));
				});
				Ui.WithDialog(main, "btn2D_Circle", dlg =>
				{
					DataGridView grid = Ui.Get<DataGridView>(dlg, "dataGridView1");
					Assert.Equal(new[] { true, false, true }, Checks(grid));
					// Coordinates are read back as strings, as they were pasted.
					Assert.Equal(new object[] { "3", "4" }, new[] { grid[1, 1].Value, grid[2, 1].Value });
				});
				// The line dialog has its own buffer, so only the new-entry row is present.
				Ui.WithDialog(main, "btn2D_Line", dlg => Assert.Equal(1, Ui.Get<DataGridView>(dlg, "dataGridView1").RowCount));
			});
		}

		static bool Type(DataGridView grid, int col, int row, string text)
		{
			// Simulates typing: selects the cell, opens its editor, sets the text and commits;
			// DataGridView.EndEdit returns false when the commit fails.
			grid.CurrentCell = grid[col, row];
			grid.BeginEdit(true);
			grid.EditingControl.Text = text;
			return grid.EndEdit();
		}

		[Fact]
		public void TypedCellsAreValidatedAndSwitchTheirRowOn()
		{
			Ui.WithMain(main => Ui.WithDialog(main, "btn2D_Ave", dlg =>
			{
				DataGridView grid = Ui.Get<DataGridView>(dlg, "dataGridView1");
				// Non-numeric text is refused; the cancel and the second EndEdit leave edit mode
				// before the next cell is typed.
				Assert.False(Type(grid, 1, 0, "abc"));
				grid.CancelEdit();
				grid.EndEdit();
				Assert.True(Type(grid, 1, 0, "1.5"));
				Assert.True(Type(grid, 2, 0, "2"));
				// The pasted row starts unchecked, so the final all-true check shows that typing a
				// valid value switched it on.
				Paste(dlg, "False\t3\t4");
				// An empty cell is refused as well.
				Assert.False(Type(grid, 2, 1, ""));
				grid.CancelEdit();
				grid.EndEdit();
				// Exponent notation is accepted and kept as typed rather than reformatted.
				Assert.True(Type(grid, 2, 1, "-4e1"));
				Assert.Equal(new[] { true, true }, Checks(grid));
				Assert.Equal(new object[] { "1.5", "2", "-4e1" }, new[] { grid[1, 0].Value, grid[2, 0].Value, grid[2, 1].Value });
			}));
		}

		[Fact]
		public void OnOffMenuSwitchesAllOrSelectedRows()
		{
			Ui.WithMain(main => Ui.WithDialog(main, "btn2D_Ave", dlg =>
			{
				DataGridView grid = Ui.Get<DataGridView>(dlg, "dataGridView1");
				Paste(dlg, "1\t1\r\n2\t2\r\n3\t3\r\n4\t4");
				grid.CurrentCell = grid[1, 0];
				// AllOff clears every row, though only one cell is current.
				Ui.Get<ToolStripMenuItem>(dlg, "ToolStripMenuItem_AllOff").PerformClick();
				Assert.Equal(new[] { false, false, false, false }, Checks(grid));
				grid.ClearSelection();
				grid.Rows[1].Selected = true;
				grid.Rows[3].Selected = true;
				// SelectOn and SelectOff act only on the selected rows, here rows 1 and 3.
				Ui.Get<ToolStripMenuItem>(dlg, "ToolStripMenuItemSelectOn").PerformClick();
				Assert.Equal(new[] { false, true, false, true }, Checks(grid));
				grid.ClearSelection();
				grid.Rows[3].Selected = true;
				Ui.Get<ToolStripMenuItem>(dlg, "ToolStripMenuItemSelectOff").PerformClick();
				Assert.Equal(new[] { false, true, false, false }, Checks(grid));
				Ui.Get<ToolStripMenuItem>(dlg, "ToolStripMenuItem_AllOn").PerformClick();
				Assert.Equal(new[] { true, true, true, true }, Checks(grid));
			}));
		}

		[Fact]
		public void ResultsCopyTooltipAndRobustCoefficient()
		{
			Ui.WithMain(main => Ui.WithDialog(main, "btn2D_Ave", dlg =>
			{
				// The mean of 0 to 5 is 2.5; with 30 added, least squares gives 45/7, about 6.43,
				// so 2.500 shows that the robust fit left 30 out.
				Paste(dlg, "0\t0\r\n1\t0\r\n2\t0\r\n3\t0\r\n4\t0\r\n5\t0\r\n30\t0");
				Ui.Click(dlg, "btnCalc");
				ListBox ans0 = Ui.Get<ListBox>(dlg, "listBoxAns0"), ans1 = Ui.Get<ListBox>(dlg, "listBoxAns1");
				Assert.Equal("Ｘ座標：2.500", ans1.Items[0]);

				// Ctrl+C copies the selected lines of one list and clears the other's selection.
				ans0.SetSelected(0, true);
				ans1.SetSelected(0, true);
				ans1.SetSelected(1, true);
				Ui.Call(dlg, "listBoxAns1_KeyDown", ans1, new KeyEventArgs(Keys.Control | Keys.C));
				// Each copied line ends in CRLF, the last one included.
				Assert.Equal("Ｘ座標：2.500\r\nＹ座標：0.000\r\n", Clipboard.GetText());
				Assert.Empty(ans0.SelectedItems);

				// The tooltip over the last marker names its row and coordinates.
				PictureBox pic = Ui.Get<PictureBox>(dlg, "pictureBox1");
				// Index 6 is the seventh point, (30, 0); the tooltip is expected to number rows
				// from 1, hence "7".
				Rectangle marker = Ui.Get<List<Rectangle>>(dlg, "m_DataList")[6];
				// The +3 offset moves the pointer inside the marker rather than onto its corner.
				Point at = new Point(marker.X + 3, marker.Y + 3);
				Ui.Call(dlg, "pictureBox1_MouseMove", pic, new MouseEventArgs(MouseButtons.None, 0, at.X, at.Y, 0));
				Assert.Equal("7:( 30.000, 0.000 )", Ui.Get<ToolTip>(dlg, "toolTip1").GetToolTip(pic));

				// A wide coefficient keeps the outlier in the robust fit.
				Ui.Get<NumericUpDown>(dlg, "numericRobustCoef").Value = 20;
				Ui.Click(dlg, "btnCalc");
				Assert.NotEqual("Ｘ座標：2.500", ans1.Items[0]);
			}));
		}

		[Fact]
		public void EllipseIsDrawnThroughItsPointsWithEitherYOrientation()
		{
			try
			{
				Ui.WithMain(main => Ui.WithDialog(main, "btn2D_Ellipse", dlg =>
				{
					// The second point is the highest, the tenth the lowest.
					Paste(dlg, Text(EllipsePoints(0, 0, 40, 20, Math.PI / 3, 16)));
					foreach (int coordinate in new[] { 0, 1 })
					{
						// Values 0 and 1 of this setting are tried in turn; with 0 the highest
						// point, index 1, must be drawn above index 9, with 1 below it.
						Settings.Default["CoodinateType"] = coordinate;
						Ui.Click(dlg, "btnCalc");
						Bitmap bmp = (Bitmap)Ui.Get<PictureBox>(dlg, "pictureBox1").Image;
						List<Rectangle> markers = Ui.Get<List<Rectangle>>(dlg, "m_DataList");
						foreach (Rectangle r in markers)
						{
							// Inflating by one pixel lets a red curve passing just outside a
							// marker's edge still count.
							Assert.True(HasColor(bmp, Rectangle.Inflate(r, 1, 1), Color.Red));
						}
						Assert.Equal(coordinate == 0, markers[1].Y < markers[9].Y);
					}
				}));
			}
			finally
			{
				// Restored so later tests draw with the default orientation.
				Settings.Default["CoodinateType"] = 0;
			}
		}
	}
}
