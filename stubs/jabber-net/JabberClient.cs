// Stand-in for jabber-net: an XMPP client connection (STARTTLS, SASL PLAIN, resource binding,
// in-band registration). Stanzas are read on a background thread; every event is raised on
// InvokeControl's thread.
namespace jabber.client
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Net.Security;
	using System.Security.Cryptography.X509Certificates;
	using System.Text;
	using System.Threading;
	using System.Xml;
	using jabber.connection;
	using jabber.protocol;
	using jabber.protocol.client;

	public class JabberClient : Component
	{
		const string TLS = "urn:ietf:params:xml:ns:xmpp-tls";
		const string SASL = "urn:ietf:params:xml:ns:xmpp-sasl";
		const string BIND = "urn:ietf:params:xml:ns:xmpp-bind";
		const string SESSION = "urn:ietf:params:xml:ns:xmpp-session";
		const string STREAMS = "http://etherx.jabber.org/streams";

		readonly StanzaDocument document = new StanzaDocument();
		readonly Dictionary<string, Action<IQ>> pending = new Dictionary<string, Action<IQ>>();
		StanzaStream conn;
		XmlElement features;
		JID bound;
		bool closing;
		int nextId;

		public JabberClient(IContainer container)
		{
			container.Add(this);
		}

		/// <summary>
		/// AutoReconnect, AutoStartCompression, KeepAlive and LocalCertificate are only stored in
		/// this stub, while jabber-net's client acts on them to reconnect, compress the stream,
		/// send keep-alives and present a client certificate.
		/// </summary>
		public float AutoReconnect { get; set; }
		public bool AutoStartCompression { get; set; }
		public bool AutoStartTLS { get; set; }
		public ISynchronizeInvoke InvokeControl { get; set; }
		public float KeepAlive { get; set; }
		public X509Certificate LocalCertificate { get; set; }
		public string User { get; set; }
		public string Password { get; set; }
		public string Server { get; set; }
		public string Resource { get; set; }
		public XmlDocument Document { get { return document; } }
		public bool IsAuthenticated { get; private set; }
		public bool SSLon { get { return conn != null && conn.Ssl != null; } }

		public JID JID
		{
			get { return bound ?? new JID(User, Server, Resource); }
		}

		public object this[string key]
		{
			get { return key == "certificate.remote" && SSLon ? conn.Ssl.RemoteCertificate : null; }
		}

		public event StanzaStreamHandler OnConnect;
		public event bedrock.ObjectHandler OnAuthenticate;
		public event bedrock.ObjectHandler OnDisconnect;
		public event bedrock.ExceptionHandler OnError;
		public event ProtocolHandler OnAuthError;
		public event ProtocolHandler OnStreamError;
		public event PresenceHandler OnPresence;
		public event MessageHandler OnMessage;
		public event IQHandler OnIQ;
		public event IQHandler OnRegistered;
		public event RegisterInfoHandler OnRegisterInfo;
		public event RemoteCertificateValidationCallback OnInvalidCertificate;
		internal event Action<string> OnReadText;
		internal event Action<string> OnWriteText;

		public void Connect()
		{
			closing = false;
			bound = null;
			new Thread(Run) { IsBackground = true }.Start();
		}

		/// <summary>Authenticates with SASL PLAIN.</summary>
		public void Login()
		{
			// PLAIN is sent whatever mechanisms the server lists, while jabber-net's client
			// chooses among several SASL mechanisms.
			string plain = "\0" + User + "\0" + Password;
			Send("<auth xmlns='" + SASL + "' mechanism='PLAIN'>" + Convert.ToBase64String(Encoding.UTF8.GetBytes(plain)) + "</auth>");
		}

		/// <summary>
		/// Asks the server's registration fields and form, passes them to OnRegisterInfo and, when it
		/// answers true, sends them filled in; the server's answer goes to OnRegistered.
		/// </summary>
		public void Register(JID jid)
		{
			IQ ask = new IQ(document) { Type = IQType.get };
			ask.AppendChild(new jabber.protocol.iq.Register(document));
			Track(ask, delegate(IQ info)
			{
				jabber.protocol.iq.Register fields = info.Query as jabber.protocol.iq.Register;
				if (info.Type == IQType.result && fields != null && OnRegisterInfo != null && !OnRegisterInfo(this, fields))
					return;
				if (info.Type != IQType.result || fields == null)
				{
					Raise(OnRegistered, info);
					return;
				}
				IQ set = new IQ(document) { Type = IQType.set };
				jabber.protocol.iq.Register answer = new jabber.protocol.iq.Register(document);
				answer.SetElem("username", jid.User);
				answer.SetElem("password", Password);
				if (fields.Form != null)
					answer.AppendChild(fields.Form);
				set.AppendChild(answer);
				Track(set, delegate(IQ done) { Raise(OnRegistered, done); });
			});
		}

		public void Write(XmlElement elem)
		{
			Send(elem.OuterXml);
		}

		/// <summary>
		/// clean is ignored and the socket is just closed, while jabber-net's Close(true) first
		/// ends the XML stream.
		/// </summary>
		public void Close(bool clean)
		{
			closing = true;
			IsAuthenticated = false;
			if (conn != null)
				conn.Close();
			conn = null;
			if (OnDisconnect != null)
				OnDisconnect(this);
		}

		/// <summary>Sends an IQ with a new id; its answer goes to done.</summary>
		internal void Track(IQ iq, Action<IQ> done)
		{
			iq.SetAttribute("id", "s" + (++nextId));
			pending[iq.GetAttribute("id")] = done;
			Write(iq);
		}

		void Send(string text)
		{
			if (conn == null)
				throw new InvalidOperationException("Not connected");
			conn.Write(text);
			Post(delegate { if (OnWriteText != null) OnWriteText(text); });
		}

		void Run()
		{
			StanzaStream stream = null;
			try
			{
				// The port is fixed at 5222 in this stub, while jabber-net's client takes it from
				// its Port property.
				conn = stream = new StanzaStream(Server, 5222);
				Post(delegate { if (OnConnect != null) OnConnect(this, stream); });
				stream.Open(Server);
				XmlElement el;
				while ((el = stream.Read()) != null)
				{
					XmlElement read = el;
					Post(delegate { if (OnReadText != null) OnReadText(read.OuterXml); });
					if (el.LocalName == "features" && el.NamespaceURI == STREAMS && AutoStartTLS && stream.Ssl == null && el["starttls", TLS] != null)
						Send("<starttls xmlns='" + TLS + "'/>");
					else if (el.LocalName == "proceed" && el.NamespaceURI == TLS)
					{
						stream.StartTLS(Server, CheckCertificate);
						stream.Open(Server);
					}
					else if (el.LocalName == "success" && el.NamespaceURI == SASL)
						stream.Open(Server);
					else
						Post(delegate { Dispatch((XmlElement)document.ImportNode(read, true)); });
				}
				if (!closing)
					Post(delegate { Close(false); });
			}
			catch (Exception ex)
			{
				if (!closing && stream == conn)
					Post(delegate { conn = null; if (OnError != null) OnError(this, ex); });
			}
		}

		bool CheckCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
		{
			if (errors == SslPolicyErrors.None)
				return true;
			RemoteCertificateValidationCallback check = OnInvalidCertificate;
			if (check == null)
				return false;
			if (InvokeControl != null && InvokeControl.InvokeRequired)
				return (bool)InvokeControl.Invoke(check, new object[] { this, certificate, chain, errors });
			return check(this, certificate, chain, errors);
		}

		void Dispatch(XmlElement el)
		{
			IQ iq = el as IQ;
			Action<IQ> done;
			if (el.LocalName == "features" && el.NamespaceURI == STREAMS)
			{
				features = el;
				if (el["bind", BIND] != null)
					Bind();
				else
					Login();
			}
			else if (iq != null && (iq.Type == IQType.result || iq.Type == IQType.error) && pending.TryGetValue(iq.GetAttribute("id"), out done))
			{
				pending.Remove(iq.GetAttribute("id"));
				done(iq);
			}
			else if (iq != null)
				Raise(OnIQ, iq);
			else if (el is Message && OnMessage != null)
				OnMessage(this, (Message)el);
			else if (el is Presence && OnPresence != null)
				OnPresence(this, (Presence)el);
			else if (el.LocalName == "failure" && el.NamespaceURI == SASL && OnAuthError != null)
				OnAuthError(this, el);
			else if (el.LocalName == "error" && el.NamespaceURI == STREAMS && OnStreamError != null)
				OnStreamError(this, el);
		}

		void Bind()
		{
			IQ iq = new IQ(document) { Type = IQType.set };
			XmlElement bind = (XmlElement)iq.AppendChild(document.CreateElement("bind", BIND));
			if (!string.IsNullOrEmpty(Resource))
				bind.AppendChild(document.CreateElement("resource", BIND)).InnerText = Resource;
			Track(iq, delegate(IQ answer)
			{
				bound = answer["bind", BIND]["jid", BIND].InnerText;
				if (features["session", SESSION] == null)
				{
					Authenticated();
					return;
				}
				IQ session = new IQ(document) { Type = IQType.set };
				session.AppendChild(document.CreateElement("session", SESSION));
				Track(session, delegate { Authenticated(); });
			});
		}

		void Authenticated()
		{
			Write(new Presence(document));
			IsAuthenticated = true;
			if (OnAuthenticate != null)
				OnAuthenticate(this);
		}

		void Raise(IQHandler handler, IQ iq)
		{
			if (handler != null)
				handler(this, iq);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && conn != null)
			{
				closing = true;
				conn.Close();
			}
			base.Dispose(disposing);
		}

		void Post(Action action)
		{
			if (closing)
				return;
			if (InvokeControl != null && InvokeControl.InvokeRequired)
				InvokeControl.BeginInvoke(action, null);
			else
				action();
		}
	}
}
