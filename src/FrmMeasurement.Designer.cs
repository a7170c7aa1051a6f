namespace Temperature.Application.Free2051
{
	partial class FrmMeasurement
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.nudTemperature = new System.Windows.Forms.NumericUpDown();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.nudTemperature)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 15);
			this.label1.Name = "label1";
			this.label1.Text = "Temperature";
			// 
			// nudTemperature
			// 
			this.nudTemperature.DecimalPlaces = 1;
			this.nudTemperature.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
			this.nudTemperature.Location = new System.Drawing.Point(90, 12);
			this.nudTemperature.Maximum = new decimal(new int[] { 125, 0, 0, 0 });
			this.nudTemperature.Minimum = new decimal(new int[] { 55, 0, 0, -2147483648 });
			this.nudTemperature.Name = "nudTemperature";
			this.nudTemperature.Size = new System.Drawing.Size(100, 20);
			this.nudTemperature.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(34, 44);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(115, 44);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			// 
			// FrmMeasurement
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(202, 79);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.nudTemperature);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "FrmMeasurement";
			this.Text = "Measurement";
			((System.ComponentModel.ISupportInitialize)(this.nudTemperature)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.NumericUpDown nudTemperature;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
	}
}
