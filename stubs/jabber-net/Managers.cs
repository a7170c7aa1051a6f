// Stand-in for jabber-net: the components that work on a client's stream (roster, multi-user
// chat, publish-subscribe).
namespace jabber.connection
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Xml;
	using jabber.client;
	using jabber.protocol.client;

	public class StreamComponent : Component
	{
		JabberClient stream;

		public StreamComponent(IContainer container)
		{
			container.Add(this);
		}

		public JID OverrideFrom { get; set; }

		public JabberClient Stream
		{
			get { return stream; }
			set { stream = value; Attach(value); }
		}

		protected virtual void Attach(JabberClient client)
		{
		}
	}

	/// <summary>
	/// Does nothing beyond holding a stream in this stub, while jabber-net's PubSubManager manages
	/// publish-subscribe nodes.
	/// </summary>
	public class PubSubManager : StreamComponent
	{
		public PubSubManager(IContainer container) : base(container) { }
	}

	/// <summary>
	/// Carries nothing in this stub, while jabber-net's RoomParticipant exposes the participant's
	/// nick, role and affiliation.
	/// </summary>
	public class RoomParticipant
	{
	}

	public class ConferenceManager : StreamComponent
	{
		readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();

		public ConferenceManager(IContainer container) : base(container) { }

		public event RoomEvent OnJoin;
		public event ConfigureRoom OnRoomConfig;
		public event MessageHandler OnRoomMessage;
		public event MessageHandler OnPrivateMessage;
		public event RoomParticipantEvent OnParticipantJoin;
		public event RoomParticipantEvent OnParticipantPresenceChange;

		public Room GetRoom(JID jid)
		{
			Room room;
			if (!rooms.TryGetValue(jid.Bare, out room))
				rooms[jid.Bare] = room = new Room(this, jid.Bare);
			return room;
		}

		protected override void Attach(JabberClient client)
		{
			client.OnMessage += delegate(object sender, Message msg)
			{
				Room room = Find(msg);
				string type = msg.GetAttribute("type");
				if (room == null || type == "error")
					return;
				if (type == "groupchat")
				{
					if (OnRoomMessage != null)
						OnRoomMessage(room, msg);
				}
				else if (msg.From.Resource != null && OnPrivateMessage != null)
					OnPrivateMessage(room, msg);
			};
			client.OnPresence += delegate(object sender, Presence pres)
			{
				Room room = Find(pres);
				if (room != null && pres.GetAttribute("type") != "error")
					room.Received(pres);
			};
		}

		Room Find(jabber.protocol.Packet packet)
		{
			Room room = null;
			if (packet.From != null)
				rooms.TryGetValue(packet.From.Bare, out room);
			return room;
		}

		internal void Joined(Room room)
		{
			if (OnJoin != null)
				OnJoin(room);
		}

		internal IQ Configure(Room room, IQ form)
		{
			return OnRoomConfig == null ? null : OnRoomConfig(room, form);
		}

		internal void Participant(Room room, RoomParticipant participant, bool isNew)
		{
			RoomParticipantEvent handler = isNew ? OnParticipantJoin : OnParticipantPresenceChange;
			if (handler != null)
				handler(room, participant);
		}
	}

	public class Room
	{
		const string MUC = "http://jabber.org/protocol/muc";
		const string OWNER = "http://jabber.org/protocol/muc#owner";
		readonly ConferenceManager manager;
		readonly string jid;
		readonly Dictionary<string, RoomParticipant> participants = new Dictionary<string, RoomParticipant>();
		bool joined;

		internal Room(ConferenceManager manager, string jid)
		{
			this.manager = manager;
			this.jid = jid;
		}

		public string Nickname { get; set; }

		JabberClient Client { get { return manager.Stream; } }

		/// <summary>Enters the room under Nickname, asking for no history.</summary>
		public void Join()
		{
			joined = false;
			Presence pres = new Presence(Client.Document) { To = jid + "/" + Nickname };
			XmlElement x = (XmlElement)pres.AppendChild(Client.Document.CreateElement("x", MUC));
			((XmlElement)x.AppendChild(Client.Document.CreateElement("history", MUC))).SetAttribute("maxstanzas", "0");
			Client.Write(pres);
		}

		public void PublicMessage(string text)
		{
			Message msg = new Message(Client.Document) { To = jid, Body = text };
			msg.SetAttribute("type", "groupchat");
			Client.Write(msg);
		}

		internal void Received(Presence pres)
		{
			string nick = pres.From.Resource;
			if (nick == null)
				return;
			if (nick == Nickname)
			{
				if (joined)
					return;
				joined = true;
				if (pres.OuterXml.Contains("code=\"201\""))
					Configure();
				else
					manager.Joined(this);
				return;
			}
			RoomParticipant participant;
			bool isNew = !participants.TryGetValue(nick, out participant);
			if (pres.GetAttribute("type") == "unavailable")
				participants.Remove(nick);
			else if (isNew)
				participants[nick] = participant = new RoomParticipant();
			if (participant != null)
				manager.Participant(this, participant, isNew);
		}

		/// <summary>
		/// A new room: its configuration form goes to OnRoomConfig; a null answer makes an instant room.
		/// </summary>
		void Configure()
		{
			IQ ask = new IQ(Client.Document) { Type = IQType.get, To = jid };
			ask.AppendChild(Client.Document.CreateElement("query", OWNER));
			Client.Track(ask, delegate(IQ form)
			{
				IQ answer = manager.Configure(this, form);
				if (answer == null)
				{
					answer = new IQ(Client.Document) { Type = IQType.set, To = jid };
					XmlElement x = (XmlElement)answer.AppendChild(Client.Document.CreateElement("query", OWNER)).AppendChild(new jabber.protocol.x.Data(Client.Document));
					x.SetAttribute("type", "submit");
				}
				Client.Track(answer, delegate { manager.Joined(this); });
			});
		}
	}
}
