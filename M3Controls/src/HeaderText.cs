using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace M3Controls
{
	/// <summary>
	/// A header that paints its Text over a gradient from GradientColor to BackColor, with a line of
	/// BottomLineHeight pixels in GradientColor along its bottom. While Animate is true the gradient
	/// moves slowly from left to right.
	/// </summary>
	public class HeaderText : Control
	{
		private readonly Timer _Timer = new Timer { Interval = 40 };

		private Color _GradientColor = Color.RoyalBlue;

		private int _BottomLineHeight = 1;

		private int _Offset;

		public HeaderText()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			_Timer.Tick += delegate
			{
				_Offset = (_Offset + 4) % Math.Max(1, 2 * Width);
				Invalidate();
			};
		}

		public bool Animate
		{
			get => _Timer.Enabled;
			set
			{
				_Timer.Enabled = value;
				_Offset = 0;
				Invalidate();
			}
		}

		public int BottomLineHeight { get => _BottomLineHeight; set { _BottomLineHeight = value; Invalidate(); } }

		public Color GradientColor { get => _GradientColor; set { _GradientColor = value; Invalidate(); } }

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (Width <= 0 || Height <= 0)
			{
				return;
			}
			// The brush spans the width and is tiled flipped, so shifting it by _Offset moves the
			// gradient without a seam.
			Rectangle gradient = new Rectangle(_Offset, 0, Width, Height);
			using (LinearGradientBrush brush = new LinearGradientBrush(gradient, _GradientColor, BackColor, LinearGradientMode.Horizontal) { WrapMode = WrapMode.TileFlipX })
			{
				e.Graphics.FillRectangle(brush, ClientRectangle);
			}
			using (SolidBrush line = new SolidBrush(_GradientColor))
			{
				e.Graphics.FillRectangle(line, 0, Height - _BottomLineHeight, Width, _BottomLineHeight);
			}
			Rectangle text = new Rectangle(Margin.Left, 0, Width - Margin.Horizontal, Height - _BottomLineHeight);
			TextRenderer.DrawText(e.Graphics, Text, Font, text, ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_Timer.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
