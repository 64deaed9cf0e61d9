/*
 * Fixed-size About dialog showing the program's name and a one-line description. Its single OK
 * button is both accept and cancel button, so Enter and Escape both close it with DialogResult.OK.
 */
namespace Hopfield3 {
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// About box
	/// </summary>
	public class FrmAbout : System.Windows.Forms.Form {
		#region Controls
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblText;
		private System.Windows.Forms.Button btnOk;
		#endregion

		#region Windows Form Designer generated code
		public FrmAbout() {
			InitializeComponent();
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.lblName = new System.Windows.Forms.Label();
			this.lblText = new System.Windows.Forms.Label();
			this.btnOk = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.lblName.Location = new System.Drawing.Point(8, 12);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(280, 24);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "Hopfield network simulator";
			// 
			// lblText
			// 
			this.lblText.Location = new System.Drawing.Point(8, 44);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(280, 32);
			this.lblText.TabIndex = 1;
			this.lblText.Text = "Learns patterns into a Hopfield network and recalls them by simulation.";
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(112, 84);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(72, 24);
			this.btnOk.TabIndex = 2;
			this.btnOk.Text = "OK";
			// 
			// FrmAbout
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnOk;
			this.ClientSize = new System.Drawing.Size(296, 120);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblName,
																		  this.lblText,
																		  this.btnOk});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmAbout";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
