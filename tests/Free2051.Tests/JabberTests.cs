/*
 * Tests that drive the thermometer's main form against a local XMPP server. A second connection
 * made by Peer plays the other party. Each test opens and logs in the form, feeds it sensor
 * readings, clicks or stanzas from the peer, and then checks several things: the status bar
 * panels, the measurement rows, the map markers, the chat tabs and saved settings, and the stanzas
 * that reach the peer. Peer.WaitFor matches a received stanza by a substring of its XML and prints
 * everything received when it gives up.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using jabber.client;
using muzzle;
using Temperature.Application.Free2051;
using Xunit;

namespace Free2051.Tests
{
	public class JabberTests
	{
		/// <summary>
		/// This is the full JID the form logs in as: Peer.Login's default user free2051 on server
		/// localhost, with Peer.Connected's default resource home.
		/// </summary>
		const string Me = "free2051@localhost/home";
		const string Room = "lounge@conference.localhost";

		/// <summary>
		/// Judging by the asserted texts, panel 0 holds the connection state, panel 1 the security
		/// and panel 2 the presence.
		/// </summary>
		static string Panel(Form form, int i)
		{
			return Ui.Find<StatusBar>(form, "sb").Panels[i].Text;
		}

		static JabberClient Client(MainFrm form)
		{
			return Ui.Get<JabberClient>(form, "jabberClient1");
		}

		/// <summary>
		/// First throws when no row has this place, so callers make sure such a row exists before
		/// using it.
		/// </summary>
		static ListViewItem Row(MainFrm form, string place)
		{
			return Rows(form, place).First();
		}

		static ListViewItem[] Rows(MainFrm form, string place)
		{
			return Ui.Find<ListView>(form, "lvMeasurements").Items.Cast<ListViewItem>().Where(i => (string)Ui.Prop(i, "Place") == place).ToArray();
		}

		static ChatControl Tab(MainFrm form, int i)
		{
			// The cast assumes the page's first control is a ChatControl and throws for any other
			// control.
			return (ChatControl)Ui.Find<TabControl>(form, "ChatTC").TabPages[i].Controls[0];
		}

		[Fact]
		public void ConnectShowsTheStatusAndPressingAgainDisconnects()
		{
			// With no arguments, the params array is empty rather than null, so the saved chat
			// list is replaced by an empty one. Connected returns only once the form's client is
			// authenticated.
			using (var form = Peer.Connected())
			{
				Assert.Equal("Connected", Panel(form, 0));
				Assert.Equal("SSL", Panel(form, 1));
				// Peer and the form both start TLS, and the tooltip is expected to carry the
				// self-signed server certificate's subject.
				Assert.Contains("CN=localhost", Ui.Find<StatusBar>(form, "sb").Panels[1].ToolTipText);
				Assert.Equal("Available", Panel(form, 2));
				Assert.Contains("RECV: <success", Ui.Find<Control>(form, "xmppDebugger1").Text);
				Assert.Contains("SEND: <presence", Ui.Find<Control>(form, "xmppDebugger1").Text);
				Ui.Click(form, "ConnectBtn");
				Assert.Equal("Disconnected", Panel(form, 0));
				Assert.Equal("Offline", Panel(form, 2));
			}
		}

		[Fact]
		public void ASecondLoginOnTheSameResourceShowsTheStreamError()
		{
			// The second connection uses the form's own user and resource, home, and the form is
			// expected to show the server's stream error and go offline.
			using (var form = Peer.Connected())
			using (new Peer("free2051", "home"))
			{
				Ui.WaitFor(() => Panel(form, 0).StartsWith("Stream error"));
				Assert.Equal("Offline", Panel(form, 2));
			}
		}

		[Fact]
		public void TheSelfSignedCertificateIsAcceptedOnlyWithTheBoxChecked()
		{
			// The setting is saved before the form opens, so the form starts with the box
			// unchecked.
			Ui.Settings["AcceptInvalidServerCertificate"] = false;
			Ui.Settings.Save();
			using (var form = Ui.Open())
			{
				Peer.Login(form);
				Ui.WaitFor(() => Panel(form, 0).StartsWith("Error: "));
				Assert.False(Client(form).IsAuthenticated);
				Ui.Find<CheckBox>(form, "InvalidCertCB").Checked = true;
			}
			// The first form is closed by now, so this checks that ticking the box was persisted.
			Assert.True((bool)Ui.Settings["AcceptInvalidServerCertificate"]);
			using (var form = Ui.Open())
			{
				Peer.Login(form);
				Ui.WaitFor(() => Client(form).IsAuthenticated);
				// Unchecked, it is refused again at once.
				Ui.Find<CheckBox>(form, "InvalidCertCB").Checked = false;
				// ConnectBtn disconnects the authenticated session, and the login that follows
				// runs with the box unchecked.
				Ui.Click(form, "ConnectBtn");
				Peer.Login(form);
				Ui.WaitFor(() => Panel(form, 0).StartsWith("Error: "));
				Assert.False(Client(form).IsAuthenticated);
			}
		}

		[Fact]
		public void AFailedLoginOffersRegistration()
		{
			// Ticks give a name no earlier run has registered, so the first login fails as
			// unknown.
			string user = "u" + DateTime.Now.Ticks;
			using (var form = Peer.Connected())
			{
				// Connected has already logged in, so this click disconnects before the login with
				// the unknown user.
				Ui.Click(form, "ConnectBtn");
				// Cancel closes the connection.
				var asked = Ui.MessageBox(DialogResult.Cancel);
				Peer.Login(form, user);
				Ui.WaitFor(() => asked.Count == 1 && Panel(form, 0) == "Disconnected");
				Assert.Contains("Create new account?", asked[0]);
				// OK registers through the server's form, then logs in.
				Ui.MessageBox(DialogResult.OK);
				Ui.Ok<XDataForm>(f => { Ui.Find<TextBox>(f, "username").Text = user; Ui.Find<TextBox>(f, "password").Text = "pw"; });
				Peer.Login(form, user, "pw");
				Ui.WaitFor(() => Client(form).IsAuthenticated);
				// The bare JID drops the resource, for example u123@localhost.
				Assert.Equal(user + "@localhost", Client(form).JID.Bare);
				// A name that is taken fails.
				Ui.Click(form, "ConnectBtn");
				Ui.MessageBox(DialogResult.OK);
				Ui.Ok<XDataForm>(f => { Ui.Find<TextBox>(f, "username").Text = "other"; Ui.Find<TextBox>(f, "password").Text = "pw"; });
				// Other tests authenticate as other with the password secret, so the account
				// exists. Logging in with a wrong password brings the offer, and registering the
				// taken name then fails.
				Peer.Login(form, "other", "wrong");
				Ui.WaitFor(() => Panel(form, 0) == "Registration error");
			}
		}

		[Fact]
		public void ReadingsArePublishedWhenNewOrMovedFromTheApprovedValue()
		{
			using (var form = Peer.Connected())
			using (var peer = new Peer("free2051", "peer"))
			{
				// The test expects this serial to map to Dwór. The published status is place ;
				// temperature to one decimal ; lat ; lon, so 25.0625 is sent as 25.1.
				Ui.Call(form, "DodajPozycje", "28537F5A000000A8", 25.0625, (double?)52.5, (double?)18.25);
				var pres = peer.WaitFor("Dwór ; 25.1 ; 52.5 ; 18.25");
				Assert.Contains("<show>dnd</show>", pres.OuterXml);
				Assert.Contains("<priority>1</priority>", pres.OuterXml);
				// Own presence from this resource adds no graph point.
				Ui.WaitFor(() => (double?)Ui.Prop(Row(form, "Dwór"), "JabberApprovedMeasurement") == 25.1);
				Assert.Single(Ui.Points(Row(form, "Dwór")));
				// 25.5 is expected not to be published while 27.0 is, so the peer sees only the
				// second.
				Ui.Call(form, "DodajPozycje", "28537F5A000000A8", 25.5, (double?)52.5, (double?)18.25);
				Ui.Call(form, "DodajPozycje", "28537F5A000000A8", 27.0, (double?)52.5, (double?)18.25);
				peer.WaitFor("Dwór ; 27.0");
				Assert.DoesNotContain(peer.Received, e => e.OuterXml.Contains("Dwór ; 25.5"));
			}
		}

		[Fact]
		public void ADoubleClickedRowSendsTheApprovedTemperature()
		{
			using (var form = Peer.Connected())
			using (var peer = new Peer("free2051", "peer"))
			{
				Ui.Call(form, "DodajPozycje", "28537F5A000000A8", 25.0625, (double?)52.5, (double?)18.25);
				var lv = Ui.Find<ListView>(form, "lvMeasurements");
				// The hover selects the row for the double click. The dialog shows the raw 25.0625
				// rather than the rounded 25.1, and the edited 24.5 is sent with the row's
				// coordinates.
				Ui.Call(form, "lvMeasurements_ItemMouseHover", lv, new ListViewItemMouseHoverEventArgs(lv.Items[0]));
				decimal shown = 0;
				Ui.Ok<FrmMeasurement>(f => { shown = f.nudTemperature.Value; f.nudTemperature.Value = 24.5m; });
				Ui.Call(form, "lvMeasurements_DoubleClick", lv, EventArgs.Empty);
				Assert.Equal(25.0625m, shown);
				peer.WaitFor("Dwór ; 24.5 ; 52.5 ; 18.25");
			}
		}

		[Fact]
		public void ADoubleClickAnywhereOnARowWithoutSerialSendsIt()
		{
			using (var form = Peer.Connected())
			using (var peer = new Peer("free2051", "peer"))
			{
				// The peer is another resource of the same account, so its status creates a row
				// for Góra with no serial.
				peer.Send("<presence xmlns='jabber:client'><status>Góra ; 20.5 ; 52.1 ; 18.1</status></presence>");
				Ui.WaitFor(() => Rows(form, "Góra").Length == 1);
				var lv = Ui.Find<ListView>(form, "lvMeasurements");
				var row = Row(form, "Góra");
				// This calls the list's own hover override rather than the form's handler.
				Ui.Call(lv, "OnItemMouseHover", new ListViewItemMouseHoverEventArgs(row));
				decimal shown = 0;
				Ui.Ok<FrmMeasurement>(f => { shown = f.nudTemperature.Value; f.nudTemperature.Value = 21.5m; });
				// Two clicks on the place cell, as Mono's list gets them from the mouse.
				var items = Ui.Get<Control>(lv, "item_control");
				// SubItems[3] is the place column. Its centre, in list coordinates, is turned
				// through screen coordinates into the client coordinates of the inner item
				// control, and a left press and release with a click count of 2 are sent there.
				var cell = row.SubItems[3].Bounds;
				var at = items.PointToClient(lv.PointToScreen(new System.Drawing.Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2)));
				var click = new MouseEventArgs(MouseButtons.Left, 2, at.X, at.Y, 0);
				Ui.Call(items, "OnMouseDown", click);
				Ui.Call(items, "OnMouseUp", click);
				Assert.Equal(20.5m, shown);
				peer.WaitFor("Góra ; 21.5 ; 52.1 ; 18.1");
			}
		}

		[Fact]
		public void ASensorReadingUpdatesTheRowAnotherResourceMadeForItsPlace()
		{
			using (var form = Peer.Connected())
			using (var peer = new Peer("free2051", "peer"))
			{
				peer.Send("<presence xmlns='jabber:client'><status>Weranda ; 20.0 ; 52.3 ; 18.1</status></presence>");
				Ui.WaitFor(() => Rows(form, "Weranda").Length == 1);
				// A first reading within 1.9 x 0.1 of the approved 20.0, then one beyond it for another place.
				Ui.Call(form, "DodajPozycje", "284C845A00000001", 20.1, (double?)52.3, (double?)18.1);
				Ui.Call(form, "DodajPozycje", "284C845A00000001", 20.15, (double?)52.3, (double?)18.1);
				peer.Send("<presence xmlns='jabber:client'><status>Konik ; 20.0 ; 52.3 ; 18.1</status></presence>");
				Ui.WaitFor(() => Rows(form, "Konik").Length == 1);
				Ui.Call(form, "DodajPozycje", "28B57B5A0000002C", 25.0, (double?)52.3, (double?)18.1);
				peer.WaitFor("Konik ; 25.0");
				// The first sensor's readings are expected to attach its serial to the peer's
				// Weranda row rather than add a row. The other sensor's 25.0 goes to Konik.
				Assert.Equal("284C845A00000001", Ui.Prop(Assert.Single(Rows(form, "Weranda")), "Serial"));
				Assert.DoesNotContain(peer.Received, e => e.OuterXml.Contains("Weranda ; 20.1") || e.OuterXml.Contains("Weranda ; 20.2"));
			}
		}

		[Fact]
		public void OwnPresenceFromAnotherResourceApprovesAndMapsThePlace()
		{
			using (var form = Peer.Connected())
			using (var peer = new Peer("free2051", "peer"))
			{
				var map = Ui.Find<csmapcontrol.MapControl>(form, "mcLocations");
				peer.Send("<presence xmlns='jabber:client'><status>Góra ; 20.5 ; 52.1 ; 18.1</status></presence>");
				// The map gets one marker for the place. The second status moves the same marker
				// and adds a second graph point to the row.
				Ui.WaitFor(() => map.Markers.Count == 1);
				var row = Row(form, "Góra");
				Assert.Null(Ui.Prop(row, "Serial"));
				Assert.Equal(20.5, Ui.Prop(row, "JabberApprovedMeasurement"));
				Assert.Equal(52.1, map.Markers[0].lat);
				Assert.Single(Ui.Points(row));
				peer.Send("<presence xmlns='jabber:client'><status>Góra ; 21 ; 52.2 ; 18.3</status></presence>");
				Ui.WaitFor(() => map.Markers[0].lat == 52.2);
				Assert.Equal(18.3, map.Markers[0].lon);
				Assert.Single(map.Markers);
				Assert.Equal(2, Ui.Points(row).Count);
			}
		}

		[Fact]
		public void TheNameBoxSetsTheResource()
		{
			using (var form = Peer.Connected())
			{
				Ui.Click(form, "ConnectBtn");
				Ui.Find<TextBox>(form, "tbName").Text = "cellar";
				// The text is saved to the setting as it is typed, before any login.
				Assert.Equal("cellar", Ui.Settings["JabberResource"]);
				Peer.Login(form);
				Ui.WaitFor(() => Client(form).IsAuthenticated);
				Assert.Equal("cellar", Client(form).JID.Resource);
			}
		}

		[Fact]
		public void TheBotJoinsTheTabsRoomsAfterLoginAndAnswersThere()
		{
			using (var peer = new Peer("other", "x"))
			{
				// The peer is in the room before the form connects, so it receives the greeting
				// the bot sends there on joining.
				peer.Join(Room, "alice");
				// A chat entry is the room JID and the nick joined by a backslash. The form is
				// expected to join it after login and report that there are no measurements yet.
				using (var form = Peer.Connected("home", Room + "\\bot"))
				{
					peer.WaitFor("No temperature measurements at location lat=");
					Ui.Call(form, "DodajPozycje", "28537F5A000000A8", 25.0625, (double?)52.5, (double?)18.25);
					peer.Send("<message xmlns='jabber:client' type='groupchat' to='" + Room + "'><body>bot: ?</body></message>");
					// Tab 0 logs each message as FROM, SUB, TO and BODY. The empty subject leaves
					// two spaces.
					Ui.WaitFor(() => Tab(form, 0).textBox1.Text.Contains("FROM: " + Room + "/alice: SUB:  TO: " + Me + " BODY: bot: ?"));
					// OuterXml escapes the ampersand in the link as &amp;.
					Assert.Contains("( http://mapa.ump.waw.pl/ump-www/?zoom=13&amp;", peer.WaitFor("\n25.0625 - Dwór - ").OuterXml);
					// A bare ? is expected to give temperature, place and link, while ?? also puts
					// the serial first and other text brings the introduction.
					peer.Send("<message xmlns='jabber:client' type='groupchat' to='" + Room + "'><body>bot: ??</body></message>");
					peer.WaitFor("\n28537F5A000000A8 - 25.0625 - Dwór - ");
					peer.Send("<message xmlns='jabber:client' type='groupchat' to='" + Room + "'><body>bot: hello</body></message>");
					peer.WaitFor("Jestem botem temperaturowym");
					peer.Send("<message xmlns='jabber:client' type='chat' to='" + Room + "/bot'><body>?</body></message>");
					// A private chat to the bot's room nick must be answered by a message that is
					// not of type groupchat.
					peer.WaitFor(e => e.OuterXml.Contains("Temperature at location") && e.GetAttribute("type") != "groupchat");
				}
			}
		}

		[Fact]
		public void ChatTabsAreAddedRenamedJoinedDeletedAndKept()
		{
			const string garden = "garden@conference.localhost";
			Ui.NewUser();
			using (var peer = new Peer("other", "x"))
			{
				// A null chats array leaves ChatJIDs as saved, so the first entry is expected to
				// be the default one.
				using (var form = Peer.Connected("home", null))
				{
					peer.Join(garden, "alice");
					Ui.Ok<ChatJoiningForm>(f => { f.ChatTB.Text = garden; f.NickTB.Text = "bot"; });
					Ui.Click(form, "ChatAddBtn");
					var chats = (System.Collections.Specialized.StringCollection)Ui.Settings["ChatJIDs"];
					Assert.Equal(new[] { "???ChatJID", garden + "\\bot" }, chats.Cast<string>());
					var tab = Ui.Find<TabControl>(form, "ChatTC").TabPages[1];
					// Renaming the nick in the tab rewrites its entry in place.
					Ui.Find<TextBox>(tab, "NickTB").Text = "thermo";
					Assert.Equal(new[] { "???ChatJID", garden + "\\thermo" }, chats.Cast<string>());
					Ui.Click(tab, "btnChatConnect");
					// The tab's own connect button joins the room under the new nick, and the peer
					// sees presence from it.
					peer.WaitFor("from=\"" + garden + "/thermo\"");
					// The first tab, the default chat without a nick, is the selected one.
					Ui.Click(form, "ChatDelBtn");
					Assert.Equal(new[] { garden + "\\thermo" }, chats.Cast<string>());
				}
				// Reload rereads the saved settings, so the new form shows only what the delete
				// persisted.
				Ui.Settings.Reload();
				using (var form = Ui.Open())
					Assert.Equal(garden + "\\thermo", Assert.Single(Ui.Find<TabControl>(form, "ChatTC").TabPages.Cast<TabPage>()).Text);
			}
		}

		[Fact]
		public void MessagesShowInTheirTabAndFormsAreAnswered()
		{
			using (var form = Peer.Connected())
			using (var peer = new Peer("other", "x"))
			{
				// Connected emptied the chat list, so the tab added here for other@localhost is
				// tab 0.
				Ui.Ok<ChatJoiningForm>(f => { f.ChatTB.Text = "other@localhost"; f.NickTB.Text = "me"; });
				Ui.Click(form, "ChatAddBtn");
				peer.Send("<message xmlns='jabber:client' to='" + Me + "'><body>hello</body></message>");
				Ui.WaitFor(() => Tab(form, 0).textBox1.Text.Contains("FROM: other@localhost/x: SUB:  TO: " + Me + " BODY: hello"));
				// The data form has one text field, answer. The test expects a text box of that
				// name and a reply of type submit carrying the typed value.
				const string Form = "<message xmlns='jabber:client' to='" + Me + "'><x xmlns='jabber:x:data' type='form'><field var='answer' type='text-single'><value>1</value></field></x></message>";
				Ui.Ok<XDataForm>(f => Ui.Find<TextBox>(f, "answer").Text = "42");
				peer.Send(Form);
				Assert.Contains("<value>42</value>", peer.WaitFor("type=\"submit\"").OuterXml);
				// Cancel sends the form back empty, as cancelled.
				Ui.Answer(f => f is XDataForm, f => f.DialogResult = DialogResult.Cancel);
				peer.Send(Form);
				// A cancelled form must come back with type cancel and no fields.
				Assert.DoesNotContain("<field", peer.WaitFor("type=\"cancel\"").OuterXml);
			}
		}

		[Fact]
		public void QueriesAreAnswered()
		{
			using (var form = Peer.Connected())
			using (var peer = new Peer("other", "x"))
			{
				peer.Send("<iq xmlns='jabber:client' type='get' id='v' to='" + Me + "'><query xmlns='jabber:iq:version'/></iq>");
				var version = peer.WaitFor("id=\"v\"").OuterXml;
				Assert.Contains("<name>thermometer.example</name>", version);
				Assert.Contains("<version>test</version>", version);
				// The os element is expected to start with the runtime's OS version string.
				Assert.Contains("<os>" + Environment.OSVersion, version);
				peer.Send("<iq xmlns='jabber:client' type='get' id='t' to='" + Me + "'><query xmlns='jabber:iq:time'/></iq>");
				Assert.Contains("<display>", peer.WaitFor("id=\"t\"").OuterXml);
				peer.Send("<iq xmlns='jabber:client' type='get' id='l' to='" + Me + "'><query xmlns='jabber:iq:last'/></iq>");
				Assert.Contains("type=\"result\"", peer.WaitFor("id=\"l\"").OuterXml);
			}
		}

		[Fact]
		public void SubscriptionRequestsAreAllowed()
		{
			using (var form = Peer.Connected())
			using (var peer = new Peer("other", "x"))
			{
				// The roster entry is removed first so that the subscribe is a fresh request.
				// Peer's RosterManager keeps AutoAllow at NONE, so the subscribed reply has to
				// come from the form.
				peer.Send("<iq xmlns='jabber:client' type='set' id='r'><query xmlns='jabber:iq:roster'><item jid='free2051@localhost' subscription='remove'/></query></iq>");
				peer.WaitFor("id=\"r\"");
				peer.Send("<presence xmlns='jabber:client' type='subscribe' to='free2051@localhost'/>");
				peer.WaitFor("type=\"subscribed\"");
			}
		}
	}
}
