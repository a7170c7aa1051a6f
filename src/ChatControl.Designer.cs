namespace Temperature.Application.Free2051
{
	partial class ChatControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel5 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.NickTB = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.btnChatConnect = new System.Windows.Forms.Button();
			this.ChatTB = new System.Windows.Forms.TextBox();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.panel5.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel5
			// 
			this.panel5.Controls.Add(this.label1);
			this.panel5.Controls.Add(this.NickTB);
			this.panel5.Controls.Add(this.label3);
			this.panel5.Controls.Add(this.btnChatConnect);
			this.panel5.Controls.Add(this.ChatTB);
			this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel5.Location = new System.Drawing.Point(0, 0);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(392, 30);
			this.panel5.TabIndex = 2;
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label1.AutoSize = true;
			this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label1.Location = new System.Drawing.Point(175, 6);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(29, 13);
			this.label1.TabIndex = 4;
			this.label1.Text = "Nick";
			// 
			// NickTB
			// 
			this.NickTB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.NickTB.Location = new System.Drawing.Point(204, 3);
			this.NickTB.Name = "NickTB";
			this.NickTB.Size = new System.Drawing.Size(99, 20);
			this.NickTB.TabIndex = 3;
			this.NickTB.TextChanged += new System.EventHandler(this.ChatOrNickTB_TextChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label3.Location = new System.Drawing.Point(3, 7);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(29, 13);
			this.label3.TabIndex = 1;
			this.label3.Text = "Chat";
			// 
			// btnChatConnect
			// 
			this.btnChatConnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnChatConnect.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.btnChatConnect.Location = new System.Drawing.Point(319, 3);
			this.btnChatConnect.Name = "btnChatConnect";
			this.btnChatConnect.Size = new System.Drawing.Size(70, 21);
			this.btnChatConnect.TabIndex = 2;
			this.btnChatConnect.Text = "Join";
			this.btnChatConnect.UseVisualStyleBackColor = true;
			this.btnChatConnect.Click += new System.EventHandler(this.btnChatConnect_Click);
			// 
			// ChatTB
			// 
			this.ChatTB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.ChatTB.Location = new System.Drawing.Point(45, 4);
			this.ChatTB.Name = "ChatTB";
			this.ChatTB.Size = new System.Drawing.Size(124, 20);
			this.ChatTB.TabIndex = 0;
			this.ChatTB.TextChanged += new System.EventHandler(this.ChatOrNickTB_TextChanged);
			// 
			// textBox1
			// 
			this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBox1.Location = new System.Drawing.Point(0, 30);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBox1.Size = new System.Drawing.Size(392, 120);
			this.textBox1.TabIndex = 3;
			// 
			// ChatControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.panel5);
			this.Name = "ChatControl";
			this.Size = new System.Drawing.Size(392, 150);
			this.panel5.ResumeLayout(false);
			this.panel5.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button btnChatConnect;
		private System.Windows.Forms.TextBox ChatTB;
		public System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox NickTB;
	}
}
