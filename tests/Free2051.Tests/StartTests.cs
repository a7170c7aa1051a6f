/*
 * Checks start-up behaviour away from the serial path: the peer component's UDP listener, the data
 * folder button that passes the folder to xdg-open, and the restoring of saved settings on load.
 * Each test opens a real MainFrm through Ui and reaches its private members by reflection.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Temperature.Library;
using System.Windows.Forms;
using csmapcontrol;
using Xunit;

namespace Free2051.Tests
{
	public class StartTests
	{
		[Fact]
		public void TheListenerRaisesOnReceiveForADatagram()
		{
			using (var form = Ui.Open())
			{
				int received = 0;
				// Interlocked keeps the count atomic whichever thread raises OnReceive.
				Ui.Get<P2PComponent>(form, "p2PComponent1").OnReceive += () => Interlocked.Increment(ref received);
				using (var udp = new UdpClient())
					udp.Send(new byte[] { 1 }, 1, "127.0.0.1", 777);
				Ui.WaitFor(() => received == 1);
			}
		}

		[Fact]
		public void TheDataFolderButtonOpensTheFolderWithTheDesktopHandler()
		{
			// Ticks in the folder name keep each run's directory apart.
			string bin = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "free2051-bin" + DateTime.Now.Ticks)).FullName;
			string args = Path.Combine(bin, "args");
			string path = Environment.GetEnvironmentVariable("PATH");
			try
			{
				// With PATH holding only the empty folder, no xdg-open can be found, so the first
				// click must show an error box.
				Environment.SetEnvironmentVariable("PATH", bin);
				using (var form = Ui.Open())
				{
					// No handler to start: the error is shown.
					var shown = Ui.MessageBox(DialogResult.OK);
					Ui.Click(form, "DirectoryBtn");
					Assert.StartsWith("Error: ", Assert.Single(shown));
					// An xdg-open that records its arguments.
					File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\nprintf '%s\\n' \"$#\" \"$@\" > " + args + ".new && /bin/mv " + args + ".new " + args + "\n");
					// chmod is called by full path because PATH no longer reaches /bin.
					Process.Start("/bin/chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
					var unexpected = new List<string>();
					// Any message box raised by this click is recorded and closed, so an error
					// fails Assert.Empty instead of blocking the test.
					using (Ui.Answer(f => f.GetType().Name.Contains("MessageBox"), f => { unexpected.Add(f.Text); f.DialogResult = DialogResult.OK; }))
						Ui.Click(form, "DirectoryBtn");
					Assert.Empty(unexpected);
					Ui.WaitFor(() => File.Exists(args));
					string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Systemy", "Temp2051");
					Assert.Equal(new[] { "1", folder }, File.ReadAllLines(args));
				}
			}
			finally
			{
				// PATH is restored even when an assert fails, so later tests still find their
				// tools.
				Environment.SetEnvironmentVariable("PATH", path);
			}
		}

		[Fact]
		public void LoadRestoresSettingsAndImportsTheOldChatOnce()
		{
			var s = Ui.Settings;
			s["Port"] = "/dev/ttyS7";
			s["JabberResource"] = "kitchen";
			s["AcceptInvalidServerCertificate"] = true;
			s["MyLocationLat"] = 51.5;
			s["MyLocationScaleI"] = 9;
			s["LocationsScaleI"] = 3;
			s["ChatJID"] = "room@conference.localhost";
			s["ChatJIDs"] = new StringCollection { "other@conference.localhost\\bob" };
			// The import flag starts false and UpdateRequired true, so the first load has both an
			// import and a settings upgrade to do.
			s["ChatJIDImported"] = false;
			s["UpdateRequired"] = true;
			s.Save();
			// Both runs expect the same list, so the second run shows that room is appended only
			// once.
			for (int run = 0; run < 2; run++)
				using (var form = Ui.Open())
				{
					Assert.False((bool)s["UpdateRequired"]);
					var ports = Ui.Find<ComboBox>(form, "comPortCB");
					Assert.Equal(System.IO.Ports.SerialPort.GetPortNames(), ports.Items.Cast<string>());
					Assert.Equal("/dev/ttyS7", ports.Text);
					Assert.Equal("kitchen", Ui.Find<TextBox>(form, "tbName").Text);
					Assert.True(Ui.Find<CheckBox>(form, "InvalidCertCB").Checked);
					var map = Ui.Find<MapControl>(form, "mcLocation");
					Assert.Equal(51.5, map.Latitude);
					Assert.Equal(MapControl.DiscreteScales[9], map.LonScale);
					Assert.Equal(9, Ui.Find<TrackBar>(form, "tbLocationScale").Value);
					Assert.Equal(3, Ui.Find<TrackBar>(form, "tbLocationsScale").Value);
					// The imported ChatJID comes after the existing entry.
					Assert.Equal(new[] { "other@conference.localhost\\bob", "room@conference.localhost" }, ((StringCollection)s["ChatJIDs"]).Cast<string>());
					var tabs = Ui.Find<TabControl>(form, "ChatTC").TabPages;
					Assert.Equal(2, tabs.Count);
					// tabs[1] is the imported room, captioned with the JID and a trailing
					// backslash with nothing after it.
					Assert.Equal("room@conference.localhost\\", tabs[1].Text);
					Assert.Equal(7, Ui.Find<TabControl>(form, "tcMeasurementsGraph").TabPages.Count);
				}
		}
	}
}
