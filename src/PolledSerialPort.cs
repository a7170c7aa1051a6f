namespace Temperature.Application.Free2051
{
	using System.ComponentModel;
	using System.IO.Ports;
	using System.Reflection;
	using System.Windows.Forms;

	/// <summary>
	/// Mono's SerialPort never raises DataReceived: while open, this one polls BytesToRead on the UI
	/// thread and raises it through Mono's internal OnDataReceived. .NET Framework has no such method
	/// and raises the event itself.
	/// </summary>
	class PolledSerialPort : SerialPort
	{
		static readonly MethodInfo onDataReceived = typeof(SerialPort).GetMethod("OnDataReceived", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(SerialDataReceivedEventArgs) }, null);
		readonly Timer timer = new Timer { Interval = 50 };

		public PolledSerialPort(IContainer container)
			: base(container)
		{
			// Mono's SerialPort(IContainer) leaves itself out of the container, so the form would not
			// close it.
			if (Container == null)
				container.Add(this);
			timer.Tick += delegate
			{
				if (IsOpen && BytesToRead > 0)
					onDataReceived.Invoke(this, new object[] { null });
			};
			timer.Enabled = onDataReceived != null;
		}

		/// <summary>
		/// Mono does not implement ParityReplace (it matters only with parity checking on), so it is
		/// kept here and handed on only where the framework raises DataReceived itself.
		/// </summary>
		public new byte ParityReplace
		{
			get { return parityReplace; }
			set { parityReplace = value; if (onDataReceived == null) base.ParityReplace = value; }
		}
		byte parityReplace = (byte)'?';

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				timer.Dispose();
			base.Dispose(disposing);
		}
	}
}
