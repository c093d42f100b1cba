using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using RobustInspector;
using Xunit;

// The forms share one display and one clipboard.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	static class Ui
	{
		const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

		public static T Get<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, Any).GetValue(o);
		}

		public static void Call(object o, string name, params object[] args)
		{
			o.GetType().GetMethod(name, Any).Invoke(o, args);
		}

		public static void Click(object o, string button)
		{
			Get<Button>(o, button).PerformClick();
		}

		// Clicks a button of FrmMain and runs act on the modal dialog that it opens, then closes the
		// dialog with its 閉じる button as a user does.
		public static void WithDialog(FrmMain main, string button, Action<FrmRobust2D_Ave> act)
		{
			Exception err = null;
			bool opened = false;
			EventHandler idle = null;
			idle = (s, e) =>
			{
				FrmRobust2D_Ave dlg = Application.OpenForms.OfType<FrmRobust2D_Ave>().FirstOrDefault(f => f.Visible);
				if (dlg == null)
				{
					return;
				}
				Application.Idle -= idle;
				opened = true;
				try
				{
					act(dlg);
				}
				catch (Exception ex)
				{
					err = ex;
				}
				Click(dlg, "btnClose");
			};
			Application.Idle += idle;
			Click(main, button);
			Application.Idle -= idle;
			Assert.True(opened);
			if (err != null)
			{
				ExceptionDispatchInfo.Capture(err).Throw();
			}
		}

		public static void WithMain(Action<FrmMain> act)
		{
			using (FrmMain main = new FrmMain())
			{
				main.Show();
				act(main);
			}
		}
	}
}
