using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using jabber.client;
using Temperature.Application.Free2051;

namespace Free2051.Tests
{
	/// <summary>The other party: a second connection to the local server, made with the same client.</summary>
	sealed class Peer : IDisposable
	{
		public readonly JabberClient Client = new JabberClient(new Container());
		public readonly ConcurrentQueue<XmlElement> Received = new ConcurrentQueue<XmlElement>();

		public Peer(string user, string resource)
		{
			Client.User = user;
			Client.Server = "localhost";
			Client.Password = "secret";
			Client.Resource = resource;
			Client.AutoStartTLS = true;
			Client.OnInvalidCertificate += delegate { return true; };
			Client.OnMessage += (s, m) => Received.Enqueue(m);
			Client.OnPresence += (s, p) => Received.Enqueue(p);
			Client.OnIQ += (s, iq) => Received.Enqueue(iq);
			new RosterManager(new Container()).Stream = Client;
			Client.Connect();
			Ui.WaitFor(() => Client.IsAuthenticated);
		}

		public void Send(string xml)
		{
			var doc = new XmlDocument();
			doc.LoadXml(xml);
			Client.Write(doc.DocumentElement);
		}

		/// <summary>Waits for a received stanza whose XML holds text.</summary>
		public XmlElement WaitFor(string text)
		{
			return WaitFor(e => e.OuterXml.Contains(text));
		}

		public XmlElement WaitFor(Func<XmlElement, bool> match)
		{
			XmlElement found = null;
			try { Ui.WaitFor(() => (found = Received.FirstOrDefault(match)) != null); }
			catch { foreach (var e in Received) Console.WriteLine("DEBUG " + e.OuterXml); throw; }
			return found;
		}

		/// <summary>Enters a room through the client's own conference manager.</summary>
		public void Join(string room, string nick)
		{
			var muc = new jabber.connection.ConferenceManager(new Container()) { Stream = Client };
			var joined = false;
			muc.OnJoin += r => joined = true;
			var r0 = muc.GetRoom(room);
			r0.Nickname = nick;
			r0.Join();
			Ui.WaitFor(() => joined);
		}

		public void Dispose()
		{
			Client.Close(false);
		}

		/// <summary>Connects the form through its Connect button and login dialog.</summary>
		public static void Login(MainFrm form, string user = "free2051", string password = "secret")
		{
			Ui.Answer(f => f is muzzle.ClientLogin, f =>
			{
				Ui.Find<TextBox>(f, "user").Text = user;
				Ui.Find<TextBox>(f, "server").Text = "localhost";
				Ui.Find<TextBox>(f, "password").Text = password;
				f.DialogResult = DialogResult.OK;
			});
			Ui.Click(form, "ConnectBtn");
		}

		/// <summary>Opens the form with a resource, the certificate box on and the chats (null keeps them), and connects it.</summary>
		public static MainFrm Connected(string resource = "home", params string[] chats)
		{
			Ui.Settings["JabberResource"] = resource;
			Ui.Settings["AcceptInvalidServerCertificate"] = true;
			Ui.Settings["UpdateRequired"] = false;
			if (chats != null)
			{
				Ui.Settings["ChatJIDs"] = new System.Collections.Specialized.StringCollection();
				((System.Collections.Specialized.StringCollection)Ui.Settings["ChatJIDs"]).AddRange(chats);
			}
			Ui.Settings.Save();
			var form = Ui.Open();
			Login(form);
			Ui.WaitFor(() => Ui.Get<JabberClient>(form, "jabberClient1").IsAuthenticated);
			return form;
		}
	}
}
