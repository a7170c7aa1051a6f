/*
 * Tests the two maps' view persistence. Protected mouse handlers of MapControl are invoked by
 * reflection, and the track bars are set directly; the tests then check that position and scale
 * index are saved to settings and applied to the map.
 */
using System.Reflection;
using System.Windows.Forms;
using csmapcontrol;
using Xunit;

namespace Free2051.Tests
{
	public class MapTests
	{
		static void Mouse(MapControl map, string handler, int x, int y, int delta = 0)
		{
			// NonPublic instance lookup finds the protected handlers. Each gets a left-button,
			// single-click event at x,y, with delta used only for the wheel.
			typeof(MapControl).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(map, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, delta) });
		}

		static void Drag(MapControl map, int dx, int dy)
		{
			Mouse(map, "OnMouseDown", 100, 100);
			Mouse(map, "OnMouseMove", 100 + dx, 100 + dy);
			Mouse(map, "OnMouseUp", 100 + dx, 100 + dy);
		}

		/// <summary>
		/// Saving index 7 for both maps before the form opens fixes the starting scale the
		/// assertions count from.
		/// </summary>
		static void StartAtScale7()
		{
			Ui.Settings["MyLocationScaleI"] = 7;
			Ui.Settings["LocationsScaleI"] = 7;
			Ui.Settings.Save();
		}

		[Fact]
		public void PanningTheLocationMapSetsMyPositionAndKeepsItsScale()
		{
			StartAtScale7();
			using (var form = Ui.Open())
			{
				var map = Ui.Find<MapControl>(form, "mcLocation");
				double lat = map.Latitude;
				Drag(map, -40, 20);
				Assert.NotEqual(lat, map.Latitude);
				Assert.Equal(map.Latitude, Ui.Settings["MyLocationLat"]);
				Assert.Equal(map.Longitude, Ui.Settings["MyLocationLon"]);
				Assert.Equal(7, Ui.Settings["MyLocationScaleI"]);
				string at = string.Format(System.Globalization.CultureInfo.InvariantCulture, "lat={0} lon={1}", map.Latitude, map.Longitude);
				Assert.Contains(at, (string)Ui.Call(form, "FinalMessage", ""));

				// One wheel notch of 120 is expected to raise the index by one, from 7 to 8.
				Mouse(map, "OnMouseWheel", 100, 100, 120);
				Assert.Equal(8, Ui.Settings["MyLocationScaleI"]);
				Ui.Find<TrackBar>(form, "tbLocationScale").Value = 10;
				Assert.Equal(10, Ui.Settings["MyLocationScaleI"]);
				// The track bar index selects the map's scale from DiscreteScales.
				Assert.Equal(MapControl.DiscreteScales[10], map.LonScale);
			}
		}

		[Fact]
		public void TheLocationsMapSavesItsView()
		{
			StartAtScale7();
			using (var form = Ui.Open())
			{
				var map = Ui.Find<MapControl>(form, "mcLocations");
				Drag(map, 30, -10);
				Assert.Equal(map.Latitude, Ui.Settings["LocationsLat"]);
				Assert.Equal(map.Longitude, Ui.Settings["LocationsLon"]);
				Assert.Equal(7, Ui.Settings["LocationsScaleI"]);
				Ui.Find<TrackBar>(form, "tbLocationsScale").Value = 4;
				Assert.Equal(4, Ui.Settings["LocationsScaleI"]);
				Assert.Equal(MapControl.DiscreteScales[4], map.LonScale);
			}
		}
	}
}
