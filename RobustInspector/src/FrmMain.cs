/*
 * Main window holding one ClsDatas row buffer per 2D fit type: index 0 is the mean, 1 the line, 2
 * the circle and 3 the ellipse, the same order as MIN_DATA_COUNT_2D. Each button handler passes
 * its index to fnShow2D. fnShow2D opens FrmRobust2D_Ave modally with that type's buffer and
 * minimum point count. The buffers are created once in the constructor and are never replaced.
 */
using System;
using System.Windows.Forms;

namespace RobustInspector
{
	/// <summary>
	/// Main window: opens FrmRobust2D_Ave for each 2D fit type and keeps each type's rows between
	/// openings.
	/// </summary>
	public class FrmMain : System.Windows.Forms.Form
	{
		public const int MAX_DATA_NUM = 1000;

		//平均値・直線・円・惰円の最小データ数
		private static readonly int[] MIN_DATA_COUNT_2D = { 1, 2, 3, 5 };

		/// <summary>
		/// Indexed by fit type; its length follows MIN_DATA_COUNT_2D.
		/// </summary>
		private ClsDatas[] m_cDatas2D;

		public FrmMain()
		{
			InitializeComponent();

			// Sized from the minimum-count table, so adding a fit type means adding a count there
			// and a button handler passing the new index.
			m_cDatas2D = new ClsDatas[MIN_DATA_COUNT_2D.Length];
			for (int i = 0; i < m_cDatas2D.Length; i++)
			{
				m_cDatas2D[i] = new ClsDatas(MAX_DATA_NUM);
			}
		}

		/// <summary>
		/// n2dType must be 0 to 3; any other value throws IndexOutOfRangeException on the array
		/// lookups.
		/// </summary>
		void fnShow2D(int n2dType)
		{
			// ShowDialog blocks until the dialog closes, and the using block then disposes the
			// dialog; the buffer stays in m_cDatas2D for the next opening.
			using (FrmRobust2D_Ave frm = new FrmRobust2D_Ave(n2dType, m_cDatas2D[n2dType], MIN_DATA_COUNT_2D[n2dType]))
			{
				frm.ShowDialog(this);
			}
		}

		private void btn2D_Ave_Click(object sender, EventArgs e)
		{
			fnShow2D(0);
		}

		private void btn2D_Line_Click(object sender, EventArgs e)
		{
			fnShow2D(1);
		}

		private void btn2D_Circle_Click(object sender, EventArgs e)
		{
			fnShow2D(2);
		}

		private void btn2D_Ellipse_Click(object sender, EventArgs e)
		{
			fnShow2D(3);
		}

		#region Windows Form Designer generated code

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

		private void InitializeComponent()
		{
			this.groupBox2D = new System.Windows.Forms.GroupBox();
			this.btn2D_Ave = new System.Windows.Forms.Button();
			this.btn2D_Line = new System.Windows.Forms.Button();
			this.btn2D_Circle = new System.Windows.Forms.Button();
			this.btn2D_Ellipse = new System.Windows.Forms.Button();
			this.groupBox2D.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox2D
			// 
			this.groupBox2D.Controls.Add(this.btn2D_Ave);
			this.groupBox2D.Controls.Add(this.btn2D_Line);
			this.groupBox2D.Controls.Add(this.btn2D_Circle);
			this.groupBox2D.Controls.Add(this.btn2D_Ellipse);
			this.groupBox2D.Location = new System.Drawing.Point(12, 12);
			this.groupBox2D.Name = "groupBox2D";
			this.groupBox2D.Size = new System.Drawing.Size(220, 190);
			this.groupBox2D.TabIndex = 0;
			this.groupBox2D.TabStop = false;
			this.groupBox2D.Text = "２次元";
			// 
			// btn2D_Ave
			// 
			this.btn2D_Ave.Location = new System.Drawing.Point(16, 24);
			this.btn2D_Ave.Name = "btn2D_Ave";
			this.btn2D_Ave.Size = new System.Drawing.Size(188, 33);
			this.btn2D_Ave.TabIndex = 0;
			this.btn2D_Ave.Text = "点群の平均値";
			this.btn2D_Ave.UseVisualStyleBackColor = true;
			this.btn2D_Ave.Click += new System.EventHandler(this.btn2D_Ave_Click);
			// 
			// btn2D_Line
			// 
			this.btn2D_Line.Location = new System.Drawing.Point(16, 63);
			this.btn2D_Line.Name = "btn2D_Line";
			this.btn2D_Line.Size = new System.Drawing.Size(188, 33);
			this.btn2D_Line.TabIndex = 1;
			this.btn2D_Line.Text = "平面上の直線近似";
			this.btn2D_Line.UseVisualStyleBackColor = true;
			this.btn2D_Line.Click += new System.EventHandler(this.btn2D_Line_Click);
			// 
			// btn2D_Circle
			// 
			this.btn2D_Circle.Location = new System.Drawing.Point(16, 102);
			this.btn2D_Circle.Name = "btn2D_Circle";
			this.btn2D_Circle.Size = new System.Drawing.Size(188, 33);
			this.btn2D_Circle.TabIndex = 2;
			this.btn2D_Circle.Text = "円近似";
			this.btn2D_Circle.UseVisualStyleBackColor = true;
			this.btn2D_Circle.Click += new System.EventHandler(this.btn2D_Circle_Click);
			// 
			// btn2D_Ellipse
			// 
			this.btn2D_Ellipse.Location = new System.Drawing.Point(16, 141);
			this.btn2D_Ellipse.Name = "btn2D_Ellipse";
			this.btn2D_Ellipse.Size = new System.Drawing.Size(188, 33);
			this.btn2D_Ellipse.TabIndex = 3;
			this.btn2D_Ellipse.Text = "惰円近似";
			this.btn2D_Ellipse.UseVisualStyleBackColor = true;
			this.btn2D_Ellipse.Click += new System.EventHandler(this.btn2D_Ellipse_Click);
			// 
			// FrmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(244, 214);
			this.Controls.Add(this.groupBox2D);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "FrmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "RobustInspector";
			this.groupBox2D.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox groupBox2D;
		private System.Windows.Forms.Button btn2D_Ave;
		private System.Windows.Forms.Button btn2D_Line;
		private System.Windows.Forms.Button btn2D_Circle;
		private System.Windows.Forms.Button btn2D_Ellipse;
	}
}
