// Stand-in for jabber-net: the roster manager; it asks for the roster after login, which makes
// the server hand on subscription requests, and answers them.
namespace jabber.client
{
	using System.ComponentModel;
	using jabber.connection;
	using jabber.protocol.client;

	public enum AutoSubscriptionHanding { NONE, AllowAll }

	public class RosterManager : StreamComponent
	{
		public RosterManager(IContainer container) : base(container) { }

		public AutoSubscriptionHanding AutoAllow { get; set; }

		protected override void Attach(JabberClient client)
		{
			client.OnAuthenticate += delegate
			{
				IQ get = new IQ(client.Document) { Type = IQType.get };
				get.AppendChild(client.Document.CreateElement("query", "jabber:iq:roster"));
				client.Track(get, delegate { });
			};
			client.OnPresence += delegate(object sender, Presence pres)
			{
				if (AutoAllow != AutoSubscriptionHanding.AllowAll || pres.GetAttribute("type") != "subscribe")
					return;
				Presence allow = new Presence(client.Document) { To = pres.From.Bare };
				allow.SetAttribute("type", "subscribed");
				client.Write(allow);
			};
		}
	}
}
