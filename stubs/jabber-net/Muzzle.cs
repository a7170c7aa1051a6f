// Stand-in for jabber-net's muzzle: the login dialog, the data form dialog and the stanza log.
namespace muzzle
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.IO;
	using System.Windows.Forms;
	using System.Xml;
	using jabber;
	using jabber.client;
	using Message = jabber.protocol.client.Message;
	using jabber.protocol.x;

	/// <summary>A dialog of labelled text boxes with OK and Cancel.</summary>
	public class FieldsForm : Form
	{
		int top = 8;

		public FieldsForm(string title)
		{
			Text = title;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ClientSize = new Size(330, 40);
		}

		protected TextBox AddField(string name, string label, string value)
		{
			Controls.Add(new Label { Text = label, Location = new Point(8, top + 3), Size = new Size(110, 20) });
			TextBox box = new TextBox { Name = name, Text = value, Location = new Point(120, top), Size = new Size(200, 20) };
			Controls.Add(box);
			top += 28;
			return box;
		}

		protected void AddButtons()
		{
			Button ok = new Button { Name = "OK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(164, top + 4) };
			Button cancel = new Button { Name = "Cancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(245, top + 4) };
			Controls.Add(ok);
			Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
			ClientSize = new Size(330, top + 36);
		}
	}

	public class ClientLogin : FieldsForm
	{
		readonly TextBox user, server, password;

		ClientLogin(XmlElement saved)
			: base("Login")
		{
			user = AddField("user", "User", saved == null ? "" : saved.GetAttribute("user"));
			server = AddField("server", "Server", saved == null ? "" : saved.GetAttribute("server"));
			password = AddField("password", "Password", saved == null ? "" : saved.GetAttribute("password"));
			password.PasswordChar = '*';
			AddButtons();
		}

		/// <summary>Asks for user, server and password, remembered in file, then connects.</summary>
		public static void Login(JabberClient client, string file)
		{
			XmlDocument doc = new XmlDocument();
			if (File.Exists(file))
				doc.Load(file);
			else
				doc.AppendChild(doc.CreateElement("login"));
			using (ClientLogin dialog = new ClientLogin(doc.DocumentElement))
			{
				if (dialog.ShowDialog() != DialogResult.OK)
					return;
				doc.DocumentElement.SetAttribute("user", client.User = dialog.user.Text);
				doc.DocumentElement.SetAttribute("server", client.Server = dialog.server.Text);
				doc.DocumentElement.SetAttribute("password", client.Password = dialog.password.Text);
				doc.Save(file);
			}
			client.Connect();
		}
	}

	/// <summary>A data form (jabber:x:data) as a dialog, one row per field.</summary>
	public class XDataForm : FieldsForm
	{
		const string XDATA = "jabber:x:data";
		readonly XmlElement form;
		readonly JID sender;
		readonly Dictionary<string, TextBox> boxes = new Dictionary<string, TextBox>();

		public XDataForm(Message msg)
			: this((Data)msg["x", XDATA])
		{
			sender = msg.From;
		}

		public XDataForm(Data form)
			: base(form.GetElem("title") ?? "Form")
		{
			this.form = form;
			foreach (XmlElement field in form.GetElementsByTagName("field", XDATA))
			{
				string type = field.GetAttribute("type");
				if (type == "hidden")
					continue;
				string label = field.HasAttribute("label") ? field.GetAttribute("label") : field.GetAttribute("var");
				TextBox box = AddField(field.GetAttribute("var"), label, string.Join("\r\n", Values(field)));
				box.ReadOnly = type == "fixed";
				if (type == "text-private")
					box.PasswordChar = '*';
				boxes[field.GetAttribute("var")] = box;
			}
			AddButtons();
		}

		/// <summary>The submitted form, or after Cancel an empty cancelled one, as a message back to its sender.</summary>
		public Message GetResponse()
		{
			Message msg = new Message(form.OwnerDocument) { To = sender };
			if (DialogResult != DialogResult.OK)
			{
				((XmlElement)msg.AppendChild(form.OwnerDocument.CreateElement("x", XDATA))).SetAttribute("type", "cancel");
				return msg;
			}
			msg.AppendChild(form.CloneNode(true));
			FillInResponse((Data)msg["x", XDATA]);
			return msg;
		}

		/// <summary>Writes the answers into data, as a submitted form.</summary>
		public void FillInResponse(Data data)
		{
			data.SetAttribute("type", "submit");
			foreach (XmlElement field in data.GetElementsByTagName("field", XDATA))
			{
				TextBox box;
				if (!boxes.TryGetValue(field.GetAttribute("var"), out box) || box.ReadOnly)
					continue;
				while (field["value", XDATA] != null)
					field.RemoveChild(field["value", XDATA]);
				foreach (string line in box.Lines)
					field.AppendChild(data.OwnerDocument.CreateElement("value", XDATA)).InnerText = line;
			}
		}

		static List<string> Values(XmlElement field)
		{
			List<string> values = new List<string>();
			foreach (XmlElement value in field.GetElementsByTagName("value", XDATA))
				values.Add(value.InnerText);
			return values;
		}
	}

	/// <summary>Shows each stanza its Stream sends and receives, and its errors.</summary>
	public class XmppDebugger : RichTextBox
	{
		JabberClient stream;

		public XmppDebugger()
		{
			ReadOnly = true;
		}

		public Color ErrorColor { get; set; }
		public Color OtherColor { get; set; }
		public Color ReceiveColor { get; set; }
		public Color SendColor { get; set; }
		public Color TextColor { get; set; }
		public JID OverrideFrom { get; set; }

		public JabberClient Stream
		{
			get { return stream; }
			set
			{
				stream = value;
				stream.OnReadText += delegate(string text) { Append("RECV: " + text, ReceiveColor); };
				stream.OnWriteText += delegate(string text) { Append("SEND: " + text, SendColor); };
				stream.OnError += delegate(object sender, Exception ex) { Append("ERROR: " + ex.Message, ErrorColor); };
			}
		}

		void Append(string text, Color color)
		{
			SelectionStart = TextLength;
			SelectionColor = color;
			AppendText(text + "\r\n");
		}
	}
}
