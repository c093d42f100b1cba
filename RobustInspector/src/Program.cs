/*
 * Entry point: sets up WinForms rendering and loads the license through clsLoadSave_SecretData.
 * When bLicense is still false after loading, it shows an error box and returns without creating
 * FrmMain.
 */
using System;
using System.Windows.Forms;

namespace RobustInspector
{
	static class Program
	{
		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			//ライセンスの読み込み
			ClsLicense cLicense = new ClsLicense();
			clsLoadSave_SecretData cLoadSave = new clsLoadSave_SecretData();
			cLoadSave.fnLoad(ref cLicense);

			if (!cLicense.bLicense)
			{
				MessageBox.Show("ライセンスが確認できません。", "エラー",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				return;
			}

			Application.Run(new FrmMain());
		}
	}
}
