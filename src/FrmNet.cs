/*
 * Modal dialog that asks for a new network's width, height and states per neuron. The spinners
 * keep width and height within 1..16 and states within 2..HNet.max_states. Callers should read x,
 * y and states only after an OK result, because Cancel leaves them untouched.
 */
namespace Hopfield3 {
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// New network dialog
	/// </summary>
	public class FrmNet : System.Windows.Forms.Form {
		#region Controls
		private System.Windows.Forms.Label lblX;
		private System.Windows.Forms.Label lblY;
		private System.Windows.Forms.Label lblStates;
		private System.Windows.Forms.NumericUpDown nudX;
		private System.Windows.Forms.NumericUpDown nudY;
		private System.Windows.Forms.NumericUpDown nudStates;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		#endregion

		#region Global variables
		public int x;											// Width (DimensionX)
		public int y;											// Height (DimensionY)
		public int states;										// States per neuron
		#endregion

		#region Windows Form Designer generated code
		public FrmNet() {
			InitializeComponent();
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.lblX = new System.Windows.Forms.Label();
			this.lblY = new System.Windows.Forms.Label();
			this.lblStates = new System.Windows.Forms.Label();
			this.nudX = new System.Windows.Forms.NumericUpDown();
			this.nudY = new System.Windows.Forms.NumericUpDown();
			this.nudStates = new System.Windows.Forms.NumericUpDown();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize) (this.nudX)).BeginInit();
			((System.ComponentModel.ISupportInitialize) (this.nudY)).BeginInit();
			((System.ComponentModel.ISupportInitialize) (this.nudStates)).BeginInit();
			this.SuspendLayout();
			// 
			// lblX
			// 
			this.lblX.Location = new System.Drawing.Point(8, 12);
			this.lblX.Name = "lblX";
			this.lblX.Size = new System.Drawing.Size(96, 16);
			this.lblX.TabIndex = 0;
			this.lblX.Text = "Width:";
			// 
			// lblY
			// 
			this.lblY.Location = new System.Drawing.Point(8, 40);
			this.lblY.Name = "lblY";
			this.lblY.Size = new System.Drawing.Size(96, 16);
			this.lblY.TabIndex = 2;
			this.lblY.Text = "Height:";
			// 
			// lblStates
			// 
			this.lblStates.Location = new System.Drawing.Point(8, 68);
			this.lblStates.Name = "lblStates";
			this.lblStates.Size = new System.Drawing.Size(96, 16);
			this.lblStates.TabIndex = 4;
			this.lblStates.Text = "States:";
			// 
			// nudX
			// 
			this.nudX.Location = new System.Drawing.Point(112, 8);
			this.nudX.Maximum = new System.Decimal(16);
			this.nudX.Minimum = new System.Decimal(1);
			this.nudX.Name = "nudX";
			this.nudX.Size = new System.Drawing.Size(64, 20);
			this.nudX.TabIndex = 1;
			this.nudX.Value = new System.Decimal(5);
			// 
			// nudY
			// 
			this.nudY.Location = new System.Drawing.Point(112, 36);
			this.nudY.Maximum = new System.Decimal(16);
			this.nudY.Minimum = new System.Decimal(1);
			this.nudY.Name = "nudY";
			this.nudY.Size = new System.Drawing.Size(64, 20);
			this.nudY.TabIndex = 3;
			this.nudY.Value = new System.Decimal(4);
			// 
			// nudStates
			// 
			this.nudStates.Location = new System.Drawing.Point(112, 64);
			this.nudStates.Maximum = new System.Decimal(HNet.max_states);
			this.nudStates.Minimum = new System.Decimal(2);
			this.nudStates.Name = "nudStates";
			this.nudStates.Size = new System.Drawing.Size(64, 20);
			this.nudStates.TabIndex = 5;
			this.nudStates.Value = new System.Decimal(2);
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(16, 100);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(72, 24);
			this.btnOk.TabIndex = 6;
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(104, 100);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(72, 24);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Cancel";
			// 
			// FrmNet
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(192, 136);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblX,
																		  this.nudX,
																		  this.lblY,
																		  this.nudY,
																		  this.lblStates,
																		  this.nudStates,
																		  this.btnOk,
																		  this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmNet";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "New network";
			((System.ComponentModel.ISupportInitialize) (this.nudX)).EndInit();
			((System.ComponentModel.ISupportInitialize) (this.nudY)).EndInit();
			((System.ComponentModel.ISupportInitialize) (this.nudStates)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Handlers
		//btnOk_Click
		private void btnOk_Click(object sender, System.EventArgs e) {
			x = (int)nudX.Value;
			y = (int)nudY.Value;
			states = (int)nudStates.Value;

			// btnOk has no DialogResult of its own, so setting it here is what closes the modal
			// dialog, after the fields are filled.
			DialogResult = DialogResult.OK;
		}
		#endregion
	}
}
