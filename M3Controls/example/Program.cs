using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using M3Controls.Dialogs;

namespace M3Controls.Example
{
	/// <summary>
	/// Shows a WaitingDialog over an owner window while a method works for five seconds. Esc ends
	/// the dialog early; the program ends once the dialog has ended.
	/// </summary>
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			Form owner = new Form { Text = "WaitingDialog example", Size = new Size(800, 600) };
			owner.Shown += delegate
			{
				MethodInvoker work = delegate
				{
					for (int step = 1; step <= 5; step++)
					{
						Console.WriteLine("Step " + step + " of 5");
						Thread.Sleep(1000);
					}
				};
				using (WaitingDialog dialog = new WaitingDialog(owner, "Working", "Five steps of a second each", work, canCancel: true))
				{
					dialog.ShowDialog(owner);
				}
				Console.WriteLine("The dialog has ended");
				owner.Close();
			};
			Application.Run(owner);
		}
	}
}
