// Stand-in for jabber-net: the handler types of its events.
namespace bedrock
{
	public delegate void ObjectHandler(object sender);
	public delegate void ExceptionHandler(object sender, System.Exception ex);
}

namespace jabber.protocol
{
	public delegate void ProtocolHandler(object sender, System.Xml.XmlElement rp);
}

namespace jabber.client
{
	public delegate void PresenceHandler(object sender, jabber.protocol.client.Presence pres);
	public delegate void MessageHandler(object sender, jabber.protocol.client.Message msg);
	public delegate void IQHandler(object sender, jabber.protocol.client.IQ iq);
	public delegate bool RegisterInfoHandler(object sender, jabber.protocol.iq.Register register);
}

namespace jabber.connection
{
	public delegate void StanzaStreamHandler(object sender, StanzaStream stream);
	public delegate void RoomEvent(Room room);
	public delegate jabber.protocol.client.IQ ConfigureRoom(Room room, jabber.protocol.client.IQ parent);
	public delegate void RoomParticipantEvent(Room room, RoomParticipant participant);
}
