namespace Hopfield3 {
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Test dialog: counts the patterns the network settles on
	/// </summary>
	public class FrmTest : System.Windows.Forms.Form {
		#region Controls
		private System.Windows.Forms.Label lblTests;
		private System.Windows.Forms.ListBox lb;
		private System.Windows.Forms.Button btnStop;
		private System.Windows.Forms.Button btnClose;
		#endregion

		#region Global variables
		private HNet hnet = null;								// Tested network
		private bool random;									// Random starts, or every starting state once

		private int tests = 0;									// Tests done
		private int[] counts;									// Ends per pattern, [0] = no pattern

		private bool action = false;							// Action flag
		#endregion

		#region Windows Form Designer generated code
		public FrmTest(bool random, HNet hnet) {
			InitializeComponent();

			this.random = random;
			this.hnet = hnet;
			counts = new int[hnet.Patterns + 1];

			Text = random ? "Test - random states" : "Test - all states";
			ShowCounts();
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.lblTests = new System.Windows.Forms.Label();
			this.lb = new System.Windows.Forms.ListBox();
			this.btnStop = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblTests
			// 
			this.lblTests.Location = new System.Drawing.Point(8, 8);
			this.lblTests.Name = "lblTests";
			this.lblTests.Size = new System.Drawing.Size(264, 16);
			this.lblTests.TabIndex = 0;
			// 
			// lb
			// 
			this.lb.IntegralHeight = false;
			this.lb.Location = new System.Drawing.Point(8, 28);
			this.lb.Name = "lb";
			this.lb.Size = new System.Drawing.Size(264, 140);
			this.lb.TabIndex = 1;
			// 
			// btnStop
			// 
			this.btnStop.Location = new System.Drawing.Point(56, 176);
			this.btnStop.Name = "btnStop";
			this.btnStop.Size = new System.Drawing.Size(72, 24);
			this.btnStop.TabIndex = 2;
			this.btnStop.Text = "Stop";
			this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnClose.Location = new System.Drawing.Point(152, 176);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(72, 24);
			this.btnClose.TabIndex = 3;
			this.btnClose.Text = "Close";
			// 
			// FrmTest
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(280, 208);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblTests,
																		  this.lb,
																		  this.btnStop,
																		  this.btnClose});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmTest";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Shown += new System.EventHandler(this.FrmTest_Shown);
			this.ResumeLayout(false);

		}
		#endregion

		#region Procedures
		//ShowCounts
		private void ShowCounts() {
			lblTests.Text = "Tests done: " + tests.ToString();

			lb.BeginUpdate();
			lb.Items.Clear();
			lb.Items.Add("No pattern: " + counts[0].ToString());
			for (int p = 0; p < hnet.Patterns; p++) {
				lb.Items.Add("Pattern #" + p.ToString() + ": " + counts[p + 1].ToString());
			}
			lb.EndUpdate();
		}

		//RunTests
		private void RunTests() {
			int n = hnet.DimensionX * hnet.DimensionY;
			int[] state = new int[n];							// Next starting state in all mode
			bool done = false;
			Random rnd = new Random();
			int shown = Environment.TickCount;					// Time the counts were last shown

			action = true;

			// Runs until the last state, Stop or Close
			while (action && !done && DialogResult == DialogResult.None) {
				if (random) {
					hnet.RandomState(rnd);
				}
				else {
					for (int i = 0; i < n; i++) {
						hnet.Neuron(i % hnet.DimensionX, i / hnet.DimensionX, state[i]);
					}

					// Counts up in base States, the first neuron lowest; back at all zeros, all are done
					int k = 0;
					while (k < n && (state[k] = (state[k] + 1) % hnet.States) == 0) {
						k++;
					}
					done = k == n;
				}

				// Simulate as FrmMain does, over the neurons in turn until stable
				hnet.SimulateReset();
				for (int i = 0; !hnet.Stable; i = (i + 1) % n) {
					hnet.Simulate(i);
				}

				hnet.RecognizePattern();
				counts[hnet.Recognized + 1]++;
				tests++;

				// Shows the counts and takes the user's clicks ten times a second
				if (Environment.TickCount - shown >= 100) {
					shown = Environment.TickCount;
					ShowCounts();
					Application.DoEvents();
				}
			}

			action = false;
			btnStop.Enabled = false;
			ShowCounts();
		}
		#endregion

		#region Handlers
		//FrmTest_Shown
		private void FrmTest_Shown(object sender, System.EventArgs e) {
			RunTests();
		}

		//btnStop_Click
		private void btnStop_Click(object sender, System.EventArgs e) {
			action = false;
		}
		#endregion
	}
}
