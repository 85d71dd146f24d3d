/*
 * Draws an info panel by hand. Every property setter goes through Set, which stores the value and
 * then repaints, posting Invalidate to the control's own thread when it is called from another
 * thread. The mouse overrides flip _Hovered and _Pressed, which OnPaint reads to pick the
 * background. OnPaint lays out the image, the two top texts, the bottom text and the optional bar
 * from Gap and ImageSize, and it records where the top texts landed, so BoundsTextLeft and
 * BoundsTextRight are only current after a paint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace M3Controls.InfoPanels
{
	/// <summary>
	/// A panel with an image on its left, TextLeft and TextRight on its top line, TextBottom under
	/// them and a progress bar of ProgressValue out of Maximum along its bottom. Its properties may
	/// be set from any thread; the panel then repaints on its own thread.
	/// </summary>
	public class MultiInfoPanel : Control
	{
		private const int Gap = 5;

		private const int ProgressHeight = 8;

		/// <summary>
		/// An empty color, the default, means the panel has no pressed color, and OnPaint then
		/// falls back to HoverColor or BackColor.
		/// </summary>
		private Color _ClickedColor;

		private Color _HoverColor;

		private bool _DrawBorder;

		private Image _Image;

		private int _ImageSize = 32;

		private int _Maximum = 100;

		private int _ProgressValue;

		private bool _ProgressVisible;

		private string _TextBottom = string.Empty;

		private string _TextLeft = string.Empty;

		private string _TextRight = string.Empty;

		private bool _Truncate;

		private bool _Hovered;

		private bool _Pressed;

		public MultiInfoPanel()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
		}

		/// <summary>Where TextLeft was last drawn.</summary>
		public Rectangle BoundsTextLeft { get; set; }

		/// <summary>Where TextRight was last drawn.</summary>
		public Rectangle BoundsTextRight { get; set; }

		public Color ClickedColor { get => _ClickedColor; set => Set(ref _ClickedColor, value); }

		public Color HoverColor { get => _HoverColor; set => Set(ref _HoverColor, value); }

		public bool DrawBorder { get => _DrawBorder; set => Set(ref _DrawBorder, value); }

		public Image Image { get => _Image; set => Set(ref _Image, value); }

		public int ImageSize { get => _ImageSize; set => Set(ref _ImageSize, value); }

		public int Maximum { get => _Maximum; set => Set(ref _Maximum, value); }

		public int ProgressValue { get => _ProgressValue; set => Set(ref _ProgressValue, value); }

		public bool ProgressVisible { get => _ProgressVisible; set => Set(ref _ProgressVisible, value); }

		public string TextBottom { get => _TextBottom; set => Set(ref _TextBottom, value); }

		public string TextLeft { get => _TextLeft; set => Set(ref _TextLeft, value); }

		public string TextRight { get => _TextRight; set => Set(ref _TextRight, value); }

		/// <summary>Whether TextLeft is cut short with an ellipsis where it would reach TextRight.</summary>
		public bool Truncate { get => _Truncate; set => Set(ref _Truncate, value); }

		/// <summary>
		/// The field is written at once on the calling thread; only the repaint is queued with
		/// BeginInvoke, which does not wait for it.
		/// </summary>
		private void Set<T>(ref T field, T value)
		{
			field = value;
			if (InvokeRequired)
			{
				BeginInvoke((MethodInvoker)Invalidate);
			}
			else
			{
				Invalidate();
			}
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			_Hovered = true;
			Invalidate();
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			_Hovered = false;
			// Leaving also clears the pressed state, so a button still held as the pointer leaves
			// does not keep the pressed color.
			_Pressed = false;
			Invalidate();
			base.OnMouseLeave(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			_Pressed = true;
			Invalidate();
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			_Pressed = false;
			Invalidate();
			base.OnMouseUp(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			// Pressed takes precedence over hovered, and each applies only when its color is set;
			// e.g. pressed with an empty ClickedColor and hovered with a set HoverColor paints
			// HoverColor.
			Color back = (_Pressed && !_ClickedColor.IsEmpty) ? _ClickedColor : ((_Hovered && !_HoverColor.IsEmpty) ? _HoverColor : BackColor);
			g.Clear(back);
			if (_Image != null)
			{
				g.DrawImage(_Image, Gap, (Height - _ImageSize) / 2, _ImageSize, _ImageSize);
			}
			// Texts start after the image column whether or not an image is set, so ImageSize
			// reserves room even when Image is null.
			int left = Gap + _ImageSize;
			int right = Width - 2 * Gap;
			Size sizeRight = TextRenderer.MeasureText(_TextRight, Font);
			// TextRight is measured and placed first, right-aligned at right, because under
			// Truncate the left text's width depends on where the right text starts.
			BoundsTextRight = new Rectangle(right - sizeRight.Width, Gap, sizeRight.Width, sizeRight.Height);
			Size sizeLeft = TextRenderer.MeasureText(_TextLeft, Font);
			// Under Truncate the left text is cut at the right text's X; e.g. left 37, right text
			// at X 150 and a measured width of 200 give 113, and EndEllipsis draws the ellipsis.
			// Max(0, …) keeps the width from going negative when the texts overlap.
			int widthLeft = _Truncate ? Math.Min(sizeLeft.Width, Math.Max(0, BoundsTextRight.X - left)) : sizeLeft.Width;
			BoundsTextLeft = new Rectangle(left, Gap, widthLeft, sizeLeft.Height);
			TextRenderer.DrawText(g, _TextLeft, Font, BoundsTextLeft, ForeColor, back, TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
			TextRenderer.DrawText(g, _TextRight, Font, BoundsTextRight, ForeColor, back, TextFormatFlags.Right);
			Rectangle bottom = new Rectangle(left, BoundsTextLeft.Bottom, right - left, Font.Height);
			TextRenderer.DrawText(g, _TextBottom, Font, bottom, SystemColors.GrayText, back, TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
			if (_ProgressVisible)
			{
				Rectangle bar = new Rectangle(left, Height - Gap - ProgressHeight, right - left, ProgressHeight);
				// The value is clamped to 0..Maximum before scaling; e.g. a bar 200 wide with 150
				// of 100 fills 200. A Maximum of 0 or less fills nothing rather than dividing by
				// zero.
				int done = (_Maximum > 0) ? (bar.Width * Math.Max(0, Math.Min(_ProgressValue, _Maximum)) / _Maximum) : 0;
				g.FillRectangle(SystemBrushes.Highlight, bar.X, bar.Y, done, bar.Height);
				g.DrawRectangle(SystemPens.ControlDark, bar);
			}
			if (_DrawBorder)
			{
				g.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
			}
		}
	}
}
