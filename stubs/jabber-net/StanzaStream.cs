// Stand-in for jabber-net: the transport of one XMPP stream, a TCP socket with TLS on demand, its
// XML reader and writer.
namespace jabber.connection
{
	using System.IO;
	using System.Net.Security;
	using System.Net.Sockets;
	using System.Security.Authentication;
	using System.Text;
	using System.Xml;

	public class StanzaStream
	{
		readonly TcpClient tcp;
		readonly XmlDocument doc = new XmlDocument();
		readonly object writeLock = new object();
		Stream stream;
		XmlReader reader;

		internal StanzaStream(string host, int port)
		{
			tcp = new TcpClient(host, port);
			stream = tcp.GetStream();
		}

		internal SslStream Ssl { get; private set; }

		internal void Write(string text)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			lock (writeLock)
				stream.Write(bytes, 0, bytes.Length);
		}

		internal void StartTLS(string host, RemoteCertificateValidationCallback check)
		{
			Ssl = new SslStream(stream, false, check);
			Ssl.AuthenticateAsClient(host, null, SslProtocols.Tls12, false);
			stream = Ssl;
		}

		/// <summary>Sends a stream header and reads the server's, on a new reader.</summary>
		internal void Open(string to)
		{
			Write("<?xml version='1.0'?><stream:stream to='" + to + "' xmlns='jabber:client' xmlns:stream='http://etherx.jabber.org/streams' version='1.0'>");
			reader = XmlReader.Create(stream, new XmlReaderSettings { CloseInput = false });
			while (reader.Read())
				if (reader.NodeType == XmlNodeType.Element)
					return;
			throw new EndOfStreamException();
		}

		/// <summary>
		/// Reads the next whole element, or null at the stream's end. It builds the element from the
		/// reader's nodes and stops at its end tag, as reading on would wait for the next stanza.
		/// </summary>
		internal XmlElement Read()
		{
			XmlElement root = null, current = null;
			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						XmlElement e = doc.CreateElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);
						bool empty = reader.IsEmptyElement;
						while (reader.MoveToNextAttribute())
							if (reader.Prefix != "xmlns" && reader.Name != "xmlns")
								e.SetAttributeNode(doc.CreateAttribute(reader.Prefix, reader.LocalName, reader.NamespaceURI)).Value = reader.Value;
						if (current == null)
							root = e;
						else
							current.AppendChild(e);
						if (!empty)
							current = e;
						else if (current == null)
							return root;
						break;
					case XmlNodeType.Text:
					case XmlNodeType.CDATA:
					case XmlNodeType.Whitespace:
					case XmlNodeType.SignificantWhitespace:
						if (current != null)
							current.AppendChild(doc.CreateTextNode(reader.Value));
						break;
					case XmlNodeType.EndElement:
						if (current == null)
							return null;
						if (current == root)
							return root;
						current = (XmlElement)current.ParentNode;
						break;
				}
			}
			return null;
		}

		internal void Close()
		{
			try
			{
				Write("</stream:stream>");
			}
			catch (System.SystemException)
			{
			}
			tcp.Close();
		}
	}
}
