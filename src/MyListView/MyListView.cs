/*
 * Builds a measurement table on a ListView. ListViewSettings rebuilds the list's columns and
 * records each column's index. Each ListViewItemWithGraph row uses those indices, so every
 * property setter both stores its value and writes the matching subitem text. The settings must be
 * built on the same ListView before any row, because a row pads its subitems to the current column
 * count and then adds itself to that list. Row colors come from a six-color palette rotated by a
 * counter that is shared by all rows.
 */
namespace Temperature.Application.Free2051.MyListView
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Temperature.Application.Free2051.Properties;
	using Temperature.Library;
	using Temperature.Application.Free2051;
	using System.Collections.Generic;
	class ListViewSettings
	{
		/// <summary>
		/// Column indices, fixed by the order of the Add calls in the constructor: serial 0,
		/// latitude 1, longitude 2, place 3, measurement 4, time 5, jabber time 6, jabber
		/// measurement 7, approved measurement 8, approved time 9, precision 10, color 11.
		/// </summary>
		public readonly int
			idSerial,
			idMeasurement,
			idTime,
			idColor,
			idPlace,
			idJabberTime,
			idJabberMeasurement,
			idJabberApprovedMeasurement,
			idPrecision,
			idJabberApprovedMeasurementTime,
			idLatitude,
			idLongtitude;
		/// <summary>
		/// Returns the column count taken before the add, which is the new column's index; with 3
		/// columns present, the new one gets index 3.
		/// </summary>
		int Add(string info, HorizontalAlignment align, ListView lvMeasurements)
		{
			var t = lvMeasurements.Columns.Count;
			var c = new ColumnHeader() { Text = info };
			c.TextAlign = align;
			lvMeasurements.Columns.Add(c);
			return t;
		}
		public ListViewSettings(ListView lvMeasurements)
		{
			// Clearing first makes the indices start at 0. Rows already in the list keep their old
			// subitem layout.
			lvMeasurements.Columns.Clear();
			idSerial = Add(Resources.idrchSerial, HorizontalAlignment.Right, lvMeasurements);
			idLatitude = Add(Resources.idrchLatitude, HorizontalAlignment.Right, lvMeasurements);
			idLongtitude = Add(Resources.idrchLongtitude, HorizontalAlignment.Right, lvMeasurements);
			idPlace = Add(Resources.idrchLocation, HorizontalAlignment.Left, lvMeasurements);
			idMeasurement = Add(Resources.idrchTemperature, HorizontalAlignment.Right, lvMeasurements);
			idTime = Add(Resources.idrchTime, HorizontalAlignment.Right, lvMeasurements);
			idJabberTime = Add(Resources.idrchJabberTime, HorizontalAlignment.Right, lvMeasurements);
			idJabberMeasurement = Add(Resources.idrchJabberTemperature, HorizontalAlignment.Right, lvMeasurements);
			idJabberApprovedMeasurement = Add(Resources.idrchJabberApprovedTemperature,HorizontalAlignment.Right,lvMeasurements);
			idJabberApprovedMeasurementTime = Add(Resources.idrchJabberApprovedMeasurementTime, HorizontalAlignment.Right, lvMeasurements);
			idPrecision = Add(Resources.idrchPrecision, HorizontalAlignment.Right, lvMeasurements);
			idColor = Add(Resources.idrchColor, HorizontalAlignment.Right, lvMeasurements);
		}
	}
	/// <summary>
	/// класс ListViewItem с возможностью иметь потомков в виде графика (невыведеных в ListView)
	/// </summary>
	class ListViewItemWithGraph : ListViewItem
	{
		/// <summary>
		/// Supplies the index that every setter writes to, so it must describe the columns of the
		/// ListView the row is added to.
		/// </summary>
		ListViewSettings _stgs;
		public ListViewItemWithGraph(string serial,
			DateTime? measurementTime, DateTime? jabberTime, DateTime? jabberApprovedMeasurementTime,
			double? measurement, double? jabberMeasurement, double? jabberApprovedMeasurement, string place, double? precision,
			double? latitude, double? longtitude,
			ListView lv, ListViewSettings stgs) : base(serial)
		{
			// Stored first because every setter below indexes through it. The padding loop then
			// fills each column with an empty subitem before any setter writes, since base(serial)
			// creates only the first subitem.
			_stgs = stgs;
			while (SubItems.Count < lv.Columns.Count ) SubItems.Add("");
			// Writes column idSerial, which is 0, so it overwrites the text set by the base
			// constructor with the same value.
			Serial = serial;
			MeasurementTime = measurementTime;
			JabberTime = jabberTime;
			Measurement = measurement;
			JabberMeasurement = jabberMeasurement;
			JabberApprovedMeasurement = jabberApprovedMeasurement;
			JabberApprovedMeasurementTime = jabberApprovedMeasurementTime;
			Place = place;
			// The counter is static, so the rotation continues across every list. The seventh row
			// created wraps back to Red.
			Color = colors[nextColor++ % colors.Length];
			Precision = precision;
			Latitude = latitude;
			Longtitude = longtitude;
			// Added only after every subitem is filled, so the row appears complete.
			lv.Items.Add(this);
		}
		Color[] colors = new Color[] { Color.Red, Color.YellowGreen, Color.Blue, Color.Brown, Color.Black, Color.Violet };
		static int nextColor = 0;
		#region properties
		public DateTime? MeasurementTime
		{
			get { return _measurementTime; }
			// A null value clears the cell. Otherwise the default DateTime text of the current
			// culture is shown.
			set { _measurementTime = value; SubItems[_stgs.idTime].Text = value == null ? "" : value.ToString(); }
		}
		DateTime? _measurementTime;
		public double? Measurement
		{
			get { return _measurement; }
			// Shown with one decimal place, so 21.46 becomes "21.5". The decimal separator follows
			// the current culture.
			set { _measurement = value; SubItems[_stgs.idMeasurement].Text = value == null ? "" : value.Value.ToString("0.0"); }
		}
		double? _measurement;
		public double? Precision
		{
			get { return _precision; }
			// Unlike the measurement cells, precision and coordinates use full default formatting
			// with no rounding.
			set { _precision = value; SubItems[_stgs.idPrecision].Text = value == null ? "" : value.Value.ToString(); }
		}
		double? _precision;
		public DateTime? JabberTime
		{
			get { return _jabberTime; }
			set { _jabberTime = value; SubItems[_stgs.idJabberTime].Text = value == null ? "" : value.ToString(); }
		}
		DateTime? _jabberTime;
		public double? JabberMeasurement
		{
			get { return _jabberMeasurement; }
			set { _jabberMeasurement = value; SubItems[_stgs.idJabberMeasurement].Text = value == null ? "" : value.Value.ToString("0.0"); }
		}
		double? _jabberMeasurement;
		public double? Latitude
		{
			get { return _latitude; }
			set { _latitude = value; SubItems[_stgs.idLatitude].Text = value == null ? "" : value.Value.ToString(); }
		}
		double? _latitude;
		
		public double? Longtitude
		{
			get { return _longtitude; }
			set { _longtitude = value; SubItems[_stgs.idLongtitude].Text = value == null ? "" : value.Value.ToString(); }
		}
		double? _longtitude;

		public double? JabberApprovedMeasurement
		{
			get { return _jabberApprovedMeasurement; }
			set { _jabberApprovedMeasurement = value; SubItems[_stgs.idJabberApprovedMeasurement].Text = value == null ? "" : value.Value.ToString("0.0"); }
		}
		double? _jabberApprovedMeasurement;
		public DateTime? JabberApprovedMeasurementTime
		{
			get { return _jabberApprovedMeasurementTime; }
			set { _jabberApprovedMeasurementTime = value; SubItems[_stgs.idJabberApprovedMeasurementTime].Text = value == null ? "" : value.ToString(); }
		}
		DateTime? _jabberApprovedMeasurementTime;
		public string Place
		{
			get { return _place; }
			set { _place = value; SubItems[_stgs.idPlace].Text = value; }
		}
		string _place;
		public string Serial
		{
			get { return _serial; }
			set { _serial = value; SubItems[_stgs.idSerial].Text = value; }
		}
		string _serial;
		public Color Color
		{
			get { return _color; }
			// The cell holds the ARGB value as a signed decimal integer; for example, Color.Red
			// (0xFFFF0000) shows as -65536.
			set { _color = value; SubItems[_stgs.idColor].Text = value.ToArgb().ToString(); }
		}
		Color _color;
		#endregion properties

		/// <summary>
		/// An immutable time and value pair, set only through its constructor.
		/// </summary>
		public class TimeAndValue
		{
			public TimeAndValue(DateTime time, double value) { Time = time; Value = value; }
			public DateTime Time { get; private set; }
			public double Value { get; private set; }
		}
		/// <summary>
		/// Time and value points kept with the row; nothing in this class writes them to subitems.
		/// </summary>
		internal List<TimeAndValue> Values = new List<TimeAndValue>();
	}
}
