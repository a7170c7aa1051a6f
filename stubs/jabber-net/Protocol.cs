// Stand-in for jabber-net: stanzas and queries as typed elements of the client's document.
namespace jabber.protocol
{
	using System;
	using System.Xml;

	public class Element : XmlElement
	{
		public Element(string localName, string ns, XmlDocument doc)
			: base("", localName, ns, doc)
		{
		}

		protected internal string GetElem(string name)
		{
			XmlElement e = this[name, NamespaceURI];
			return e == null ? null : e.InnerText;
		}

		protected internal void SetElem(string name, string value)
		{
			XmlElement e = this[name, NamespaceURI] ?? (XmlElement)AppendChild(OwnerDocument.CreateElement(name, NamespaceURI));
			e.InnerText = value;
		}
	}

	public class Packet : Element
	{
		public Packet(string localName, XmlDocument doc)
			: base(localName, "jabber:client", doc)
		{
		}

		public JID To
		{
			get { return HasAttribute("to") ? GetAttribute("to") : null; }
			set { SetAttribute("to", value); }
		}

		public JID From
		{
			get { return HasAttribute("from") ? GetAttribute("from") : null; }
		}

		internal string Id
		{
			get { return GetAttribute("id"); }
			set { SetAttribute("id", value); }
		}
	}

	/// <summary>
	/// The client's document: elements read from the stream and imported here get their typed class.
	/// </summary>
	class StanzaDocument : XmlDocument
	{
		public override XmlElement CreateElement(string prefix, string localName, string namespaceURI)
		{
			// Only these eight namespace and name pairs get a typed class in this stub. Any other
			// element, such as a roster query, stays a plain XmlElement. jabber-net's element
			// factory also gives typed classes to roster and many other elements.
			switch (namespaceURI + " " + localName)
			{
				case "jabber:client message": return new client.Message(this);
				case "jabber:client presence": return new client.Presence(this);
				case "jabber:client iq": return new client.IQ(this);
				case "jabber:iq:version query": return new iq.Version(this);
				case "jabber:iq:time query": return new iq.Time(this);
				case "jabber:iq:last query": return new iq.Last(this);
				case "jabber:iq:register query": return new iq.Register(this);
				case "jabber:x:data x": return new x.Data(this);
			}
			return base.CreateElement(prefix, localName, namespaceURI);
		}
	}
}

namespace jabber.protocol.client
{
	using System;
	using System.Xml;

	public enum IQType { get, set, result, error }

	public class Message : Packet
	{
		public Message(XmlDocument doc) : base("message", doc) { }
		public string Body { get { return GetElem("body"); } set { SetElem("body", value); } }
		public string Subject { get { return GetElem("subject"); } set { SetElem("subject", value); } }
	}

	public class Presence : Packet
	{
		public Presence(XmlDocument doc) : base("presence", doc) { ReceivedTime = DateTime.Now; }
		public string Show { get { return GetElem("show"); } set { SetElem("show", value); } }
		public string Status { get { return GetElem("status"); } set { SetElem("status", value); } }
		public string Priority { get { return GetElem("priority"); } set { SetElem("priority", value); } }
		/// <summary>When the presence was made, for a received one when it arrived.</summary>
		public DateTime ReceivedTime { get; private set; }
	}

	public class IQ : Packet
	{
		public IQ(XmlDocument doc) : base("iq", doc) { }

		public IQType Type
		{
			get { return (IQType)Enum.Parse(typeof(IQType), GetAttribute("type")); }
			set { SetAttribute("type", value.ToString()); }
		}

		public XmlElement Query
		{
			get
			{
				foreach (XmlNode n in ChildNodes)
					if (n is XmlElement)
						return (XmlElement)n;
				return null;
			}
		}

		/// <summary>The result addressed back, with an empty query of the same kind.</summary>
		public IQ GetResponse(XmlDocument doc)
		{
			IQ answer = new IQ(doc) { Type = IQType.result, To = From, Id = Id };
			XmlElement q = Query;
			if (q != null)
				answer.AppendChild(doc.CreateElement(q.Prefix, q.LocalName, q.NamespaceURI));
			return answer;
		}
	}
}

namespace jabber.protocol.iq
{
	using System.Xml;

	public class Version : Element
	{
		public Version(XmlDocument doc) : base("query", "jabber:iq:version", doc) { }
		public string OS { get { return GetElem("os"); } set { SetElem("os", value); } }
		public string EntityName { get { return GetElem("name"); } set { SetElem("name", value); } }
		public string Ver { get { return GetElem("version"); } set { SetElem("version", value); } }
	}

	public class Time : Element
	{
		public Time(XmlDocument doc) : base("query", "jabber:iq:time", doc) { }
		public string Display { get { return GetElem("display"); } set { SetElem("display", value); } }
	}

	public class Last : Element
	{
		public Last(XmlDocument doc) : base("query", "jabber:iq:last", doc) { }
	}

	public class Register : Element
	{
		public Register(XmlDocument doc) : base("query", "jabber:iq:register", doc) { }
		/// <summary>The server's data form, if it sent one.</summary>
		public x.Data Form { get { return this["x", "jabber:x:data"] as x.Data; } }
	}
}

namespace jabber.protocol.x
{
	using System.Xml;

	public class Data : Element
	{
		public Data(XmlDocument doc) : base("x", "jabber:x:data", doc) { }
	}
}
