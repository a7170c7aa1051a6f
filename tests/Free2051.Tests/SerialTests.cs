/*
 * Feeds byte packets through a serial device pair to the running MainFrm and checks what it makes
 * of them: list rows, graph points, the record file and log lines. Packet and Reading build the
 * frames, Send writes them to the device end while the form listens on the port end, and Started
 * selects that port and presses Start. Each test waits through Ui.WaitFor, which keeps the form's
 * message loop running while data arrives.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Temperature.Application.Free2051;
using Xunit;

namespace Free2051.Tests
{
	/// <summary>Needs the device stand-in: stubs/serial/start /tmp/free2051-port /tmp/free2051-device, and LD_PRELOAD of its shim.</summary>
	public class SerialTests
	{
		/// <summary>
		/// The form opens Port, and Send writes to Device, the other end of a pair set up outside
		/// the tests, so both paths must match that setup.
		/// </summary>
		const string Port = "/tmp/free2051-port";
		const string Device = "/tmp/free2051-device";

		/// <summary>A packet as the interface sends it: the length first, the XOR of the rest last.</summary>
		static byte[] Packet(params byte[] body)
		{
			// Two extra bytes hold the length and the checksum, so a 17-byte body gives a 19-byte
			// packet whose p[0] is 0x13.
			var p = new byte[body.Length + 2];
			p[0] = (byte)p.Length;
			body.CopyTo(p, 1);
			// The XOR covers every byte before the last, the length byte included, and lands in
			// the last slot, which starts at zero.
			for (int i = 0; i < p.Length - 1; i++)
				p[p.Length - 1] ^= p[i];
			return p;
		}

		/// <summary>
		/// serial must be 16 hex digits, parsed two at a time into body bytes 0 to 7; t9 and t10 go
		/// to bytes 8 and 9, countRemain to byte 14, and the other bytes stay zero.
		/// </summary>
		static byte[] Reading(string serial, int t9, int t10, int countRemain = 0)
		{
			var body = new byte[17];
			for (int i = 0; i < 8; i++)
				body[i] = Convert.ToByte(serial.Substring(2 * i, 2), 16);
			body[8] = (byte)t9;
			body[9] = (byte)t10;
			body[14] = (byte)countRemain;
			return Packet(body);
		}

		static void Send(byte[] bytes)
		{
			// FileMode.Open needs the device path to exist already; each call opens, writes and
			// closes it.
			using (var device = new FileStream(Device, FileMode.Open, FileAccess.Write))
				device.Write(bytes, 0, bytes.Length);
		}

		static MainFrm Started()
		{
			var form = Ui.Open();
			var combo = Ui.Find<ComboBox>(form, "comPortCB");
			combo.Text = Port;
			// The change handler is invoked directly after setting Text; the next assert checks
			// that it copied the port into the Port setting.
			Ui.Call(form, "comPortCB_Change", combo, EventArgs.Empty);
			Assert.Equal(Port, Ui.Settings["Port"]);
			Ui.Click(form, "StartBtn");
			// The caption changing to Stop shows that the port opened.
			Assert.Equal("Stop", Ui.Find<Button>(form, "StartBtn").Text);
			return form;
		}

		static ListView List(MainFrm form)
		{
			return Ui.Find<ListView>(form, "lvMeasurements");
		}

		static string Log(MainFrm form)
		{
			return Ui.Find<TextBox>(form, "logTB").Text;
		}

		[Fact]
		public void AReadingMakesARowAGraphPointAndARecordAndUpdatesItsRow()
		{
			using (var form = Started())
			{
				// 0x91 and 0x01 give 0x0191 = 401 sixteenths, so 25.0625, which the row shows
				// rounded as 25.1.
				var packet = Reading("28537F5A000000A8", 0x91, 0x01);
				Send(packet);
				Ui.WaitFor(() => List(form).Items.Count == 1);
				var row = List(form).Items[0];
				Assert.Equal("Dwór", Ui.Prop(row, "Place"));
				Assert.Equal(25.0625, Ui.Prop(row, "Measurement"));
				Assert.Contains(row.SubItems.Cast<ListViewItem.ListViewSubItem>(), s => s.Text == "25.1");
				Assert.Equal(0.5, Ui.Prop(row, "Precision"));
				Assert.Equal(((Color)Ui.Prop(row, "Color")).ToArgb().ToString(), row.SubItems[11].Text);
				Assert.Single(Ui.Points(row));
				// The record file ends with the 19 raw packet bytes, preceded by 8 bytes read as
				// DateTime ticks, so the timestamp starts 27 bytes from the end.
				var record = File.ReadAllBytes(Ui.Get<string>(form, "filePath"));
				Assert.Equal(packet, record.Skip(record.Length - 19));
				Assert.InRange(new DateTime(BitConverter.ToInt64(record, record.Length - 27)), DateTime.Now.AddMinutes(-1), DateTime.Now);

				// Same serial, 0x01A0 = 416 sixteenths = 26.0: the existing row is updated in
				// place and gains a second point instead of a new row being added.
				Send(Reading("28537F5A000000A8", 0xA0, 0x01));
				Ui.WaitFor(() => (double?)Ui.Prop(row, "Measurement") == 26.0);
				Assert.Equal(1, List(form).Items.Count);
				Assert.Equal(2, Ui.Points(row).Count);
				Assert.Equal("", Log(form));
				// The graph draws the row's line in its colour.
				var graph = Ui.Find<PictureBox>(form, "pbGraph");
				// The bitmap reaches the box's right and bottom edges, so pixels addressed in form
				// coordinates fall inside it.
				using (var bitmap = new Bitmap(graph.Right + 1, graph.Bottom + 1))
				{
					using (var g = Graphics.FromImage(bitmap))
						Ui.Call(form, "pbGraph_Paint", graph, new PaintEventArgs(g, graph.ClientRectangle));
					var color = ((Color)Ui.Prop(row, "Color")).ToArgb();
					// The first, lowest point is at the bottom left.
					Assert.Equal(color, bitmap.GetPixel(graph.Left + graph.Margin.Left + 1, graph.Bottom - graph.Margin.Bottom - 1).ToArgb());
				}

				// A second click stops reading: the caption returns to Start and the private
				// serialPort1 is closed.
				Ui.Click(form, "StartBtn");
				Assert.Equal("Start", Ui.Find<Button>(form, "StartBtn").Text);
				Assert.False(Ui.Get<System.IO.Ports.SerialPort>(form, "serialPort1").IsOpen);
			}
		}

		[Fact]
		public void ExtendedResolutionErrorsAndOtherPacketsAreHandled()
		{
			using (var form = Started())
			{
				// The expected 21.3125 equals 0x2A / 2 − 0.25 + (16 − 7) / 16, with the 7 passed
				// as countRemain.
				Send(Reading("1038605800080014", 0x2A, 0x00, 7));
				Ui.WaitFor(() => List(form).Items.Count == 1);
				Assert.Equal("Dół", Ui.Prop(List(form).Items[0], "Place"));
				Assert.Equal(21.3125, Ui.Prop(List(form).Items[0], "Measurement"));

				// Each faulty input from here on is checked only by the log line it produces.
				Send(Reading("28537F5A000000A8", 0xFF, 0xFF));
				Ui.WaitFor(() => Log(form).Contains("Błąd pomiaru"));
				Send(Reading("22537F5A000000A8", 0x91, 0x01));
				Ui.WaitFor(() => Log(form).Contains("Błąd rodzaju czujnika 22537F5A000000A8"));
				Send(Packet(1, 2, 3));
				Ui.WaitFor(() => Log(form).Contains("Nieznana paczka."));
				var bad = Reading("28537F5A000000A8", 0x91, 0x01);
				// Flipping the checksum's lowest bit makes the XOR check fail; the log must then
				// report all 19 bytes cleared and dump them as hex, starting with the length 0x13.
				bad[18] ^= 1;
				Send(bad);
				Ui.WaitFor(() => Log(form).Contains("Wyczyszczenie 19 znaków z 19."));
				Assert.Contains("13 28 53 7F 5A 00 00 00 A8 91 01 ", Log(form));
				// The log is captured here so the last assert can show that the next two packets
				// add nothing to it.
				var logged = Log(form);
				Send(Packet(new byte[9]));
				Send(Reading("28537F5A000000A8", 0x91, 0x01));
				// The unknown family made a row of its own; this reading makes the third.
				Ui.WaitFor(() => List(form).Items.Count == 3);
				Assert.Equal(logged, Log(form));
			}
		}

		[Fact]
		public void APartialPacketOlderThanItsTimeIsDropped()
		{
			using (var form = Started())
			{
				var packet = Reading("28537F5A000000A8", 0x91, 0x01);
				Send(packet.Take(5).ToArray());
				// _bBuforCom1Filled is the form's private count of buffered bytes; waiting on it
				// makes sure the partial frame was read before the delay starts.
				Ui.WaitFor(() => Ui.Get<int>(form, "_bBuforCom1Filled") == 5);
				// After 1800 ms the five buffered bytes are stale when the full packet comes, and
				// the log reports the buffer emptied.
				var late = DateTime.Now.AddMilliseconds(1800);
				Ui.WaitFor(() => DateTime.Now > late);
				Send(packet);
				Ui.WaitFor(() => List(form).Items.Count == 1);
				Assert.Contains("Bufor opróżniony, miał 5 znaków po ", Log(form));
				// Noise with a zero length byte fills the buffer; it is dropped in time, and the reading behind it is taken.
				Send(new byte[100].Concat(Reading("28537F5A000000A8", 0xA0, 0x01)).ToArray());
				Ui.WaitFor(() => (double?)Ui.Prop(List(form).Items[0], "Measurement") == 26.0);
				Assert.Contains("Bufor opróżniony, miał 100 znaków po ", Log(form));
			}
		}

		[Fact]
		public void APortThatCannotBeOpenedIsReported()
		{
			using (var form = Ui.Open())
			{
				// An unopenable port makes Start show one message box, whose text comes from its
				// private msgbox_text field, and leaves the caption at Start.
				Ui.Settings["Port"] = "/dev/no-such-port";
				var shown = Ui.MessageBox(DialogResult.OK);
				Ui.Click(form, "StartBtn");
				Assert.Equal(new[] { "Запись не может быть открыта" }, shown);
				Assert.Equal("Start", Ui.Find<Button>(form, "StartBtn").Text);
			}
		}
	}
}
