// Stand-in for the widgets of the PerpetuumSoft Instrumentation library, which no registry serves:
// only the members that the four instruments call, written from those calls. It draws each visible
// element as a box with its name and its value or text, scaled by ZoomScale.
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PerpetuumSoft.Instrumentation.Model;

namespace PerpetuumSoft.Instrumentation.Windows.Forms
{
	public class Widget : UserControl
	{
		private Instrument instrument;
		private string instrumentationStream;
		private double zoomScale = 1.0;

		public Widget()
		{
			DoubleBuffered = true;
			BackColor = Color.Black;
			ForeColor = Color.White;
			InstrumentationStream = string.Empty;
		}

		/// <summary>The instrument's definition; setting it builds the instrument anew.</summary>
		public string InstrumentationStream
		{
			get { return instrumentationStream; }
			set
			{
				instrumentationStream = value;
				instrument = new Instrument(value ?? string.Empty);
				instrument.changed = Invalidate;
				Invalidate();
			}
		}

		public Instrument Instrument
		{
			get { return instrument; }
		}

		public double ZoomScale
		{
			get { return zoomScale; }
			set
			{
				zoomScale = value;
				Invalidate();
			}
		}

		public bool HideFocusRectangle { get; set; }

		/// <summary>
		/// The innermost visible element under the point, in the widget's zoomed pixels; the
		/// instrument's root element where none is hit.
		/// </summary>
		public Element GetElementAt(int x, int y)
		{
			Point point = new Point((int)(x / zoomScale), (int)(y / zoomScale));
			return instrument.elements.LastOrDefault(element => element.Shown && element.Bounds.Contains(point)) ?? instrument.root;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.ScaleTransform((float)zoomScale, (float)zoomScale);
			using (Font font = new Font(FontFamily.GenericSansSerif, 7f))
			{
				foreach (Element element in instrument.elements.Where(element => element.Shown))
				{
					e.Graphics.DrawRectangle(Pens.Gray, element.Bounds);
					e.Graphics.DrawString(element.Display, font, Brushes.White, element.Bounds);
				}
			}
		}
	}

	public class IndicatorWidget : Widget
	{
		public double Minimum { get; set; }
		public double Maximum { get; set; }
	}
}
