// Stand-in for jabber-net: a Jabber ID, user@server/resource.
namespace jabber
{
	public class JID
	{
		readonly string full;

		public JID(string jid)
		{
			// The string is kept as given, while jabber-net's JID stringpreps it and rejects
			// malformed IDs.
			full = jid;
		}

		public JID(string user, string server, string resource)
			: this((string.IsNullOrEmpty(user) ? "" : user + "@") + server + (string.IsNullOrEmpty(resource) ? "" : "/" + resource))
		{
		}

		internal string User
		{
			get { int at = Bare.IndexOf('@'); return at < 0 ? null : Bare.Substring(0, at); }
		}

		public string Bare
		{
			get { int slash = full.IndexOf('/'); return slash < 0 ? full : full.Substring(0, slash); }
		}

		public string Resource
		{
			get { int slash = full.IndexOf('/'); return slash < 0 ? null : full.Substring(slash + 1); }
		}

		public override string ToString()
		{
			return full;
		}

		public static implicit operator string(JID jid)
		{
			return jid == null ? null : jid.full;
		}

		public static implicit operator JID(string jid)
		{
			return jid == null ? null : new JID(jid);
		}
	}
}
