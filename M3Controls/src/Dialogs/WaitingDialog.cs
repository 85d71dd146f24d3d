/*
 * A borderless waiting form that runs a supplied delegate on a background thread once it is shown,
 * then disposes itself on the UI thread when the delegate returns. The constructor centres it over
 * its owner. User-initiated closes are refused, so the form ends only through disposal: by the
 * worker, or by Escape when cancelling was allowed. Disposal re-enables the owner.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace M3Controls.Dialogs
{
	public class WaitingDialog : Form
	{
		private readonly MethodInvoker _Method;

		private Thread _Thread;

		private bool _CanCancel;

		private IContainer components;

		private Label labelTitle;

		private Label labelExtra;

		public string Title
		{
			get
			{
				return labelTitle.Text;
			}
			set
			{
				labelTitle.Text = value;
			}
		}

		public WaitingDialog(Form owner, string title, string extra, MethodInvoker method, bool canCancel = false)
		{
			InitializeComponent();
			_Method = method;
			Owner = owner;
			Text = title + " - " + extra;
			labelTitle.Text = title;
			labelExtra.Text = extra;
			ShowInTaskbar = false;
			// Manual is needed because InitializeComponent sets CenterScreen, which would
			// otherwise override the computed Location. Example: an owner at (100,100) sized
			// 800x600 has centre (500,400), so a 485x151 dialog goes to (258,325).
			StartPosition = FormStartPosition.Manual;
			Point centre = new Point(owner.Location.X + owner.Width / 2, owner.Location.Y + owner.Height / 2);
			Location = new Point(centre.X - Width / 2, centre.Y - Height / 2);
			_CanCancel = canCancel;
			if (canCancel)
			{
				labelExtra.Text += "\nPress ESC to cancel";
			}
		}

		private static void InvokeMethod(Control control, MethodInvoker method)
		{
			// When called from the worker thread, Dispose is queued onto the UI thread without
			// blocking the worker.
			if (control.InvokeRequired)
			{
				control.BeginInvoke(method);
			}
			else
			{
				method();
			}
		}

		private void WaitingDialog_Shown(object sender, EventArgs e)
		{
			ControlBox = false;
			_Thread = new Thread((ThreadStart)delegate
			{
				_Method();
				InvokeMethod(this, Dispose);
			});
			_Thread.Start();
		}

		private void WaitingDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Only user closes are cancelled; Dispose still removes the form.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
			}
		}

		private void labelExtra_Paint(object sender, PaintEventArgs e)
		{
			// Label has already drawn its own text before raising Paint, so Clear wipes it before
			// the centred, non-antialiased redraw.
			e.Graphics.Clear(labelExtra.BackColor);
			using (StringFormat stringFormat = new StringFormat())
			{
				using (SolidBrush brush = new SolidBrush(labelExtra.ForeColor))
				{
					stringFormat.Alignment = StringAlignment.Center;
					stringFormat.LineAlignment = StringAlignment.Center;
					e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;
					e.Graphics.DrawString(labelExtra.Text, labelExtra.Font, brush, labelExtra.ClientRectangle, stringFormat);
				}
			}
		}

		private void labelTitle_Paint(object sender, PaintEventArgs e)
		{
			e.Graphics.Clear(labelTitle.BackColor);
			using (StringFormat stringFormat = new StringFormat())
			{
				using (SolidBrush brush = new SolidBrush(labelTitle.ForeColor))
				{
					stringFormat.Alignment = StringAlignment.Center;
					stringFormat.LineAlignment = StringAlignment.Center;
					e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;
					e.Graphics.DrawString(labelTitle.Text, labelTitle.Font, brush, labelTitle.ClientRectangle, stringFormat);
				}
			}
		}

		private void WaitingDialog_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape && _CanCancel)
			{
				_Thread.Abort();
				Dispose();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			// Mono re-enables the owner only when a modal form closes, not when it is disposed.
			if (disposing && Owner != null)
			{
				Owner.Enabled = true;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// KeyPreview lets the form see Escape even while a label has focus.
		/// </summary>
		private void InitializeComponent()
		{
			labelTitle = new Label();
			labelExtra = new Label();
			SuspendLayout();
			labelTitle.Dock = DockStyle.Top;
			labelTitle.Font = new Font("Segoe UI", 24f, FontStyle.Regular, GraphicsUnit.Point, 0);
			labelTitle.Location = new Point(0, 0);
			labelTitle.Name = "labelTitle";
			labelTitle.Size = new Size(485, 98);
			labelTitle.TabIndex = 0;
			labelTitle.Text = "label1";
			labelTitle.TextAlign = ContentAlignment.MiddleCenter;
			labelTitle.Paint += labelTitle_Paint;
			labelExtra.Dock = DockStyle.Bottom;
			labelExtra.Location = new Point(0, 98);
			labelExtra.Name = "labelExtra";
			labelExtra.Size = new Size(485, 53);
			labelExtra.TabIndex = 1;
			labelExtra.Text = "label2";
			labelExtra.TextAlign = ContentAlignment.MiddleCenter;
			labelExtra.Paint += labelExtra_Paint;
			AutoScaleDimensions = new SizeF(7f, 17f);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = SystemColors.Window;
			ClientSize = new Size(485, 151);
			Controls.Add(labelExtra);
			Controls.Add(labelTitle);
			Font = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			FormBorderStyle = FormBorderStyle.None;
			KeyPreview = true;
			Margin = new Padding(4);
			Name = "WaitingDialog";
			StartPosition = FormStartPosition.CenterScreen;
			Text = "WaitingDialog";
			TransparencyKey = Color.Magenta;
			FormClosing += WaitingDialog_FormClosing;
			Shown += WaitingDialog_Shown;
			KeyDown += WaitingDialog_KeyDown;
			ResumeLayout(false);
		}
	}
}
