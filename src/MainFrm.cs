#define TyLogowanieWszystkiegoNaComUZero

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO.Ports;
using System.IO;
using Temperature.Application.Free2051.MyListView;
using System.Globalization;
using Temperature.Library;
using csmapcontrol;
using System.Xml;
using jabber.protocol;
using jabber.client;
using jabber.connection;
using muzzle;
using jabber;

namespace Temperature.Application.Free2051
{
    public class MainFrm : System.Windows.Forms.Form
    {
        #region constants
        const string LF = "\r\n";
        #endregion
        #region fields
        private System.ComponentModel.IContainer components = null;
        private PolledSerialPort serialPort1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button StartBtn;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ComboBox comPortCB;
        private System.Windows.Forms.TabControl tcMeasurementsGraph;
        private System.Windows.Forms.TabPage tpMeasurements;
        private System.Windows.Forms.ListView lvMeasurements;
        private System.Windows.Forms.TabPage tpGraph;
        private System.Windows.Forms.PictureBox pbGraph;
        private System.Windows.Forms.TextBox logTB;
        private Temperature.Library.P2PComponent p2PComponent1;
        private jabber.client.JabberClient jabberClient1;
        private jabber.client.RosterManager rosterManager1;
        private System.Windows.Forms.StatusBar sb;
        private System.Windows.Forms.StatusBarPanel pnlCon;
        private System.Windows.Forms.StatusBarPanel pnlSSL;
        private System.Windows.Forms.StatusBarPanel pnlPresence;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.TabPage tpChat;
        private System.Windows.Forms.Panel panel2;
        private ConferenceManager muc;
        private Button ConnectBtn;
        private Panel panel4;
        private Button DirectoryBtn;
        private TabControl ChatTC;
        private System.Windows.Forms.Button ChatDelBtn;
        private Button ChatAddBtn;
        private TabPage XMPPLogTP;
        private XmppDebugger xmppDebugger1;
        private CheckBox InvalidCertCB;
        private TabPage LogTP;
        private TabPage tpLocation;
        private MapControl mcLocation;
        private TabPage tpLocations;
        private MapControl mcLocations;
        private byte[] _bBuforCom1 = new byte[100];
        private int _bBuforCom1Filled = 0;
        private TrackBar tbLocationScale;
        private TrackBar tbLocationsScale;
        private Temperature.Library.Stoper _stoper;
        private MyListView.ListViewSettings _stgs;
        private bool m_err = false;
        private bool m_connected = false;
        private ToolTip toolTip1;
        private string filePath;
        private MyListView.ListViewItemWithGraph selectedItem;
        private jabber.connection.PubSubManager pubSubManager1;
        #endregion

        #region constructor
        public MainFrm()
        {
            InitializeComponent();
            _stoper = new Library.Stoper();
            _stgs = new MyListView.ListViewSettings(lvMeasurements);
        }
        #endregion

        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainFrm));
            this.serialPort1 = new PolledSerialPort(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.InvalidCertCB = new System.Windows.Forms.CheckBox();
            this.ConnectBtn = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.comPortCB = new System.Windows.Forms.ComboBox();
            this.StartBtn = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tcMeasurementsGraph = new System.Windows.Forms.TabControl();
            this.tpMeasurements = new System.Windows.Forms.TabPage();
            this.lvMeasurements = new System.Windows.Forms.ListView();
            this.panel4 = new System.Windows.Forms.Panel();
            this.DirectoryBtn = new System.Windows.Forms.Button();
            this.tpGraph = new System.Windows.Forms.TabPage();
            this.pbGraph = new System.Windows.Forms.PictureBox();
            this.tpChat = new System.Windows.Forms.TabPage();
            this.ChatTC = new System.Windows.Forms.TabControl();
            this.panel2 = new System.Windows.Forms.Panel();
            this.ChatDelBtn = new System.Windows.Forms.Button();
            this.ChatAddBtn = new System.Windows.Forms.Button();
            this.XMPPLogTP = new System.Windows.Forms.TabPage();
            this.xmppDebugger1 = new muzzle.XmppDebugger();
            this.jabberClient1 = new jabber.client.JabberClient(this.components);
            this.LogTP = new System.Windows.Forms.TabPage();
            this.logTB = new System.Windows.Forms.TextBox();
            this.tpLocation = new System.Windows.Forms.TabPage();
            this.tbLocationScale = new System.Windows.Forms.TrackBar();
            this.mcLocation = new csmapcontrol.MapControl();
            this.tpLocations = new System.Windows.Forms.TabPage();
            this.tbLocationsScale = new System.Windows.Forms.TrackBar();
            this.mcLocations = new csmapcontrol.MapControl();
            this.p2PComponent1 = new Temperature.Library.P2PComponent(this.components);
            this.rosterManager1 = new jabber.client.RosterManager(this.components);
            this.sb = new System.Windows.Forms.StatusBar();
            this.pnlCon = new System.Windows.Forms.StatusBarPanel();
            this.pnlSSL = new System.Windows.Forms.StatusBarPanel();
            this.pnlPresence = new System.Windows.Forms.StatusBarPanel();
            this.muc = new jabber.connection.ConferenceManager(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pubSubManager1 = new jabber.connection.PubSubManager(this.components);
            this.panel1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.tcMeasurementsGraph.SuspendLayout();
            this.tpMeasurements.SuspendLayout();
            this.panel4.SuspendLayout();
            this.tpGraph.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbGraph)).BeginInit();
            this.tpChat.SuspendLayout();
            this.panel2.SuspendLayout();
            this.XMPPLogTP.SuspendLayout();
            this.LogTP.SuspendLayout();
            this.tpLocation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbLocationScale)).BeginInit();
            this.tpLocations.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbLocationsScale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlCon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlSSL)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlPresence)).BeginInit();
            this.SuspendLayout();
            // 
            // serialPort1
            // 
            this.serialPort1.BaudRate = 2400;
            this.serialPort1.ParityReplace = ((byte)(0));
            this.serialPort1.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(this.serialPort1_DataReceived);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.InvalidCertCB);
            this.panel1.Controls.Add(this.ConnectBtn);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.tbName);
            this.panel1.Controls.Add(this.comPortCB);
            this.panel1.Controls.Add(this.StartBtn);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // InvalidCertCB
            // 
            resources.ApplyResources(this.InvalidCertCB, "InvalidCertCB");
            this.InvalidCertCB.Name = "InvalidCertCB";
            this.InvalidCertCB.UseVisualStyleBackColor = true;
            this.InvalidCertCB.CheckedChanged += new System.EventHandler(this.InvalidCertCB_CheckedChanged);
            // 
            // ConnectBtn
            // 
            resources.ApplyResources(this.ConnectBtn, "ConnectBtn");
            this.ConnectBtn.Name = "ConnectBtn";
            this.ConnectBtn.UseVisualStyleBackColor = true;
            this.ConnectBtn.Click += new System.EventHandler(this.ConnectBtn_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
            // 
            // comPortCB
            // 
            this.comPortCB.FormattingEnabled = true;
            resources.ApplyResources(this.comPortCB, "comPortCB");
            this.comPortCB.Name = "comPortCB";
            this.comPortCB.TextUpdate += new System.EventHandler(this.comPortCB_Change);
            this.comPortCB.SelectedValueChanged += new System.EventHandler(this.comPortCB_Change);
            // 
            // StartBtn
            // 
            resources.ApplyResources(this.StartBtn, "StartBtn");
            this.StartBtn.Name = "StartBtn";
            this.StartBtn.UseVisualStyleBackColor = true;
            this.StartBtn.Click += new System.EventHandler(this.StartBtn_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
            // 
            // tcMeasurementsGraph
            // 
            this.tcMeasurementsGraph.Controls.Add(this.tpMeasurements);
            this.tcMeasurementsGraph.Controls.Add(this.tpGraph);
            this.tcMeasurementsGraph.Controls.Add(this.tpChat);
            this.tcMeasurementsGraph.Controls.Add(this.XMPPLogTP);
            this.tcMeasurementsGraph.Controls.Add(this.LogTP);
            this.tcMeasurementsGraph.Controls.Add(this.tpLocation);
            this.tcMeasurementsGraph.Controls.Add(this.tpLocations);
            resources.ApplyResources(this.tcMeasurementsGraph, "tcMeasurementsGraph");
            this.tcMeasurementsGraph.Name = "tcMeasurementsGraph";
            this.tcMeasurementsGraph.SelectedIndex = 0;
            // 
            // tpMeasurements
            // 
            this.tpMeasurements.Controls.Add(this.lvMeasurements);
            this.tpMeasurements.Controls.Add(this.panel4);
            resources.ApplyResources(this.tpMeasurements, "tpMeasurements");
            this.tpMeasurements.Name = "tpMeasurements";
            this.tpMeasurements.UseVisualStyleBackColor = true;
            // 
            // lvMeasurements
            // 
            resources.ApplyResources(this.lvMeasurements, "lvMeasurements");
            this.lvMeasurements.FullRowSelect = true;
            this.lvMeasurements.Name = "lvMeasurements";
            this.lvMeasurements.UseCompatibleStateImageBehavior = false;
            this.lvMeasurements.View = System.Windows.Forms.View.Details;
            this.lvMeasurements.ItemMouseHover += new System.Windows.Forms.ListViewItemMouseHoverEventHandler(this.lvMeasurements_ItemMouseHover);
            this.lvMeasurements.DoubleClick += new System.EventHandler(this.lvMeasurements_DoubleClick);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.DirectoryBtn);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // DirectoryBtn
            // 
            resources.ApplyResources(this.DirectoryBtn, "DirectoryBtn");
            this.DirectoryBtn.Name = "DirectoryBtn";
            this.DirectoryBtn.UseVisualStyleBackColor = true;
            this.DirectoryBtn.Click += new System.EventHandler(this.DirectoryBtn_Click);
            // 
            // tpGraph
            // 
            this.tpGraph.Controls.Add(this.pbGraph);
            resources.ApplyResources(this.tpGraph, "tpGraph");
            this.tpGraph.Name = "tpGraph";
            this.tpGraph.UseVisualStyleBackColor = true;
            // 
            // pbGraph
            // 
            resources.ApplyResources(this.pbGraph, "pbGraph");
            this.pbGraph.Name = "pbGraph";
            this.pbGraph.TabStop = false;
            this.pbGraph.Paint += new System.Windows.Forms.PaintEventHandler(this.pbGraph_Paint);
            // 
            // tpChat
            // 
            this.tpChat.Controls.Add(this.ChatTC);
            this.tpChat.Controls.Add(this.panel2);
            resources.ApplyResources(this.tpChat, "tpChat");
            this.tpChat.Name = "tpChat";
            this.tpChat.UseVisualStyleBackColor = true;
            // 
            // ChatTC
            // 
            resources.ApplyResources(this.ChatTC, "ChatTC");
            this.ChatTC.Name = "ChatTC";
            this.ChatTC.SelectedIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.ChatDelBtn);
            this.panel2.Controls.Add(this.ChatAddBtn);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // ChatDelBtn
            // 
            resources.ApplyResources(this.ChatDelBtn, "ChatDelBtn");
            this.ChatDelBtn.Name = "ChatDelBtn";
            this.ChatDelBtn.UseVisualStyleBackColor = true;
            this.ChatDelBtn.Click += new System.EventHandler(this.ChatDelBtn_Click);
            // 
            // ChatAddBtn
            // 
            resources.ApplyResources(this.ChatAddBtn, "ChatAddBtn");
            this.ChatAddBtn.Name = "ChatAddBtn";
            this.ChatAddBtn.UseVisualStyleBackColor = true;
            this.ChatAddBtn.Click += new System.EventHandler(this.ChatAddBtn_Click);
            // 
            // XMPPLogTP
            // 
            this.XMPPLogTP.Controls.Add(this.xmppDebugger1);
            resources.ApplyResources(this.XMPPLogTP, "XMPPLogTP");
            this.XMPPLogTP.Name = "XMPPLogTP";
            this.XMPPLogTP.UseVisualStyleBackColor = true;
            // 
            // xmppDebugger1
            // 
            resources.ApplyResources(this.xmppDebugger1, "xmppDebugger1");
            this.xmppDebugger1.ErrorColor = System.Drawing.Color.Red;
            this.xmppDebugger1.Name = "xmppDebugger1";
            this.xmppDebugger1.OtherColor = System.Drawing.Color.Green;
            this.xmppDebugger1.OverrideFrom = null;
            this.xmppDebugger1.ReceiveColor = System.Drawing.Color.Orange;
            this.xmppDebugger1.SendColor = System.Drawing.Color.Blue;
            this.xmppDebugger1.Stream = this.jabberClient1;
            this.xmppDebugger1.TextColor = System.Drawing.SystemColors.WindowText;
            // 
            // jabberClient1
            // 
            this.jabberClient1.AutoReconnect = 30F;
            this.jabberClient1.AutoStartCompression = true;
            this.jabberClient1.AutoStartTLS = true;
            this.jabberClient1.InvokeControl = this;
            this.jabberClient1.KeepAlive = 30F;
            this.jabberClient1.LocalCertificate = null;
            this.jabberClient1.Password = null;
            this.jabberClient1.User = null;
            this.jabberClient1.OnPresence += new jabber.client.PresenceHandler(this.jabberClient1_OnPresence);
            this.jabberClient1.OnMessage += new jabber.client.MessageHandler(this.jabberClient1_OnMessage);
            this.jabberClient1.OnIQ += new jabber.client.IQHandler(this.jabberClient1_OnIQ);
            this.jabberClient1.OnAuthError += new jabber.protocol.ProtocolHandler(this.jabberClient1_OnAuthError);
            this.jabberClient1.OnRegistered += new jabber.client.IQHandler(this.jabberClient1_OnRegistered);
            this.jabberClient1.OnRegisterInfo += new jabber.client.RegisterInfoHandler(this.jabberClient1_OnRegisterInfo);
            this.jabberClient1.OnError += new bedrock.ExceptionHandler(this.jabberClient1_OnError);
            this.jabberClient1.OnStreamError += new jabber.protocol.ProtocolHandler(this.jabberClient1_OnStreamError);
            this.jabberClient1.OnAuthenticate += new bedrock.ObjectHandler(this.jabberClient1_OnAuthenticate);
            this.jabberClient1.OnConnect += new jabber.connection.StanzaStreamHandler(this.jabberClient1_OnConnect);
            this.jabberClient1.OnDisconnect += new bedrock.ObjectHandler(this.jabberClient1_OnDisconnect);
            // 
            // LogTP
            // 
            this.LogTP.Controls.Add(this.logTB);
            resources.ApplyResources(this.LogTP, "LogTP");
            this.LogTP.Name = "LogTP";
            this.LogTP.UseVisualStyleBackColor = true;
            // 
            // logTB
            // 
            resources.ApplyResources(this.logTB, "logTB");
            this.logTB.Name = "logTB";
            // 
            // tpLocation
            // 
            this.tpLocation.Controls.Add(this.tbLocationScale);
            this.tpLocation.Controls.Add(this.mcLocation);
            resources.ApplyResources(this.tpLocation, "tpLocation");
            this.tpLocation.Name = "tpLocation";
            this.tpLocation.UseVisualStyleBackColor = true;
            // 
            // tbLocationScale
            // 
            resources.ApplyResources(this.tbLocationScale, "tbLocationScale");
            this.tbLocationScale.Name = "tbLocationScale";
            this.tbLocationScale.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.tbLocationScale.ValueChanged += new System.EventHandler(this.tbLocationScale_ValueChanged);
            // 
            // mcLocation
            // 
            resources.ApplyResources(this.mcLocation, "mcLocation");
            this.mcLocation.HighlightEntities = false;
            this.mcLocation.Latitude = 52.39965546875D;
            this.mcLocation.Longitude = 18.18706953125D;
            this.mcLocation.LonScale = 0.00390625D;
            this.mcLocation.Name = "mcLocation";
            this.mcLocation.ViewChanged += new csmapcontrol.MapControl.ViewChangedEventHandler(this.mcLocation_ViewChanged);
            // 
            // tpLocations
            // 
            this.tpLocations.Controls.Add(this.tbLocationsScale);
            this.tpLocations.Controls.Add(this.mcLocations);
            resources.ApplyResources(this.tpLocations, "tpLocations");
            this.tpLocations.Name = "tpLocations";
            this.tpLocations.UseVisualStyleBackColor = true;
            // 
            // tbLocationsScale
            // 
            resources.ApplyResources(this.tbLocationsScale, "tbLocationsScale");
            this.tbLocationsScale.Name = "tbLocationsScale";
            this.tbLocationsScale.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.tbLocationsScale.ValueChanged += new System.EventHandler(this.tbLocationsScale_ValueChanged);
            // 
            // mcLocations
            // 
            resources.ApplyResources(this.mcLocations, "mcLocations");
            this.mcLocations.HighlightEntities = true;
            this.mcLocations.Latitude = 52.39965546875D;
            this.mcLocations.Longitude = 18.18706953125D;
            this.mcLocations.LonScale = 0.00390625D;
            this.mcLocations.Name = "mcLocations";
            this.mcLocations.ViewChanged += new csmapcontrol.MapControl.ViewChangedEventHandler(this.mcLocations_ViewChanged);
            this.mcLocations.MouseHover += new System.EventHandler(this.mcLocations_MouseHover);
            // 
            // p2PComponent1
            // 
            this.p2PComponent1.Port = 777;
            this.p2PComponent1.OnReceive += new Temperature.Library.XDDelegate(this.p2PComponent1_OnReceive);
            // 
            // rosterManager1
            // 
            this.rosterManager1.AutoAllow = jabber.client.AutoSubscriptionHanding.AllowAll;
            this.rosterManager1.OverrideFrom = null;
            this.rosterManager1.Stream = this.jabberClient1;
            // 
            // sb
            // 
            resources.ApplyResources(this.sb, "sb");
            this.sb.Name = "sb";
            this.sb.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.pnlCon,
            this.pnlSSL,
            this.pnlPresence});
            this.sb.ShowPanels = true;
            // 
            // pnlCon
            // 
            this.pnlCon.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            resources.ApplyResources(this.pnlCon, "pnlCon");
            // 
            // pnlSSL
            // 
            resources.ApplyResources(this.pnlSSL, "pnlSSL");
            // 
            // pnlPresence
            // 
            resources.ApplyResources(this.pnlPresence, "pnlPresence");
            this.pnlPresence.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            // 
            // muc
            // 
            this.muc.OverrideFrom = null;
            this.muc.Stream = this.jabberClient1;
            this.muc.OnJoin += new jabber.connection.RoomEvent(this.muc_OnJoin);
            this.muc.OnRoomConfig += new jabber.connection.ConfigureRoom(this.muc_OnRoomConfig);
            this.muc.OnRoomMessage += new jabber.client.MessageHandler(this.muc_OnRoomMessage);
            this.muc.OnPrivateMessage += new jabber.client.MessageHandler(this.muc_OnPrivateMessage);
            this.muc.OnParticipantJoin += new jabber.connection.RoomParticipantEvent(this.muc_OnParticipantJoin);
            this.muc.OnParticipantPresenceChange += new jabber.connection.RoomParticipantEvent(this.muc_OnParticipantPresenceChange);
            // 
            // pubSubManager1
            // 
            this.pubSubManager1.OverrideFrom = null;
            this.pubSubManager1.Stream = this.jabberClient1;
            // 
            // MainFrm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tcMeasurementsGraph);
            this.Controls.Add(this.sb);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusStrip1);
            this.Name = "MainFrm";
            this.Load += new System.EventHandler(this.MainFrm_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.tcMeasurementsGraph.ResumeLayout(false);
            this.tpMeasurements.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.tpGraph.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbGraph)).EndInit();
            this.tpChat.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.XMPPLogTP.ResumeLayout(false);
            this.LogTP.ResumeLayout(false);
            this.LogTP.PerformLayout();
            this.tpLocation.ResumeLayout(false);
            this.tpLocation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbLocationScale)).EndInit();
            this.tpLocations.ResumeLayout(false);
            this.tpLocations.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbLocationsScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlCon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlSSL)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlPresence)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region properties
        private string _comPort
        {
            get
            {
                return Free2051.Properties.Settings.Default.Port;
            }
            set
            {
                Free2051.Properties.Settings.Default.Port = value;
            }
        }
        #endregion

        #region methods
        string AsHexIfNeeded(string input)
        {
            string answer = "";
            for (int i = 0; i < input.Length; i++)
                if (char.IsControl(input, i) || char.IsWhiteSpace(input, i))
                    answer += "[" + ((byte)(input[i])).ToString("x") + "]";
                else answer += input[i];
            return answer;
        }

        private bool WszystkoFF(byte[] bufor)
        {
            for (byte i = 1; i < 11; i++)
                if (bufor[i] != 0xFF) return false;
            return true;
        }

        private byte XorPaczki(byte[] bufor)
        {
            byte xor = 0;
            for (byte i = 0; i < (bufor[0] - 1); i++)
                xor ^= bufor[i];
            return xor;
        }

        private void ToLog(string info)
        {
            ToLogS();
            ToLogNWithDT(info);
        }
        private void ToLogN(string info)
        {
            logTB.Text += info;
        }

        private void ToLogNWithDT(string info)
        {
            ToLogN(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss,fff ", CultureInfo.InvariantCulture) + info);
        }
        private void ToLogS()
        {
            ToLogN(LF);
        }

        void SendJabber(string valS)
        {
            try
            {
                jabber.protocol.client.Presence myPresence = new jabber.protocol.client.Presence(jabberClient1.Document);
                myPresence.Show = "dnd";
                myPresence.Status = valS;
                myPresence.Priority = "1";
                jabberClient1.Write(myPresence); // send the presence, aka STATUS
            }
            catch { }
        }

        void PotwierdzPozycje(string place, double temp, double? lat, double? lon, DateTime time, bool selfMeasurement)
        {
            int i = 0;
            while (i < lvMeasurements.Items.Count
                && !(string.Compare(((ListViewItemWithGraph)lvMeasurements.Items[i]).Place, place) == 0)
                )
                i++;
            ListViewItemWithGraph item;
            if (i < lvMeasurements.Items.Count)
            {
                item = ((ListViewItemWithGraph)lvMeasurements.Items[i]);
                item.JabberApprovedMeasurement = temp;
                item.JabberApprovedMeasurementTime = time;
                item.Latitude = lat;
                item.Longtitude = lon;
                if (lat != null && lon != null)
                    foreach (Marker m in mcLocations.Markers)
                        if (m.Tag == item
                            &&
                            (m.lat != lat.Value
                            ||
                            m.lon != lon.Value))
                        {
                            m.lat = lat.Value;
                            m.lon = lon.Value;
                            break;
                        }
            }
            else
            {
                item = new MyListView.ListViewItemWithGraph(
                        null,
                        null,
                        null,
                        time,
                        null,
                        null,
                        temp,
                        place,
                        null,
                        lat,
                        lon,
                        lvMeasurements,
                        _stgs);
                if (lat != null && lon != null)
                {
                    Marker m = new Marker();
                    m.lat = lat.Value;
                    m.lon = lon.Value;
                    m.Tag = item;
                    mcLocations.Markers.Add(m);
                }
            }
            if (!selfMeasurement)
                item.Values.Add(new MyListView.ListViewItemWithGraph.TimeAndValue(time, temp));
            pbGraph.Invalidate();
        }

        void DodajPozycje(string serial, double temp, double? lat, double? lon)
        {
            string place;
            double precision;
            switch (serial)
            {
                case "28537F5A000000A8":
                    place = "Dwór"; precision = 0.5; break;
                case "283D535A000000A1":
                case "2808745A0000000E":
                    place = "Góra"; precision = 0.1; break;
                case "1038605800080014":
                    place = "Dół"; precision = 0.1; break;
                case "284C845A00000001":
                    place = "Weranda"; precision = 0.1; break;
                case "28B57B5A0000002C":
                    place = "Konik"; precision = 0.1; break;
                case "10A0B53B00080090":
                    place = "Północ"; precision = 0.1; break;
                case "28BD735A000000B3":
                    place = "Ojciec"; precision = 0.1; break;
                case "10DB325800080072":
                    place = "Duży"; precision = 0.1; break;
                case "28788B5A0000005F":
                    place = "Zosia"; precision = 0.5; break;
                case "12CAE222000000FF":
                    place = "Czujnik stół"; precision = 0.5; break;
                case "121DDE220000001B":
                    place = "Dzwonek"; precision = 0; break;
                default:
                    place = string.Empty;
                    precision = 0.0;
                    break;
            }
            int i = 0;
            while (i < lvMeasurements.Items.Count
                && (string.Compare(((ListViewItemWithGraph)lvMeasurements.Items[i]).Serial, serial) != 0 && !(
                     ((ListViewItemWithGraph)lvMeasurements.Items[i]).Serial == null && ((ListViewItemWithGraph)lvMeasurements.Items[i]).Place == place))
                )
                i++;
            DateTime time = DateTime.Now;
            string tempS = string.Format(CultureInfo.InvariantCulture, "{0:0.0}", temp);
            ListViewItemWithGraph item;
            bool JabberUpdateRequired;
            if (i < lvMeasurements.Items.Count)
            {
                item = ((ListViewItemWithGraph)lvMeasurements.Items[i]);
                if (item.Serial == null)
                {
                    item.Serial = serial;
                    item.Precision = precision;
                }
                double? previousMeasurement = item.Measurement;

                JabberUpdateRequired =
                    previousMeasurement != temp
                    || previousMeasurement == null;
                if (
                    JabberUpdateRequired
                    && item.JabberApprovedMeasurement != null)
                    JabberUpdateRequired = Math.Abs(temp - item.JabberApprovedMeasurement.Value) > 1.9 * item.Precision;
                item.Measurement = temp;
                item.MeasurementTime = time;
                item.Latitude = lat;
                item.Longtitude = lon;
                if (JabberUpdateRequired)
                {
                    item.JabberTime = time;
                    item.JabberMeasurement = temp;
                }
                if (item.Place == null)
                    item.Place = place;
            }
            else
            {
                JabberUpdateRequired = true;
                item = new MyListView.ListViewItemWithGraph(
                    serial,
                    time,
                    time,
                    null,
                    temp,
                    temp,
                    null,
                    place,
                    precision,
                    lat,
                    lon,
                    lvMeasurements,
                    _stgs);
            }
            if (JabberUpdateRequired)
                SendJabber(lat, lon, place, tempS);
            item.Values.Add(new MyListView.ListViewItemWithGraph.TimeAndValue(time, temp));
            pbGraph.Invalidate();
        }

        void SendJabber(double? lat, double? lon, string place, string tempS)
        {
            string sendS = string.Format(CultureInfo.InvariantCulture, "{0} ; {1} ; {2} ; {3}", place, tempS, lat, lon);
            SendJabber(sendS);
        }

        private void Save()
        {
            DateTime now = DateTime.Now;
            long ticks = now.Ticks;
            if (filePath == null)
            {
                string dir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Systemy\\Temp2051\\";
                Directory.CreateDirectory(dir);
                filePath = dir + DateTime.Now.ToString("yyyyMMddHHmmss");
            }
            FileStream f = System.IO.File.Open(filePath, FileMode.Append, FileAccess.Write, FileShare.Write);
            byte[] ticksBuf = BitConverter.GetBytes(ticks);
            f.Write(ticksBuf, 0, ticksBuf.Length);
            f.Write(_bBuforCom1, 0, _bBuforCom1[0]);
            f.Close();
        }

        private void serialPort1_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new System.IO.Ports.SerialDataReceivedEventHandler(serialPort1_DataReceived), sender, e);
                return;
            }
#if TyLogowanieWszystkiegoNaComUZero
            if (_stoper.Minelo > 1700 && _bBuforCom1Filled > 0)
            {
                //wyrzuc smieci jezeli nie przychodza pakiety
                ToLog(string.Format("Bufor opróżniony, miał {0} znaków po {1} ms", _bBuforCom1Filled, _stoper.Minelo));
                _bBuforCom1Filled = 0;
                _stoper.Restart();
            }
#endif
            SerialPort sp = (SerialPort)sender;

            while (sp.BytesToRead > 0 && _bBuforCom1Filled < _bBuforCom1.Length)
            {
                int btr = sp.BytesToRead;
                int bbl = _bBuforCom1.Length;
                int bbf = _bBuforCom1Filled;
                int readToBuffer = -11;
                try
                {
                    readToBuffer = Math.Min(sp.BytesToRead, _bBuforCom1.Length - _bBuforCom1Filled);
                    _bBuforCom1Filled += sp.Read(
                        _bBuforCom1
                        , _bBuforCom1Filled
                        , readToBuffer);
                }
                catch (Exception x)
                {
                    ToLog(string.Format(
                        "ReadError: {0} {1} {2} {3} {4}"
                        , btr
                        , bbl
                        , bbf
                        , sp.BytesToRead
                        , readToBuffer));
                    throw x;
                }

                while (_bBuforCom1[0] > 0
                    &&
                    _bBuforCom1Filled >= _bBuforCom1[0] //wiemy ile powinno byc znakow
                    )
                {
                    if (_bBuforCom1[_bBuforCom1[0] - 1] != XorPaczki(_bBuforCom1))//suma kontrolna. wykrywa prawie kazdy blad
                    {
                        ToLog(string.Format("Wyczyszczenie {0} znaków z {1}. xor plik={2} xor licz={3} ",
                                _bBuforCom1[0], _bBuforCom1Filled, _bBuforCom1[_bBuforCom1[0] - 1], XorPaczki(_bBuforCom1)));
                        ToLogS();
                        byte n;
                        for (n = 0; n < _bBuforCom1[0]; n++)
                            ToLogN(string.Format("{0:X2} ", _bBuforCom1[n]));
                        _bBuforCom1Filled = 0;
                    }
                    else
                    {
                        #region kod obróbki dla ujednolicenia
                        Save();
                        switch (_bBuforCom1[0])
                        {
                            case 11:
                                //test, ignorujemy natychmiast
                                break;
                            case 12:
                            case 19:
                                string serial = string.Format("{0:X2}{1:X2}{2:X2}{3:X2}{4:X2}{5:X2}{6:X2}{7:X2}"
                                    , _bBuforCom1[1], _bBuforCom1[2], _bBuforCom1[3], _bBuforCom1[4]
                                    , _bBuforCom1[5], _bBuforCom1[6], _bBuforCom1[7], _bBuforCom1[8]);
                                double temp = 0;//temperatura
                                bool bladPomiaru = false;
                                switch (_bBuforCom1[0])
                                {
                                    case 19:
                                        if (WszystkoFF(_bBuforCom1))
                                        {
                                            bladPomiaru = true;
                                            ToLog("bladPomiaru = true;");
                                        }
                                        else
                                        {
                                            short tempWBajtach = 0;
                                            switch (_bBuforCom1[1])//rodzj czujnika
                                            {

                                                case 0x10:
                                                    tempWBajtach = (short)((_bBuforCom1[9] | _bBuforCom1[10] << 8) >> 1 << 8);//temp
                                                    tempWBajtach += 192;
                                                    tempWBajtach -= (short)(_bBuforCom1[15] << 4);
                                                    if (_bBuforCom1[9] == 0xAA && _bBuforCom1[10] == 0x00)
                                                        bladPomiaru = true;
                                                    if (_bBuforCom1[9] == 0xFF && _bBuforCom1[10] == 0xFF)
                                                        bladPomiaru = true;
                                                    break;
                                                case 0x28:
                                                    tempWBajtach = (short)((_bBuforCom1[9] | _bBuforCom1[10] << 8) << 4);//temp
                                                    if (_bBuforCom1[9] == 0xFF && _bBuforCom1[10] == 0xFF)
                                                        bladPomiaru = true;
                                                    break;
                                            }
                                            temp = tempWBajtach / 256.0f;//stopnie Celcjusza 12bity
                                        }
                                        break;
                                    case 12:
                                        break;
                                }
                                if (!bladPomiaru)
                                    DodajPozycje(serial, temp, mcLocation.Latitude, mcLocation.Longitude);
                                switch (_bBuforCom1[0])
                                {
                                    case 19:
                                        switch (_bBuforCom1[1])//rodzj czujnika
                                        {
                                            case 0x10:
                                            case 0x28:
                                                if (bladPomiaru)
                                                {
                                                    ToLog("Błąd pomiaru " + string.Format("Błąd pomiaru {4} {0:X2} {1:X2} {2:X2} {3:X2}", _bBuforCom1[1]
                                                        , _bBuforCom1[9], _bBuforCom1[10], _bBuforCom1[15], serial));
                                                }
                                                break;
                                            default:
                                                ToLog("Błąd rodzaju czujnika " + serial);
                                                break;
                                        }
                                        break;
                                    case 12:
                                        break;
                                }
                                break;
                            default:
                                ToLog("Nieznana paczka.");
                                break;
                        }
                        #endregion
                        _bBuforCom1Filled -= _bBuforCom1[0];
                        Array.Copy(_bBuforCom1, _bBuforCom1[0], _bBuforCom1, 0, _bBuforCom1Filled);
                        _stoper.Restart();
                    }
                }
            }
        }

        private void StartBtn_Click(object sender, EventArgs e)
        {
            if (serialPort1.IsOpen)
            {
                try
                {
                    serialPort1.Close();
                    StartBtn.Text = "Start";
                }
                catch
                {
                    MessageBox.Show(Free2051.Properties.Resources.idrCantClose);
                }
            }
            else
            {

                try
                {
                    serialPort1.PortName = _comPort;
                    serialPort1.Open();
                    StartBtn.Text = "Stop";
                }
                catch
                {
                    MessageBox.Show(Free2051.Properties.Resources.idrCantOpen);
                }
            }
        }
        private void pbGraph_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            DateTime minTime = DateTime.MaxValue;
            DateTime maxTime = DateTime.MinValue;
            double minMeas = Double.MaxValue;
            double maxMeas = Double.MinValue;
            foreach (ListViewItemWithGraph itemG in lvMeasurements.Items)
            {
                foreach (ListViewItemWithGraph.TimeAndValue tv in itemG.Values)
                {
                    if (tv.Time < minTime) minTime = tv.Time;
                    if (tv.Time > maxTime) maxTime = tv.Time;
                    if (tv.Value < minMeas) minMeas = tv.Value;
                    if (tv.Value > maxMeas) maxMeas = tv.Value;
                }
            }
            if (maxTime != minTime && minMeas != maxMeas)
            {
                foreach (ListViewItemWithGraph itemG in lvMeasurements.Items)
                {
                    if (itemG.Values.Count > 1)
                    {
                        System.Drawing.Point[] pointArr = new System.Drawing.Point[itemG.Values.Count];
                        int n = 0;
                        foreach (ListViewItemWithGraph.TimeAndValue tv in itemG.Values)
                            pointArr[n++] = new System.Drawing.Point(
                                    pbGraph.Left + pbGraph.Margin.Left + 1
                                  + (int)Math.Round((pbGraph.Right - pbGraph.Margin.Right - pbGraph.Left - pbGraph.Margin.Left) * (tv.Time - minTime).TotalMilliseconds / (maxTime - minTime).TotalMilliseconds),
                                    pbGraph.Bottom - pbGraph.Margin.Bottom - 1
                                  - (int)Math.Round((pbGraph.Bottom - pbGraph.Margin.Bottom - pbGraph.Top - pbGraph.Margin.Top) * (tv.Value - minMeas) / (maxMeas - minMeas))
                                );
                        using (Pen pen = new Pen(itemG.Color, 1))
                            g.DrawLines(pen, pointArr);
                    }
                }
            }
        }

        private void AddChatTab(string chat, string nick)
        {
            #region check if already exists
            string ChatAndNickStr = chat + "\\" + nick;
            ChatControl cc = FindJID(ChatAndNickStr);
            if (cc == null)
            {
                #endregion
                TabPage tabPage = new TabPage(ChatAndNickStr);
                ChatControl chatControl1 = new ChatControl(
                        chat: chat,
                        nick: nick)
                {
                    Dock = DockStyle.Fill,
                };
                chatControl1.JIDChanged += new ChatControl.JIDChangedEventHandler(chatControl1_JIDChanged);
                chatControl1.Connect += new ChatControl.ConnectEventHandler(chatControl1_Connect);
                tabPage.Controls.Add(chatControl1);
                ChatTC.TabPages.Add(tabPage);
            }
        }

        private void MainFrm_Load(object sender, EventArgs e)
        {
            if (Free2051.Properties.Settings.Default.UpdateRequired)
            {
                Free2051.Properties.Settings.Default.Upgrade();
                Free2051.Properties.Settings.Default.UpdateRequired = false;
                Free2051.Properties.Settings.Default.Save();
            }
            comPortCB.Items.AddRange(System.IO.Ports.SerialPort.GetPortNames());
            comPortCB.Text = Free2051.Properties.Settings.Default.Port;
            mcLocation.Latitude = Free2051.Properties.Settings.Default.MyLocationLat;
            mcLocation.Longitude = Free2051.Properties.Settings.Default.MyLocationLon;
            mcLocation.LonScale = MapControl.DiscreteScales[Free2051.Properties.Settings.Default.MyLocationScaleI];
            mcLocations.Latitude = Free2051.Properties.Settings.Default.LocationsLat;
            mcLocations.Longitude = Free2051.Properties.Settings.Default.LocationsLon;
            mcLocations.LonScale = MapControl.DiscreteScales[Free2051.Properties.Settings.Default.LocationsScaleI];
            tbLocationScale.Minimum =
            tbLocationsScale.Minimum = 0;
            tbLocationScale.Maximum =
            tbLocationsScale.Maximum = MapControl.DiscreteScales.Length - 1;
            tbLocationScale.Value = Free2051.Properties.Settings.Default.MyLocationScaleI;
            tbLocationsScale.Value = Free2051.Properties.Settings.Default.LocationsScaleI;

            tbName.Text = Free2051.Properties.Settings.Default.JabberResource;
            jabberClient1.Resource = tbName.Text;
            InvalidCertCB.Checked = Free2051.Properties.Settings.Default.AcceptInvalidServerCertificate;
            // Under Mono a collection setting never assigned is saved as its default, whatever it holds.
            Free2051.Properties.Settings.Default.ChatJIDs = Free2051.Properties.Settings.Default.ChatJIDs;
            if (Free2051.Properties.Settings.Default.AcceptInvalidServerCertificate)
                jabberClient1.OnInvalidCertificate += jabberClient1_OnInvalidCertificate;
            if (!Free2051.Properties.Settings.Default.ChatJIDImported)
            {
                string chat = Free2051.Properties.Settings.Default.ChatJID;
                if (!string.IsNullOrEmpty(chat) && !Free2051.Properties.Settings.Default.ChatJIDs.Contains(chat))
                    Free2051.Properties.Settings.Default.ChatJIDs.Add(chat);
                Free2051.Properties.Settings.Default.ChatJIDImported = true;
                Free2051.Properties.Settings.Default.Save();
            }
            foreach (string it in Free2051.Properties.Settings.Default.ChatJIDs)
            {
                int index = it.IndexOf("\\");
                if (index == -1)
                    index = it.Length;
                string chat = it.Substring(0, index);
                if (index < it.Length)
                    index++;
                string nick = it.Substring(index);
                AddChatTab(chat, nick);
            }
            p2PComponent1.Start();

        }

        private void comPortCB_Change(object sender, EventArgs e)
        {
            Free2051.Properties.Settings.Default.Port = comPortCB.Text;
            Free2051.Properties.Settings.Default.Save();
        }

        private void p2PComponent1_OnReceive()
        {
        }

        private void jabberClient1_OnAuthenticate(object sender)
        {
            pnlPresence.Text = "Available";
            pnlCon.Text = "Connected";
            if (jabberClient1.SSLon)
            {
                pnlSSL.Text = "SSL";
                System.Security.Cryptography.X509Certificates.X509Certificate cert = (System.Security.Cryptography.X509Certificates.X509Certificate)jabberClient1["certificate.remote"];
                string certS = cert.ToString(true);
                pnlSSL.ToolTipText = certS;
            }
            foreach (TabPage tp in ChatTC.TabPages)
            {
                ChatControl cc = ((ChatControl)(tp.Controls[0]));
                Join(cc.JID, cc.Nick);
            }
        }

        private void jabberClient1_OnAuthError(object sender, XmlElement rp)
        {
            if (MessageBox.Show(this, "Create new account?", "Authentication error", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
            {
                if (m_connected == false)
                {
                    MessageBox.Show("You have been disconnected by the server.  Registration is not enabled.", "Disconnected", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                    jabberClient1.Register(new JID(jabberClient1.User, jabberClient1.Server, null));
            }
            else
            {
                jabberClient1.Close(false);
            }
        }

        private void jabberClient1_OnConnect(object sender, StanzaStream stream)
        {
            m_err = false;
            m_connected = true;
        }

        private void jabberClient1_OnError(object sender, Exception ex)
        {
            m_connected = false;
            pnlCon.Text = "Error: " + ex.Message;
        }

        private ChatControl FindChat(string chat)
        {
            foreach (TabPage tabPage in ChatTC.TabPages)
            {
                ChatControl chatControl = (ChatControl)(tabPage.Controls[0]);
                if (chatControl.JID == chat)
                    return chatControl;
            }
            return null;
        }         
        
        private ChatControl FindJID(string jid)
        {
            foreach (TabPage tabPage in ChatTC.TabPages)
            {
                ChatControl chatControl = (ChatControl)(tabPage.Controls[0]);
                if (chatControl.JID + "\\" + chatControl.Nick == jid)
                    return chatControl;
            }
            return null;
        }
                                        
        private void jabberClient1_OnMessage(object sender, jabber.protocol.client.Message msg)
        {
            // see if this is a form response
            jabber.protocol.x.Data formData = msg["x", "jabber:x:data"] as jabber.protocol.x.Data;

            if (formData != null)
            {
                muzzle.XDataForm f = new muzzle.XDataForm(msg);
                f.ShowDialog(this);
                jabberClient1.Write(f.GetResponse());
            }
            else
            {
                ChatControl chatControl = FindChat(msg.From.Bare);
                if (chatControl != null)
                    chatControl.textBox1.Text += string.Format("\r\nMSG: FROM: {1}: SUB: {2} TO: {3} BODY: {0}", msg.Body, msg.From, msg.Subject, msg.To);
            }
        }

        private void jabberClient1_OnRegistered(object sender, jabber.protocol.client.IQ iq)
        {
            if (iq.Type == jabber.protocol.client.IQType.result)
                jabberClient1.Login();
            else
                pnlCon.Text = "Registration error";
        }

        private bool jabberClient1_OnRegisterInfo(object sender, jabber.protocol.iq.Register r)
        {
            if (r.Form == null)
                return true;
            else
            {
                muzzle.XDataForm f = new muzzle.XDataForm(r.Form);
                if (f.ShowDialog() != DialogResult.OK)
                    return false;
                else
                {
                    f.FillInResponse(r.Form);
                    return true;
                }
            }
        }

        private void jabberClient1_OnStreamError(object sender, XmlElement rp)
        {
            m_err = true;
            pnlCon.Text = "Stream error: " + rp.InnerText;
        }

        private void jabberClient1_OnDisconnect(object sender)
        {
            m_connected = false;
            pnlPresence.Text = "Offline";
            pnlSSL.Text = "";
            pnlSSL.ToolTipText = "";
            if (m_err == false)
                pnlCon.Text = "Disconnected";
        }

        private void jabberClient1_OnIQ(object sender, jabber.protocol.client.IQ iq)
        {
            // answer only get requests
            if (iq.Type != jabber.protocol.client.IQType.get)
                return;
            XmlElement q = iq.Query;
            if (q == null)
                return;

            if (q is jabber.protocol.iq.Version)
            {
                // send the version query response
                iq = iq.GetResponse(jabberClient1.Document);
                jabber.protocol.iq.Version ver = iq.Query as jabber.protocol.iq.Version;
                if (ver != null)
                {
                    ver.OS = Environment.OSVersion.ToString();
                    ver.EntityName = "thermometer.example";
                    ver.Ver = "test";
                }
                jabberClient1.Write(iq);
            }
            else if (q is jabber.protocol.iq.Time)
            {
                // send the current time response
                iq = iq.GetResponse(jabberClient1.Document);
                jabber.protocol.iq.Time t = iq.Query as jabber.protocol.iq.Time;
                if (t != null)
                {
                    t.Display = DateTime.Now.ToString();
                }
                jabberClient1.Write(iq);
            }
            else if (q is jabber.protocol.iq.Last)
            {
                // send last activity response
                iq = iq.GetResponse(jabberClient1.Document);
                jabberClient1.Write(iq);
            }
        }

        private void Connect()
        {
            muzzle.ClientLogin.Login(jabberClient1, "login.xml");
        }

        private void tbName_TextChanged(object sender, EventArgs e)
        {
            jabberClient1.Resource = tbName.Text;
            Free2051.Properties.Settings.Default.JabberResource = tbName.Text;
            Free2051.Properties.Settings.Default.Save();
        }

        private void chatControl1_JIDChanged(object sender, string was, string newJID)
        {
            int index;
            index = Free2051.Properties.Settings.Default.ChatJIDs.IndexOf(was);
            if (index == -1)
                Free2051.Properties.Settings.Default.ChatJIDs.Add(newJID);
            else
                Free2051.Properties.Settings.Default.ChatJIDs[index] = newJID;
            Free2051.Properties.Settings.Default.Save();
        }

        private void DoAnswer(string body, string to, jabber.connection.Room room)
        {
            string newBody;
            switch (body.Trim(new char[] { ' ', '\n', '\r' }))
            {
                case "?":
                    newBody = string.Empty;
                    foreach (ListViewItemWithGraph itemG in lvMeasurements.Items)
                    {
                        if (!string.IsNullOrEmpty(itemG.Serial))
                            newBody += string.Format("\n{0} - {1} - {2}", itemG.JabberMeasurement, itemG.Place, itemG.MeasurementTime);
                    }
                    newBody = FinalMessage(newBody);
                    break;
                case "??":
                    newBody = string.Empty;
                    foreach (ListViewItemWithGraph itemG in lvMeasurements.Items)
                    {
                        if (!string.IsNullOrEmpty(itemG.Serial))
                            newBody += string.Format("\n{0} - {1} - {2} - {3}", itemG.Serial, itemG.JabberMeasurement, itemG.Place,
                                itemG.JabberApprovedMeasurementTime);
                    }
                    newBody = FinalMessage(newBody);
                    break;
                default:
                    newBody = "Jestem botem temperaturowym. Rozmawiaj ze mną wysyłając polecenia:\n? - lista pomiarów\n?? - lista pomiarów z serialami";
                    break;
            }
            if (!string.IsNullOrEmpty(newBody))
                if (room != null)
                    room.PublicMessage(newBody);
                else
                {
                    jabber.protocol.client.Message msgOut = new jabber.protocol.client.Message(jabberClient1.Document);

                    msgOut.Body = newBody;
                    msgOut.To=to;
                    jabberClient1.Write(msgOut);
                }
        }

        string FinalMessage(string newBody)
        {
            string pos = string.Format(CultureInfo.InvariantCulture, "http://mapa.ump.waw.pl/ump-www/?zoom=13&lat={0}&lon={1}&layers=B00000FTF" ,mcLocation.Latitude, mcLocation.Longitude);
            if (string.IsNullOrEmpty(newBody))
                newBody = string.Format(CultureInfo.InvariantCulture
                    , "No temperature measurements at location lat={0} lon={1} ( {2} )."
                    , mcLocation.Latitude, mcLocation.Longitude, pos);
            else
                newBody = string.Format(CultureInfo.InvariantCulture
                    , "Temperature at location lat={0} lon={1} ( {3} ):{2}"
                    , mcLocation.Latitude, mcLocation.Longitude, newBody, pos);
            return newBody;
        }

        private void muc_OnPrivateMessage(object sender, jabber.protocol.client.Message msg)
        {
            DoAnswer(msg.Body, msg.From, null);
        }

        private void muc_OnRoomMessage(object sender, jabber.protocol.client.Message msg)
        {
            jabber.connection.Room room = (jabber.connection.Room)sender;
            string meStr = room.Nickname + ":";
            if (msg != null && msg.Body != null && msg.Body.StartsWith(meStr, StringComparison.InvariantCulture))
                DoAnswer(msg.Body.Substring(meStr.Length).TrimStart(new char[]{' '}), msg.From, room);
        }

        private void muc_OnParticipantJoin(jabber.connection.Room room, jabber.connection.RoomParticipant participant)
        {
        }

        private void muc_OnJoin(jabber.connection.Room room)
        {
            DoAnswer("?", null, room);
        }

        private jabber.protocol.client.IQ muc_OnRoomConfig(jabber.connection.Room room, jabber.protocol.client.IQ parent)
        {
            return null;
        }

        private void jabberClient1_OnPresence(object sender, jabber.protocol.client.Presence pres)
        {
            if (pres != null && pres.From.Bare == jabberClient1.JID.Bare) // status update from self
            {
                string status = pres.Status;
                if (status != null)
                {
                    string[] arr = status.Split(new string[] { " ; " }, StringSplitOptions.None);
                    string place=null;
                    if (arr.Length > 0)
                        place = arr[0];
                    double? temp=null;
                    if (arr.Length > 1)
                    {
                        string tempS = arr[1];
                        double td;
                        if (double.TryParse(tempS, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out td))
                            temp = td;
                    }
                    double? lat = null;
                    double? lon = null;
                    if (arr.Length > 2)
                    {
                        string latS = arr[2];
                        double tlat;
                        if (double.TryParse(latS, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out tlat))
                            lat = tlat;
                    }
                    if (arr.Length > 3)
                    {
                        string lonS = arr[3];
                        double tlon;
                        if (double.TryParse(lonS, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out tlon))
                            lon = tlon;
                    }
                    if(temp!=null)
                        PotwierdzPozycje(place, (double)temp, lat , lon , pres.ReceivedTime, pres.From.Resource == jabberClient1.JID.Resource);
                }
            }
        }

        private void muc_OnParticipantPresenceChange(jabber.connection.Room room, jabber.connection.RoomParticipant participant)
        {
        }

        private void ConnectBtn_Click(object sender, EventArgs e)
        {
            if (jabberClient1.IsAuthenticated)
            {
                jabberClient1.Close(true);
            }
            else
            {
                Connect();
            }
        }

        private void DirectoryBtn_Click(object sender, EventArgs e)
        {
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Systemy\\Temp2051\\";
                startInfo.UseShellExecute = true;
                startInfo.Verb = "open";
                // Mono 6.6+ opens no folder through the shell, so on Linux the desktop's handler is started itself.
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    startInfo.Arguments = "\"" + startInfo.FileName.Replace('\\', '/').TrimEnd('/') + "\"";
                    startInfo.FileName = "xdg-open";
                    startInfo.UseShellExecute = false;
                }
                Process.Start(startInfo);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Error: {0}", ex.Message));
            }
        }

        private void Join(string chat, string nick)
        {
            Room room = muc.GetRoom(new JID(chat));
            room.Nickname = nick;
            room.Join();
        }

        private void chatControl1_Connect(object sender, string jid, string nick)
        {
            Join(jid, nick);
        }

        private void ChatAddBtn_Click(object sender, EventArgs e)
        {
            using (ChatJoiningForm frm = new ChatJoiningForm())
            {
                frm.ChatTB.Focus();
                frm.ChatTB.Text = "SomeChatName@jabber.Server";
                frm.NickTB.Text = tbName.Text;
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    string chat = frm.ChatTB.Text;
                    string nick = frm.NickTB.Text;
                    AddChatTab(chat, nick);
                    Free2051.Properties.Settings.Default.ChatJIDs.Add(chat + "\\" + nick);
                    Free2051.Properties.Settings.Default.Save();
                }
            }
        }

        private void ChatDelBtn_Click(object sender, EventArgs e)
        {
            TabPage tp = ChatTC.SelectedTab;
            if (tp == null)
                return;
            ChatControl cc = (ChatControl)(tp.Controls[0]);
            string jid = cc.JID;
            ChatTC.TabPages.Remove(tp);
            int index = Free2051.Properties.Settings.Default.ChatJIDs.IndexOf(jid + "\\" + cc.Nick);
            if (index == -1)
                index = Free2051.Properties.Settings.Default.ChatJIDs.IndexOf(jid);
            if(index!=-1)
            {
                Free2051.Properties.Settings.Default.ChatJIDs.RemoveAt(index);
                Free2051.Properties.Settings.Default.Save();
            }
        }

        bool jabberClient1_OnInvalidCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return Free2051.Properties.Settings.Default.AcceptInvalidServerCertificate;
        }

        private void InvalidCertCB_CheckedChanged(object sender, EventArgs e)
        {
            Free2051.Properties.Settings.Default.AcceptInvalidServerCertificate = InvalidCertCB.Checked;
            Free2051.Properties.Settings.Default.Save();
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process p = new Process();
            p.StartInfo.UseShellExecute = true;
            p.StartInfo.FileName = ((LinkLabel)sender).Text;
            p.Start();
        }

        private void mcLocation_ViewChanged(double lat, double lon, double scale)
        {
            Free2051.Properties.Settings.Default.MyLocationLat = mcLocation.Latitude;
            Free2051.Properties.Settings.Default.MyLocationLon = mcLocation.Longitude;
            int j = 0;
            for (int i = 1; i < MapControl.DiscreteScales.Length; i++)
                if (Math.Abs(MapControl.DiscreteScales[i] - scale) < Math.Abs(MapControl.DiscreteScales[j] - scale))
                    j = i;
            Free2051.Properties.Settings.Default.MyLocationScaleI = j;
            Free2051.Properties.Settings.Default.Save();
        }

        private void tbLocationScale_ValueChanged(object sender, EventArgs e)
        {
            Free2051.Properties.Settings.Default.MyLocationScaleI = tbLocationScale.Value;
            Free2051.Properties.Settings.Default.Save();
            mcLocation.LonScale = MapControl.DiscreteScales[tbLocationScale.Value];
        }

        private void tbLocationsScale_ValueChanged(object sender, EventArgs e)
        {
            Free2051.Properties.Settings.Default.LocationsScaleI = tbLocationsScale.Value;
            Free2051.Properties.Settings.Default.Save();
            mcLocations.LonScale = MapControl.DiscreteScales[tbLocationsScale.Value];
        }

        private void mcLocations_ViewChanged(double lat, double lon, double scale)
        {
            Free2051.Properties.Settings.Default.LocationsLat = mcLocations.Latitude;
            Free2051.Properties.Settings.Default.LocationsLon = mcLocations.Longitude;
            int j = 0;
            for (int i = 1; i < MapControl.DiscreteScales.Length; i++)
                if (Math.Abs(MapControl.DiscreteScales[i] - scale) < Math.Abs(MapControl.DiscreteScales[j] - scale))
                    j = i;
            Free2051.Properties.Settings.Default.LocationsScaleI = j;
            Free2051.Properties.Settings.Default.Save();
        }

        private void lvMeasurements_DoubleClick(object sender, EventArgs e)
        {
            if (selectedItem == null)
                return;
            using (FrmMeasurement frm = new FrmMeasurement())
            {
                if (selectedItem.Measurement != null) frm.nudTemperature.Value = (decimal)(double)selectedItem.Measurement;
                else if (selectedItem.JabberApprovedMeasurement != null) frm.nudTemperature.Value = (decimal)(double)selectedItem.JabberApprovedMeasurement;
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    SendJabber(selectedItem.Latitude, selectedItem.Longtitude,
                        selectedItem.Place, frm.nudTemperature.Value.ToString("0.0", CultureInfo.InvariantCulture));
                }
            }
        }

        private void mcLocations_MouseHover(object sender, EventArgs e)
        {

        }

        private void lvMeasurements_ItemMouseHover(object sender, ListViewItemMouseHoverEventArgs e)
        {
            selectedItem = (MyListView.ListViewItemWithGraph)e.Item;
        }

        #endregion
    }
}
