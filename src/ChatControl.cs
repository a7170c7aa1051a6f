/*
 * A user control with a chat box and a nick box that reports edits and Join clicks through two
 * events. Each text change in either box raises JIDChanged with the previously reported key and
 * the new "chat\nick" key, then keeps the new key as lastJid. The Join button raises Connect with
 * the current chat and nick.
 */
namespace Temperature.Application.Free2051
{
	using System;
	using System.Windows.Forms;
	using Temperature.Library;
	using jabber.protocol.client;
	using jabber.client;
	using jabber;

	public partial class ChatControl : UserControl
	{
		#region Fields
		/// <summary>
		/// Key last reported in "chat\nick" form; it is passed as the old value in the next
		/// JIDChanged.
		/// </summary>
		string lastJid;
		#endregion Fields

		#region Constructors
		public ChatControl()
		{
			InitializeComponent();
		}
		public ChatControl(string chat, string nick)
			: this()
		{
			JID = chat;
			Nick = nick;
			// No handler can be attached yet, so the setters above raise nothing, and the starting
			// key is set here, as the settings hold it: "chat\nick", or "chat" alone without a nick.
			lastJid = string.IsNullOrEmpty(nick) ? chat : chat + "\\" + nick;
		}
		#endregion Constructors

		#region Properties
		
		public string JID
		{
			get { return ChatTB.Text; }
			private set { ChatTB.Text = value; }
		}
		public string Nick
		{
			get { return NickTB.Text; }
			private set { NickTB.Text = value; }
		}
		#endregion Properties

		#region Handlers

		private void ChatOrNickTB_TextChanged(object sender, System.EventArgs e)
		{
			// With no handler attached, lastJid is not advanced, so a handler attached later
			// receives the key from before those unobserved edits as "was".
			if (JIDChanged != null)
			{
				// Unlike the constructor's starting key, this always appends the backslash, so
				// chat "room" with an empty nick gives "room\".
				var newJid = ChatTB.Text + "\\" + NickTB.Text;
				JIDChanged(sender, lastJid, newJid);
				lastJid = newJid;
			}
		}
		#endregion Handlers

		#region Events handling
		public delegate void JIDChangedEventHandler(object sender, string was, string newJID);
		public event JIDChangedEventHandler JIDChanged;

		public delegate void ConnectEventHandler(object sender, string chat, string nick);
		public event ConnectEventHandler Connect;
		#endregion Events handling

		private void btnChatConnect_Click(object sender, EventArgs e)
		{
			// Both values are passed exactly as typed; empty text is not filtered out.
			if (Connect != null) Connect(sender,JID, Nick);
		}
	}
}
