// Stand-in for the csmapcontrol map control: it draws no street-map tiles, only a plain
// background, the centre and the markers, and pans and zooms like the real control.
namespace csmapcontrol
{
	using System;
	using System.Collections.ObjectModel;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>A place on the map; moving it repaints the map that holds it.</summary>
	public class Marker
	{
		double latitude, longitude;
		internal Control Map;
		public object Tag;

		public double lat { get { return latitude; } set { latitude = value; Repaint(); } }
		public double lon { get { return longitude; } set { longitude = value; Repaint(); } }

		void Repaint()
		{
			if (Map != null)
				Map.Invalidate();
		}
	}

	/// <summary>The map's markers; adding one repaints the map.</summary>
	public class MarkerList : Collection<Marker>
	{
		readonly Control map;

		internal MarkerList(Control map)
		{
			this.map = map;
		}

		protected override void InsertItem(int index, Marker item)
		{
			base.InsertItem(index, item);
			item.Map = map;
			map.Invalidate();
		}
	}

	public class MapControl : Control
	{
		/// <summary>Degrees of longitude per pixel, 2^-(i+1) for i = 0..17.</summary>
		public static double[] DiscreteScales = MakeScales();

		static double[] MakeScales()
		{
			var scales = new double[18];
			for (int i = 0; i < scales.Length; i++)
				scales[i] = Math.Pow(2, -(i + 1));
			return scales;
		}

		double latitude, longitude, lonScale = DiscreteScales[7];
		bool highlightEntities;
		Point? dragFrom;

		public MapControl()
		{
			Markers = new MarkerList(this);
			DoubleBuffered = true;
			BackColor = Color.Beige;
		}

		public delegate void ViewChangedEventHandler(double lat, double lon, double scale);
		public event ViewChangedEventHandler ViewChanged;

		public readonly MarkerList Markers;

		public double Latitude { get { return latitude; } set { latitude = value; Invalidate(); } }
		public double Longitude { get { return longitude; } set { longitude = value; Invalidate(); } }
		public double LonScale { get { return lonScale; } set { lonScale = value; Invalidate(); } }
		public bool HighlightEntities { get { return highlightEntities; } set { highlightEntities = value; Invalidate(); } }

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			int cx = Width / 2, cy = Height / 2;
			e.Graphics.DrawLine(Pens.Gray, cx - 8, cy, cx + 8, cy);
			e.Graphics.DrawLine(Pens.Gray, cx, cy - 8, cx, cy + 8);
			int r = HighlightEntities ? 6 : 3;
			foreach (Marker m in Markers)
			{
				int x = cx + (int)Math.Round((m.lon - Longitude) / LonScale);
				int y = cy - (int)Math.Round((m.lat - Latitude) / LonScale);
				e.Graphics.FillEllipse(Brushes.Red, x - r, y - r, 2 * r, 2 * r);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			dragFrom = e.Location;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (dragFrom == null)
				return;
			Longitude -= (e.X - dragFrom.Value.X) * LonScale;
			Latitude += (e.Y - dragFrom.Value.Y) * LonScale;
			dragFrom = e.Location;
			RaiseViewChanged();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			dragFrom = null;
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			int i = Array.IndexOf(DiscreteScales, LonScale);
			if (i < 0)
				i = 7;
			i = Math.Max(0, Math.Min(DiscreteScales.Length - 1, i + (e.Delta > 0 ? 1 : -1)));
			LonScale = DiscreteScales[i];
			RaiseViewChanged();
		}

		void RaiseViewChanged()
		{
			if (ViewChanged != null)
				ViewChanged(Latitude, Longitude, LonScale);
		}
	}
}
