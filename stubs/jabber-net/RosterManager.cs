// Stand-in for jabber-net: the roster manager; it answers subscription requests.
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
