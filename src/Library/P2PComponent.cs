namespace Temperature.Library
{
	using System;
	using System.ComponentModel;
	using System.Net;
	using System.Net.Sockets;

	public delegate void XDDelegate();

	/// <summary>
	/// Listens on a UDP port from Start() on and raises OnReceive for each datagram that arrives.
	/// </summary>
	public class P2PComponent : Component
	{
		UdpClient udp;

		public P2PComponent(IContainer container)
		{
			container.Add(this);
		}

		public int Port { get; set; }

		public event XDDelegate OnReceive;

		public void Start()
		{
			udp = new UdpClient(Port);
			udp.BeginReceive(Received, null);
		}

		void Received(IAsyncResult ar)
		{
			IPEndPoint from = null;
			try
			{
				udp.EndReceive(ar, ref from);
			}
			catch (ObjectDisposedException)
			{
				return;
			}
			if (OnReceive != null)
				OnReceive();
			udp.BeginReceive(Received, null);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && udp != null)
				udp.Close();
			base.Dispose(disposing);
		}
	}
}
