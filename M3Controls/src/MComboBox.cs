/*
 * Owner-drawn combo box: OnMeasureItem reports the fixed ItemHeight for every item, and OnDrawItem
 * paints the background, the text and the focus rectangle itself, placing the text by TextAlign
 * and moving it down by TextYOffset.
 */
using System.Drawing;
using System.Windows.Forms;

namespace M3Controls
{
	/// <summary>
	/// An owner-drawn combo box that draws each item aligned by TextAlign and moved down by
	/// TextYOffset pixels.
	/// </summary>
	public class MComboBox : ComboBox
	{
		public StringAlignment TextAlign { get; set; } = StringAlignment.Near;

		public int TextYOffset { get; set; }

		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			e.ItemHeight = ItemHeight;
			base.OnMeasureItem(e);
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			// Index is -1 when there is no item to draw, and then only the background and focus
			// are painted.
			if (e.Index >= 0)
			{
				Rectangle bounds = new Rectangle(e.Bounds.X, e.Bounds.Y + TextYOffset, e.Bounds.Width, e.Bounds.Height);
				using (StringFormat stringFormat = new StringFormat { Alignment = TextAlign, LineAlignment = StringAlignment.Center })
				{
					using (SolidBrush brush = new SolidBrush(e.ForeColor))
					{
						e.Graphics.DrawString(GetItemText(Items[e.Index]), e.Font, brush, bounds, stringFormat);
					}
				}
			}
			e.DrawFocusRectangle();
			base.OnDrawItem(e);
		}
	}
}
