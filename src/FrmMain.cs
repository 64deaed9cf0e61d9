/*
 * A Windows Forms window for building, editing and running a Hopfield network held in the single
 * `hnet` object. Menu items and toolbar buttons lead to the same handlers. `AllRefresh` rebuilds
 * brushes, menu state, the pattern list and the status bar, then repaints. `DrawNet` and `DrawSet`
 * compute the layout fields that the mouse handlers later read back to turn a click into a neuron
 * or pattern cell. Learning and simulation run as loops on the UI thread that pump messages
 * between steps, so a Stop click can clear the shared `action` flag. `tc_Click` must run before
 * anything draws through `gNet` or `gSet`, because it creates those objects.
 */
namespace Hopfield3 {
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Threading;

	/// <summary>
	/// Main form
	/// </summary>
	public class FrmMain : System.Windows.Forms.Form {
		#region Controls
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuItem menuItem1;
		/// <summary>
		/// Holds two pages: `tpNet` shows the neuron grid and the ring of neurons, and `tpSet`
		/// shows the selected stored pattern beside the list box `lb`.
		/// </summary>
		private System.Windows.Forms.TabControl tc;
		private System.Windows.Forms.TabPage tpNet;
		private System.Windows.Forms.TabPage tpSet;
		private System.Windows.Forms.ListBox lb;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem mnuWeights;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem mnuOpen;
		private System.Windows.Forms.MenuItem mnuSave;
		private System.Windows.Forms.MenuItem mnuAdd;
		private System.Windows.Forms.MenuItem mnuRemove;
		private System.Windows.Forms.MenuItem mnuSimulate;
		private System.Windows.Forms.MenuItem mnuLearn;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem mnuQuit;
		private System.Windows.Forms.ToolBar tb;
		private System.Windows.Forms.ImageList il;
		private System.Windows.Forms.MenuItem mnuNew;
		private System.Windows.Forms.SaveFileDialog sfd;
		private System.Windows.Forms.OpenFileDialog ofd;
		private System.Windows.Forms.MenuItem menuItem16;
		private System.Windows.Forms.MenuItem menuItem17;
		private System.Windows.Forms.MenuItem mnuBi;
		private System.Windows.Forms.MenuItem mnuTri;
		private System.Windows.Forms.MenuItem mnuNetwork;
		private System.Windows.Forms.MenuItem mnuPatterns;
		private System.Windows.Forms.MenuItem mnu1000;
		private System.Windows.Forms.MenuItem mnu100;
		private System.Windows.Forms.MenuItem mnu10;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem mnuTest;
		private System.Windows.Forms.MenuItem mnuAbout;
		private System.Windows.Forms.MainMenu mm;
		private System.Windows.Forms.ToolBarButton tbNew;
		private System.Windows.Forms.ToolBarButton tbOpen;
		private System.Windows.Forms.ToolBarButton tbSave;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton tbQuit;
		private System.Windows.Forms.ToolBarButton tbAbout;
		private System.Windows.Forms.ToolBarButton tbLearn;
		private System.Windows.Forms.ToolBarButton tbSimulate;
		private System.Windows.Forms.ToolBarButton tbStop;
		private System.Windows.Forms.ToolBarButton tbAdd;
		private System.Windows.Forms.ToolBarButton tbRemove;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.ToolBarButton tbWeights;
		private System.Windows.Forms.ToolBarButton tbStates;
		private System.Windows.Forms.MenuItem mnuStop;
		private System.Windows.Forms.MenuItem mnuRandom;
		private System.Windows.Forms.MenuItem mnuAll;
		private System.Windows.Forms.StatusBar sb;
		#endregion

		#region Global variables
		// Network
		private HNet hnet = null;								// Hopfield network

		/// <summary>
		/// Index of the pattern shown and edited on the Patterns tab, copied from
		/// `lb.SelectedIndex`, so it is -1 while nothing is selected.
		/// </summary>
		private int pat = 0;									// Actual pattern
		private string fileName = "";							// Actual filename, "" = no network

		/// <summary>
		/// `NetworkNew` and a successful open set this true only for networks of at most 50
		/// neurons; the menu and toggle button flip it afterwards.
		/// </summary>
		public bool showWeights = true;							// Weights showing flag

		/// <summary>
		/// Sizes the `brush` array, which is indexed directly by a neuron's state value.
		/// </summary>
		public const int maxStates = 8;

		// Graphics stuff
		private System.Drawing.SolidBrush[] brush = new SolidBrush[maxStates];
		/// <summary>
		/// Colour for the neuron being updated during simulation; it alternates between `brushSel0`
		/// and `brushSel1` on each full pass.
		/// </summary>
		private System.Drawing.SolidBrush brushSel;

		private System.Drawing.SolidBrush brushSel0;			// Animation fields
		private System.Drawing.SolidBrush brushSel1;
		/// <summary>
		/// Row-major index (`h * DimensionX + w`) of the neuron just updated by the simulation
		/// loop; -1 means no ring dot is highlighted.
		/// </summary>
		private int simulated = -1;

		/// <summary>
		/// Layout fields written by `DrawNet` or `DrawSet` on every draw and read back by the mouse
		/// handlers, so a click is mapped using the most recent draw.
		/// </summary>
		private int widthHalf;
		private int height;
		private int gridSize;
		private int width;
		private int circleSize;
		private float diameter;
		private int cx;
		private int cy;

		/// <summary>
		/// Margin in pixels around the grid; the circle layout is inset by it as well.
		/// </summary>
		public const int gridSpace = 8;

		/// <summary>
		/// Created in `tc_SizeChanged` and used to draw outside Paint events, during clicks and
		/// animation loops.
		/// </summary>
		private System.Drawing.Graphics gNet;					// Graphics objects for tpNet and tpSet
		private System.Drawing.Graphics gSet;

		// Action flag & animation delay
		private int animDelay = 100;							// Animation delay
		/// <summary>
		/// True while the learn or simulate loop runs; `mnuStop_Click` clears it, and each loop
		/// checks it after every step.
		/// </summary>
		private bool action = false;							// Action flag

		// Mouse click stuff
		private bool mouse = false;
		/// <summary>
		/// Last grid cell changed by a click. Dragging inside the same cell changes nothing more
		/// until the pointer moves to another cell; `AllRefresh` resets both to -1.
		/// </summary>
		private int lx = -1;
		private int ly = -1;
		#endregion

		#region Windows Form Designer generated code
		public FrmMain() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Animation brushes
			brushSel0 = new SolidBrush(Color.FromArgb(255, 127, 63));	// orange
			brushSel1 = new SolidBrush(Color.FromArgb(255, 63, 127));	// pink

			// With no network yet, this fills every brush with black so the array has no null
			// entries.
			InitBrushes();
			// Sets up the graphics objects and menus before any network exists, once the form has
			// its handle: graphics made before it leave the tab pages outside the tab control on Mono.
			this.Load += new System.EventHandler(this.tc_Click);
		}

		//InitBrushes
		private void InitBrushes() {
			int i;

			if (hnet == null) {
				for (i = 0; i < maxStates; i++) {
					brush[i] = new SolidBrush(Color.FromArgb(0, 0, 0));
				}
				return;
			}

			// Spreads the states evenly over grey levels. With 2 states, `col` is 255, giving
			// black and white; with 3 states, `col` is 127, giving the levels 0, 127 and 254.
			int col = 255 / (hnet.States - 1);

			for (int j = 0; j < hnet.States; j++) {
				brush[j] = new SolidBrush(Color.FromArgb(j * col, j * col, j * col));
			}
		}

		//StatusRefresh
		public void StatusRefresh() {
			if (hnet == null) {
				sb.Text = "[No network loaded]";
				return;
			}

			sb.Text = "[" + fileName + "] ";

			if (hnet.States == 2) {
				sb.Text += "bi-polar ";
			}
			else if(hnet.States == 3) {
				sb.Text += "tri-polar ";
			}
			else if (hnet.States == 4) {
				sb.Text += "tetra-polar ";
			}
			else {
				// Only 2, 3 and 4 states have words; any other count is printed as a number.
				sb.Text += hnet.States.ToString() + "-polar ";
			}
			sb.Text += "network " + hnet.DimensionX.ToString() + "x" + hnet.DimensionY.ToString() + " neurons, ";
			sb.Text += hnet.Patterns.ToString() + " patterns ";

			// A `Recognized` value of -1 means the current neuron states match no stored pattern,
			// so no suffix is added.
			if (hnet.Recognized > -1) {
				sb.Text += "(recognized pattern #" + hnet.Recognized.ToString() + ")";
			}
		}

		//AllRefresh
		public void AllRefresh() {
			// The brushes follow the state count, which the States menu and button change too.
			InitBrushes();
			MenuRefresh();
			FillPatterns();
			StatusRefresh();
			Refresh();
			// Form.Refresh does not repaint the tab pages on Mono, so the page shown is refreshed too.
			tc.SelectedTab.Refresh();

			// Clears the drag memory so the next click on any cell takes effect.
			lx = ly = -1;
		}

		//MenuRefresh
		public void MenuRefresh() {
			mnuWeights.Checked = showWeights;
			tbWeights.Pushed = showWeights;

			mnu10.Checked = animDelay == 10;
			mnu100.Checked = animDelay == 100;
			mnu1000.Checked = animDelay == 1000;

			// With no network, the Network, Patterns and Test menus are disabled as whole menus,
			// which also covers their Learn, Simulate and Test entries.
			if (hnet == null) {
				mnuBi.Checked = false;
				mnuTri.Checked = false;
				mnuSave.Enabled = false;

				tbSave.Enabled = false;

				tbLearn.Enabled = false;
				tbSimulate.Enabled = false;
				tbStop.Enabled = false;
				tbAdd.Enabled = false;
				tbRemove.Enabled = false;
				tbStates.Enabled = false;

				mnuStop.Enabled = false;
				mnuNetwork.Enabled = false;
				mnuPatterns.Enabled = false;
				mnuTest.Enabled = false;

				return;
			}

			mnuBi.Checked = hnet.States == 2;
			mnuTri.Checked = hnet.States == 3;

			mnuSave.Enabled = true;
			tbSave.Enabled = true;

			// Learn, simulate, edit and state buttons, and the Learn and Simulate menu items, are
			// disabled while an action runs; only Stop stays active.
			mnuLearn.Enabled = !action;
			mnuSimulate.Enabled = !action;
			tbLearn.Enabled = !action;
			tbSimulate.Enabled = !action;
			// Stop is enabled exactly when the Learn and Simulate controls are not.
			tbStop.Enabled = action;
			tbAdd.Enabled = !action;
			tbRemove.Enabled = !action;
			tbStates.Enabled = !action;

			mnuStop.Enabled = action;
			mnuNetwork.Enabled = true;
			mnuPatterns.Enabled = true;
			mnuTest.Enabled = true;
		}

		//NetworkNew
		public void NetworkNew(int x, int y, int states) {
			hnet = new HNet(x, y, states);

			InitBrushes();

			fileName = "net1";
			// Drawing weights takes one line per neuron pair, so a 5x10 net (50 neurons) shows
			// them and an 8x8 net (64 neurons) does not.
			showWeights = hnet.DimensionX * hnet.DimensionY <= 50;

			// Recreates the graphics objects and refreshes everything so the new network appears
			// at once.
			tc_Click(null, null);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmMain));
			this.tc = new System.Windows.Forms.TabControl();
			this.tpNet = new System.Windows.Forms.TabPage();
			this.tpSet = new System.Windows.Forms.TabPage();
			this.lb = new System.Windows.Forms.ListBox();
			this.mm = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mnuNew = new System.Windows.Forms.MenuItem();
			this.mnuOpen = new System.Windows.Forms.MenuItem();
			this.mnuSave = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.mnuQuit = new System.Windows.Forms.MenuItem();
			this.mnuPatterns = new System.Windows.Forms.MenuItem();
			this.mnuAdd = new System.Windows.Forms.MenuItem();
			this.mnuRemove = new System.Windows.Forms.MenuItem();
			this.mnuNetwork = new System.Windows.Forms.MenuItem();
			this.mnuLearn = new System.Windows.Forms.MenuItem();
			this.mnuSimulate = new System.Windows.Forms.MenuItem();
			this.mnuStop = new System.Windows.Forms.MenuItem();
			this.menuItem17 = new System.Windows.Forms.MenuItem();
			this.menuItem16 = new System.Windows.Forms.MenuItem();
			this.mnuBi = new System.Windows.Forms.MenuItem();
			this.mnuTri = new System.Windows.Forms.MenuItem();
			this.mnuTest = new System.Windows.Forms.MenuItem();
			this.mnuRandom = new System.Windows.Forms.MenuItem();
			this.mnuAll = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.mnuWeights = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.mnu10 = new System.Windows.Forms.MenuItem();
			this.mnu100 = new System.Windows.Forms.MenuItem();
			this.mnu1000 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.mnuAbout = new System.Windows.Forms.MenuItem();
			this.sb = new System.Windows.Forms.StatusBar();
			this.tb = new System.Windows.Forms.ToolBar();
			this.tbNew = new System.Windows.Forms.ToolBarButton();
			this.tbOpen = new System.Windows.Forms.ToolBarButton();
			this.tbSave = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.tbAdd = new System.Windows.Forms.ToolBarButton();
			this.tbRemove = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.tbStates = new System.Windows.Forms.ToolBarButton();
			this.tbLearn = new System.Windows.Forms.ToolBarButton();
			this.tbSimulate = new System.Windows.Forms.ToolBarButton();
			this.tbStop = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.tbWeights = new System.Windows.Forms.ToolBarButton();
			this.tbAbout = new System.Windows.Forms.ToolBarButton();
			this.tbQuit = new System.Windows.Forms.ToolBarButton();
			this.il = new System.Windows.Forms.ImageList(this.components);
			this.sfd = new System.Windows.Forms.SaveFileDialog();
			this.ofd = new System.Windows.Forms.OpenFileDialog();
			this.tc.SuspendLayout();
			this.tpSet.SuspendLayout();
			this.SuspendLayout();
			// 
			// tc
			// 
			this.tc.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.tc.Controls.AddRange(new System.Windows.Forms.Control[] {
																			 this.tpNet,
																			 this.tpSet});
			this.tc.Location = new System.Drawing.Point(0, 32);
			this.tc.Name = "tc";
			this.tc.SelectedIndex = 0;
			this.tc.Size = new System.Drawing.Size(496, 250);
			this.tc.TabIndex = 0;
			this.tc.Click += new System.EventHandler(this.tc_Click);
			this.tc.SizeChanged += new System.EventHandler(this.tc_SizeChanged);
			// 
			// tpNet
			// 
			this.tpNet.BackColor = System.Drawing.Color.LightSteelBlue;
			this.tpNet.Location = new System.Drawing.Point(4, 22);
			this.tpNet.Name = "tpNet";
			this.tpNet.Size = new System.Drawing.Size(384, 184);
			this.tpNet.TabIndex = 0;
			this.tpNet.Text = "Network status";
			this.tpNet.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tpNet_MouseUp);
			this.tpNet.Paint += new System.Windows.Forms.PaintEventHandler(this.tpNet_Paint);
			this.tpNet.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tpNet_MouseMove);
			this.tpNet.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tpNet_MouseDown);
			// 
			// tpSet
			// 
			this.tpSet.BackColor = System.Drawing.Color.DarkSeaGreen;
			this.tpSet.Controls.AddRange(new System.Windows.Forms.Control[] {
																				this.lb});
			this.tpSet.Location = new System.Drawing.Point(4, 22);
			this.tpSet.Name = "tpSet";
			this.tpSet.Size = new System.Drawing.Size(488, 224);
			this.tpSet.TabIndex = 1;
			this.tpSet.Text = "Patterns";
			this.tpSet.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tpNet_MouseUp);
			this.tpSet.Paint += new System.Windows.Forms.PaintEventHandler(this.tpSet_Paint);
			this.tpSet.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tpSet_MouseMove);
			this.tpSet.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tpSet_MouseDown);
			// 
			// lb
			// 
			this.lb.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lb.BackColor = System.Drawing.Color.DarkOliveGreen;
			this.lb.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte) (238)));
			this.lb.ForeColor = System.Drawing.Color.Gold;
			this.lb.IntegralHeight = false;
			this.lb.Location = new System.Drawing.Point(176, 6);
			this.lb.Name = "lb";
			this.lb.Size = new System.Drawing.Size(304, 212);
			this.lb.TabIndex = 0;
			this.lb.SelectedIndexChanged += new System.EventHandler(this.lb_SelectedIndexChanged);
			// 
			// mm
			// 
			this.mm.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																			   this.menuItem1,
																			   this.mnuPatterns,
																			   this.mnuNetwork,
																			   this.mnuTest,
																			   this.menuItem3,
																			   this.menuItem4});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuNew,
																					  this.mnuOpen,
																					  this.mnuSave,
																					  this.menuItem11,
																					  this.mnuQuit});
			this.menuItem1.Text = "File";
			// 
			// mnuNew
			// 
			this.mnuNew.Index = 0;
			this.mnuNew.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.mnuNew.Text = "New...";
			this.mnuNew.Click += new System.EventHandler(this.mnuNew_Click);
			// 
			// mnuOpen
			// 
			this.mnuOpen.Index = 1;
			this.mnuOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.mnuOpen.Text = "Open...";
			this.mnuOpen.Click += new System.EventHandler(this.mnuOpen_Click);
			// 
			// mnuSave
			// 
			this.mnuSave.Index = 2;
			this.mnuSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.mnuSave.Text = "Save...";
			this.mnuSave.Click += new System.EventHandler(this.mnuSave_Click);
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 3;
			this.menuItem11.Text = "-";
			// 
			// mnuQuit
			// 
			this.mnuQuit.Index = 4;
			this.mnuQuit.Shortcut = System.Windows.Forms.Shortcut.CtrlQ;
			this.mnuQuit.Text = "Quit";
			this.mnuQuit.Click += new System.EventHandler(this.mnuQuit_Click);
			// 
			// mnuPatterns
			// 
			this.mnuPatterns.Index = 1;
			this.mnuPatterns.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.mnuAdd,
																						 this.mnuRemove});
			this.mnuPatterns.Text = "Patterns";
			// 
			// mnuAdd
			// 
			this.mnuAdd.Index = 0;
			this.mnuAdd.Shortcut = System.Windows.Forms.Shortcut.Ins;
			this.mnuAdd.Text = "Add";
			this.mnuAdd.Click += new System.EventHandler(this.mnuAdd_Click);
			// 
			// mnuRemove
			// 
			this.mnuRemove.Index = 1;
			this.mnuRemove.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.mnuRemove.Text = "Remove";
			this.mnuRemove.Click += new System.EventHandler(this.mnuRemove_Click);
			// 
			// mnuNetwork
			// 
			this.mnuNetwork.Index = 2;
			this.mnuNetwork.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.mnuLearn,
																					   this.mnuSimulate,
																					   this.mnuStop,
																					   this.menuItem17,
																					   this.menuItem16});
			this.mnuNetwork.Text = "Network";
			// 
			// mnuLearn
			// 
			this.mnuLearn.Index = 0;
			this.mnuLearn.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.mnuLearn.Text = "Learn patterns";
			this.mnuLearn.Click += new System.EventHandler(this.mnuLearn_Click);
			// 
			// mnuSimulate
			// 
			this.mnuSimulate.Index = 1;
			this.mnuSimulate.Shortcut = System.Windows.Forms.Shortcut.F6;
			this.mnuSimulate.Text = "Simulate";
			this.mnuSimulate.Click += new System.EventHandler(this.mnuSimulate_Click);
			// 
			// mnuStop
			// 
			this.mnuStop.Index = 2;
			this.mnuStop.Shortcut = System.Windows.Forms.Shortcut.F7;
			this.mnuStop.Text = "Stop";
			this.mnuStop.Click += new System.EventHandler(this.mnuStop_Click);
			// 
			// menuItem17
			// 
			this.menuItem17.Index = 3;
			this.menuItem17.Text = "-";
			// 
			// menuItem16
			// 
			this.menuItem16.Index = 4;
			this.menuItem16.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.mnuBi,
																					   this.mnuTri});
			this.menuItem16.Text = "States";
			// 
			// mnuBi
			// 
			this.mnuBi.Index = 0;
			this.mnuBi.Text = "2 (bi-polar)";
			this.mnuBi.Click += new System.EventHandler(this.mnuBi_Click);
			// 
			// mnuTri
			// 
			this.mnuTri.Index = 1;
			this.mnuTri.Text = "3 (tri-polar)";
			this.mnuTri.Click += new System.EventHandler(this.mnuTri_Click);
			// 
			// mnuTest
			// 
			this.mnuTest.Index = 3;
			this.mnuTest.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuRandom,
																					this.mnuAll});
			this.mnuTest.Text = "Test";
			// 
			// mnuRandom
			// 
			this.mnuRandom.Index = 0;
			this.mnuRandom.Text = "Random...";
			this.mnuRandom.Click += new System.EventHandler(this.mnuRandom_Click);
			// 
			// mnuAll
			// 
			this.mnuAll.Index = 1;
			this.mnuAll.Text = "All...";
			this.mnuAll.Click += new System.EventHandler(this.mnuAll_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 4;
			this.menuItem3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuWeights,
																					  this.menuItem2});
			this.menuItem3.Text = "View settings";
			// 
			// mnuWeights
			// 
			this.mnuWeights.Index = 0;
			this.mnuWeights.Text = "Showing weights";
			this.mnuWeights.Click += new System.EventHandler(this.mnuWeights_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnu10,
																					  this.mnu100,
																					  this.mnu1000});
			this.menuItem2.Text = "Animation delay";
			// 
			// mnu10
			// 
			this.mnu10.Index = 0;
			this.mnu10.Text = "10 ms";
			this.mnu10.Click += new System.EventHandler(this.mnu10_Click);
			// 
			// mnu100
			// 
			this.mnu100.Index = 1;
			this.mnu100.Text = "100 ms";
			this.mnu100.Click += new System.EventHandler(this.mnu100_Click);
			// 
			// mnu1000
			// 
			this.mnu1000.Index = 2;
			this.mnu1000.Text = "1000 ms";
			this.mnu1000.Click += new System.EventHandler(this.mnu1000_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 5;
			this.menuItem4.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuAbout});
			this.menuItem4.Text = "Help";
			// 
			// mnuAbout
			// 
			this.mnuAbout.Index = 0;
			this.mnuAbout.Text = "About...";
			this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
			// 
			// sb
			// 
			this.sb.Location = new System.Drawing.Point(0, 291);
			this.sb.Name = "sb";
			this.sb.Size = new System.Drawing.Size(496, 22);
			this.sb.TabIndex = 1;
			this.sb.Text = "Ready to serve";
			// 
			// tb
			// 
			this.tb.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.tb.AutoSize = false;
			this.tb.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																				  this.tbNew,
																				  this.tbOpen,
																				  this.tbSave,
																				  this.toolBarButton1,
																				  this.tbAdd,
																				  this.tbRemove,
																				  this.toolBarButton3,
																				  this.tbStates,
																				  this.tbLearn,
																				  this.tbSimulate,
																				  this.tbStop,
																				  this.toolBarButton2,
																				  this.tbWeights,
																				  this.tbAbout,
																				  this.tbQuit});
			this.tb.ButtonSize = new System.Drawing.Size(20, 20);
			this.tb.DropDownArrows = true;
			this.tb.ImageList = this.il;
			this.tb.Name = "tb";
			this.tb.ShowToolTips = true;
			this.tb.Size = new System.Drawing.Size(496, 30);
			this.tb.TabIndex = 2;
			this.tb.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tb_ButtonClick);
			// 
			// tbNew
			// 
			this.tbNew.ImageIndex = 0;
			this.tbNew.ToolTipText = "New network (Ctrl+N)";
			// 
			// tbOpen
			// 
			this.tbOpen.ImageIndex = 1;
			this.tbOpen.ToolTipText = "Open network (Ctrl+O)";
			// 
			// tbSave
			// 
			this.tbSave.ImageIndex = 2;
			this.tbSave.ToolTipText = "Save network (Ctrl+S)";
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbAdd
			// 
			this.tbAdd.ImageIndex = 8;
			this.tbAdd.ToolTipText = "Add pattern (Ins)";
			// 
			// tbRemove
			// 
			this.tbRemove.ImageIndex = 9;
			this.tbRemove.ToolTipText = "Remove pattern (Del)";
			// 
			// toolBarButton3
			// 
			this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbStates
			// 
			this.tbStates.ImageIndex = 10;
			this.tbStates.ToolTipText = "Switch bi-polar / tri-polar network";
			// 
			// tbLearn
			// 
			this.tbLearn.ImageIndex = 5;
			this.tbLearn.ToolTipText = "Learn patterns (F5)";
			// 
			// tbSimulate
			// 
			this.tbSimulate.ImageIndex = 6;
			this.tbSimulate.ToolTipText = "Simulate network (F6)";
			// 
			// tbStop
			// 
			this.tbStop.ImageIndex = 7;
			this.tbStop.ToolTipText = "Stop (F7)";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbWeights
			// 
			this.tbWeights.ImageIndex = 11;
			this.tbWeights.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.tbWeights.ToolTipText = "Showing weights";
			// 
			// tbAbout
			// 
			this.tbAbout.ImageIndex = 4;
			this.tbAbout.ToolTipText = "About...";
			// 
			// tbQuit
			// 
			this.tbQuit.ImageIndex = 3;
			this.tbQuit.ToolTipText = "Quit (Ctrl+Q)";
			// 
			// il
			// 
			this.il.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.il.ImageSize = new System.Drawing.Size(20, 20);
			this.il.ImageStream = ((System.Windows.Forms.ImageListStreamer) (resources.GetObject("il.ImageStream")));
			this.il.TransparentColor = System.Drawing.Color.Silver;
			// 
			// sfd
			// 
			this.sfd.DefaultExt = "hopfield";
			this.sfd.Filter = "Hopfield network simulator files (*.hopfield)|*.hopfield";
			this.sfd.Title = "Save actual network to XML file";
			// 
			// ofd
			// 
			this.ofd.DefaultExt = "hopfield";
			this.ofd.Filter = "Hopfield network simulator files (*.hopfield)|*.hopfield";
			this.ofd.Title = "Open network from XML file";
			// 
			// FrmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(496, 313);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.tb,
																		  this.sb,
																		  this.tc});
			this.Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
			this.Menu = this.mm;
			this.MinimumSize = new System.Drawing.Size(400, 300);
			this.Name = "FrmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Hopfield network simulator";
			this.tc.ResumeLayout(false);
			this.tpSet.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() {
			Application.Run(new FrmMain());
		}

		#region Procedures
		//FillPatterns
		private void FillPatterns() {
			// Rebuilds the list box from the pattern count. The list is cleared and refilled, and
			// setting `SelectedIndex` fires `lb_SelectedIndexChanged`, which redraws the Patterns
			// tab.
			if (hnet == null) {
				return;
			}

			lb.Items.Clear();

			for (int i = 0; i < hnet.Patterns; i++) {
				if (hnet.Recognized == i) {
					lb.Items.Add("[ Pattern #" + i.ToString() + " ] (recognized)");
				}
				else {
					lb.Items.Add("  Pattern #" + i.ToString());
				}
			}

			// Selects the recognised pattern, or the first one. With zero patterns nothing is
			// selected, so `pat` becomes -1 and `DrawSet` draws no grid.
			if (hnet.Patterns > 0) {
				if (hnet.Recognized > -1) {
					lb.SelectedIndex = hnet.Recognized;
				}
				else {
					lb.SelectedIndex = 0;
				}
			}
		}

		//DrawNet
		private void DrawNet(Graphics g) {
			if (hnet == null) {
				return;
			}

			// Compute sizes
			widthHalf = tpNet.Width / 2;
			height = tpNet.Height;											// Widthnet = Width/2 - 2xgridSpace

			// The cell side is the largest that fits the left half in both directions. For a
			// 488x224 page and a 5x5 net: `widthHalf` is 244, giving min(228/5, 208/5) = min(45,
			// 41) = 41, so `width` = 5*41 + 16 = 221.
			gridSize = Math.Min((widthHalf - 2*gridSpace) / hnet.DimensionX, (height - 2*gridSpace) / hnet.DimensionY);
			
			width = hnet.DimensionX * gridSize + gridSpace*2;
			// The ring radius fits the space right of the grid. Continuing the example, min(267,
			// 224)/2 - 16 = 96.
			circleSize = Math.Min(tpNet.Width - width, height) / 2 - (gridSpace * 2);
			
			double alpha = 0;
			// One angle step per neuron, so neuron `i` sits at angle `i * beta`; the weight lines
			// and the click hit test use the same rule.
			double beta = 2 * Math.PI / (hnet.DimensionX * hnet.DimensionY);

			// Dot size is the ring's circumference shared among the neurons, floored at 1 pixel.
			// Example: 2π*96/25 ≈ 24.1.
			diameter = (float)(2 * Math.PI * circleSize) / (hnet.DimensionX * hnet.DimensionY);
			if (diameter < 1) {
				diameter = 1;
			}

			// Shrinking the radius by half a dot keeps the dots inside the area; the dot size is
			// then recomputed for the smaller ring. Example: 96 - 12 = 84, giving 2π*84/25 ≈ 21.1.
			circleSize -= (int)(diameter / 2);
			diameter = (float)(2 * Math.PI * circleSize) / (hnet.DimensionX * hnet.DimensionY);

			// `cx` and `cy` are the top-left offset of the dots' bounding boxes. Sine drives x and
			// cosine drives y, so neuron 0 sits at the bottom of the ring. Example: 221 + 133 - 10
			// = 344, and `cy` = 92.
			cx = width + (tpNet.Width - width) / 2 - (int)(diameter / 2);
			cy = circleSize + gridSpace;

			// Row-major order with `alpha` stepping once per neuron keeps the dot order equal to
			// the neuron index `h * DimensionX + w`.
			for (int h = 0; h < hnet.DimensionY; h++) {
				for (int w = 0; w < hnet.DimensionX; w++) {
					// Draw grid & neuron values
					g.DrawRectangle(Pens.Navy, w * gridSize + 1 + gridSpace, h * gridSize + 1 + gridSpace, gridSize, gridSize);			// Border
					// The fill is inset one pixel from the border so the navy outline stays
					// visible.
					g.FillRectangle(brush[hnet.Neuron(w, h)], w * gridSize + 2 + gridSpace, h * gridSize + 2 + gridSpace, gridSize -1, gridSize -1);

					// Draw circles
					if (simulated == h * hnet.DimensionX + w) {
						g.FillEllipse(brushSel, (float)(circleSize * Math.Sin(alpha) + cx), (float)(circleSize * Math.Cos(alpha) + cy), diameter, diameter);
					}
					else {
						g.FillEllipse(brush[hnet.Neuron(w, h)], (float)(circleSize * Math.Sin(alpha) + cx), (float)(circleSize * Math.Cos(alpha) + cy), diameter, diameter);
					}

					alpha += beta;
				}
			}

			// Draw connections
			if (showWeights) {
				// (1st neuron loop)
				for (int i = 0; i < 16; i++) {
					// For `i` from 0 to 15, `j` steps by 16, so each neuron index is used as a
					// source exactly once, in interleaved order. The pen maps a weight `w` to red
					// 255-255w and green 255w, and `Color.FromArgb` throws unless both land in
					// 0..255, so drawing needs weights in [0, 1].
					for (int j = i; j < hnet.DimensionY * hnet.DimensionX; j += 16) {
						// (2nd neuron loop)
						for (int k = 0; k < hnet.DimensionY * hnet.DimensionX; k++) {
							// j2n connection...
							using (Pen pen = new Pen(Color.FromArgb(255 - (int)(255.0 * hnet.Weight(j, k)), (int)(255.0 * hnet.Weight(j, k)), 0))) {
								// Adding `diameter / 2` moves from a dot's bounding-box corner to
								// its centre, so each line joins the centres of neurons `k` and
								// `j`.
								g.DrawLine(pen, (float)(circleSize * Math.Sin(k * beta) + cx + diameter / 2), (float)(circleSize * Math.Cos(k * beta) + cy + diameter / 2), (float)(circleSize * Math.Sin(j * beta) + cx + diameter / 2), (float)(circleSize * Math.Cos(j * beta) + cy + diameter / 2));
							}
						}
					}
				}
			}

			// Divide lines
			g.DrawLine(Pens.Navy, width, 0, width, height);
		}

		//tpNet_Paint
		private void tpNet_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
			DrawNet(e.Graphics);
		}

		//DrawSet
		private void DrawSet(Graphics g) {
			if (hnet == null) {
				return;
			}

			// The pattern shown always follows the list selection.
			pat = lb.SelectedIndex;

			// Compute sizes
			widthHalf = tpSet.Width / 2;
			height = tpSet.Height;											// Widthnet = Width/2 - 2xgridSpace

			gridSize = Math.Min((widthHalf - 2*gridSpace) / hnet.DimensionX, (height - 2*gridSpace) / hnet.DimensionY);
			
			width = hnet.DimensionX * gridSize + gridSpace*2;

			// Fits the list box into the space right of the grid, leaving a `gridSpace` margin on
			// each side.
			lb.Width = tpSet.Width - width - gridSpace*2;
			lb.Left = width + gridSpace;

			if (hnet.Patterns > 0) {
				for (int h = 0; h < hnet.DimensionY; h++) {
					for (int w = 0; w < hnet.DimensionX; w++) {
						// Draw grid & neuron values
						g.DrawRectangle(Pens.Navy, w * gridSize + 1 + gridSpace, h * gridSize + 1 + gridSpace, gridSize, gridSize);			// Border
						g.FillRectangle(brush[hnet.Pattern(w, h, pat)], w * gridSize + 2 + gridSpace, h * gridSize + 2 + gridSpace, gridSize -1, gridSize -1);
					}
				}
			}

			// Divide lines
			g.DrawLine(Pens.Navy, width, 0, width, height);
		}

		//tpSet_Paint
		private void tpSet_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
			DrawSet(e.Graphics);
		}

		//tpNet_MouseMove
		private void tpNet_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
			// Drag painting continues only while the left button is held after a `MouseDown` that
			// changed a neuron. With C#'s `&` binding tighter than `|`, the test reads "same cell,
			// or right of the grid", so a drag never reaches the ring dots.
			if (e.Button == MouseButtons.Left & mouse) {
				if (hnet == null) {
					return;
				}

				int x = (e.X - gridSpace) / gridSize;
				int y = (e.Y - gridSpace) / gridSize;

				if (x == lx & y == ly | x >= hnet.DimensionX) {
					return;
				}

				tpNet_MouseDown(sender, e);
			}
		}

		//tpNet_MouseDown
		private void tpNet_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			if (hnet == null) {
				return;
			}

			// Maps pixels to a cell with the grid size from the last draw. Example: with
			// `gridSize` 41, a click at (100, 60) gives x = 92/41 = 2 and y = 52/41 = 1.
			int x = (e.X - gridSpace) / gridSize;
			int y = (e.Y - gridSpace) / gridSize;

			if (x >= 0 & x < hnet.DimensionX & y >= 0 & y < hnet.DimensionY) {
				lx = x;
				ly = y;

				// Asks the network to set the clicked neuron one state higher.
				hnet.Neuron(x, y, hnet.Neuron(x, y) + 1);

				// Recognition is rerun after each edit so the status bar can name a newly matched
				// pattern.
				hnet.RecognizePattern();
				StatusRefresh();
				// Draws straight through `gNet` rather than invalidating, so the change shows at
				// once.
				DrawNet(gNet);

				mouse = true;
				return;
			}

			// Outside the grid, this tests each ring dot with the same angle formula as `DrawNet`,
			// reusing its `circleSize`, `cx`, `cy` and `diameter`.
			double beta = 2 * Math.PI / (hnet.DimensionX * hnet.DimensionY);

			for (int i = 0; i < hnet.DimensionX * hnet.DimensionY; i++) {
				x = (int)(circleSize * Math.Sin(i * beta) + cx + diameter / 2);
				y = (int)(circleSize * Math.Cos(i * beta) + cy + diameter / 2);

				if (Math.Sqrt((e.X - x) * (e.X - x) + (e.Y - y) * (e.Y - y)) <= diameter / 2) {
					// Converts the ring index back to grid coordinates. Example: `i` = 7 with
					// `DimensionX` 5 gives (2, 1). `lx` and `ly` are not updated on this path.
					x = i % hnet.DimensionX;
					y = i / hnet.DimensionX;

					hnet.Neuron(x, y, hnet.Neuron(x, y) + 1);

					hnet.RecognizePattern();
					StatusRefresh();
					DrawNet(gNet);
					
					mouse = true;
					return;
				}
			}
		}

		//tpSet_MouseMove
		private void tpSet_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
			if (e.Button == MouseButtons.Left & mouse) {
				if (hnet == null) {
					return;
				}

				int x = (e.X - gridSpace) / gridSize;
				int y = (e.Y - gridSpace) / gridSize;

				if (x == lx & y == ly | x >= hnet.DimensionX) {
					return;
				}

				tpSet_MouseDown(sender, e);
			}
		}

		//tpSet_MouseDown
		private void tpSet_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			if (hnet == null) {
				return;
			}

			int x = (e.X - gridSpace) / gridSize;
			int y = (e.Y - gridSpace) / gridSize;

			if (x >= 0 & x < hnet.DimensionX & y >= 0 & y < hnet.DimensionY) {
				// Edits cell (x, y) of the pattern currently shown, one state higher.
				hnet.Pattern(x, y, pat, hnet.Pattern(x, y, pat) + 1);

				hnet.RecognizePattern();

				lx = x;
				ly = y;

				DrawSet(gSet);

				mouse = true;
				return;
			}
		}
		#endregion

		#region Handlers
		//mnuWeights_Click
		private void mnuWeights_Click(object sender, System.EventArgs e) {
			showWeights = !showWeights;

			AllRefresh();
		}

		//lb_SelectedIndexChanged
		private void lb_SelectedIndexChanged(object sender, System.EventArgs e) {
			pat = lb.SelectedIndex;
			DrawSet(gSet);
		}

		//mnuQuit_Click
		private void mnuQuit_Click(object sender, System.EventArgs e) {
			Application.Exit();
		}

		//mnuNew_Click
		private void mnuNew_Click(object sender, System.EventArgs e) {
			// The dialog supplies the grid size and state count; cancelling leaves the current
			// network unchanged.
			FrmNet frmNet = new FrmNet();

			if (frmNet.ShowDialog() == DialogResult.OK) {
				NetworkNew(frmNet.x, frmNet.y, frmNet.states);
			}
		}

		//mnuAdd_Click
		private void mnuAdd_Click(object sender, System.EventArgs e) {
			if (hnet == null) {
				return;
			}

			hnet.AddPattern();
			AllRefresh();
		}

		//mnuRemove_Click
		private void mnuRemove_Click(object sender, System.EventArgs e) {
			if (hnet == null) {
				return;
			}

			// Removes whichever pattern is selected in the list.
			hnet.RemovePattern(lb.SelectedIndex);
			AllRefresh();
		}

		//GetFilenameFromPath
		private string GetFilenameFromPath(string path) {
			// Takes the text after the last backslash or slash and before the last dot. E.g.
			// "C:\nets\a.b.hopfield" or "/nets/a.b.hopfield" becomes "a.b".
			int pos = path.LastIndexOfAny(new char[] {'\\', '/'});
			
			if (pos >= 0) {
				path = path.Remove(0, pos + 1);
			}

			// The dot is searched only after the folder part is removed, so a dot in a folder name
			// is never taken as the extension; a name without a dot comes back unchanged.
			pos = path.LastIndexOf('.');

			if (pos >= 0) {
				path = path.Remove(pos, path.Length - pos);
			}

			return path;
		}

		//mnuSave_Click
		private void mnuSave_Click(object sender, System.EventArgs e) {
			if (hnet == null) {
				return;
			}

			// Presets the dialog with the current bare name, such as "net1" for a new network.
			sfd.FileName = fileName;
			if (sfd.ShowDialog() == DialogResult.OK) {
				hnet.Save(sfd.FileName);

				fileName = GetFilenameFromPath(sfd.FileName);
				tc_Click(null, null);				// StatusRefresh
			}
		}

		//mnuOpen_Click
		private void mnuOpen_Click(object sender, System.EventArgs e) {
			if (ofd.ShowDialog() == DialogResult.OK) {
				// Later saves default to the file just opened.
				sfd.FileName = ofd.FileName;

				// The previous network is replaced before `Load` runs, so a failed load leaves
				// `hnet` holding the freshly constructed object rather than the old network.
				hnet = new HNet();
				if (!hnet.Load(ofd.FileName)) {
					fileName = "";
					MessageBox.Show("Error opening network from file '" + ofd.FileName + "'", "File open error", MessageBoxButtons.OK, MessageBoxIcon.Error);

					InitBrushes();
					tc_Click(null, null);
					return;
				}
				
				fileName = GetFilenameFromPath(ofd.FileName);
				// The same 50-neuron limit as `NetworkNew` decides whether weights are shown.
				showWeights = hnet.DimensionX * hnet.DimensionY <= 50;

				InitBrushes();
				tc_Click(null, null);
			}
		}

		//mnuBi_Click
		private void mnuBi_Click(object sender, System.EventArgs e) {
			if (hnet == null) {
				return;
			}

			hnet.SetStates(2);
			AllRefresh();
		}

		//mnuTri_Click
		private void mnuTri_Click(object sender, System.EventArgs e) {
			if (hnet == null) {
				return;
			}

			hnet.SetStates(3);
			AllRefresh();
		}

		//mnuLearn_Click
		private void mnuLearn_Click(object sender, System.EventArgs e) {
			if (hnet == null) {
				return;
			}
			// `action` is set and the menus refreshed before the loop, which disables Learn,
			// Simulate and editing and enables Stop.
			sb.Text = "Learning...";
			action = true;
			MenuRefresh();

			// Backup status
			string status = hnet.NeuronsToString();

			// Reset weights
			hnet.LearnReset();
			// Weights are cleared and drawn before any pattern is learned, so each step's change
			// is visible.
			DrawNet(gNet);

			// Learn all patterns
			for (int pattern = 0; pattern < hnet.Patterns; pattern++) {
				hnet.Learn(pattern);
				DrawNet(gNet);
				// `DoEvents` lets repaints and Stop clicks run between patterns on this same
				// thread. The pause is three times the animation delay, for example 300 ms at 100
				// ms.
				Application.DoEvents();
				Thread.Sleep(3 * animDelay);

				if (!action) {
					break;
				}
			}

			// Restore...
			hnet.StringToNeurons(status);

			// Neuron states saved before learning are restored first; clearing `action` before
			// `AllRefresh` re-enables the controls.
			action = false;
			AllRefresh();
		}

		//mnuSimulate_Click
		private void mnuSimulate_Click(object sender, System.EventArgs e) {
			if (hnet == null) {
				return;
			}
			sb.Text = "Simulating...";
			action = true;
			MenuRefresh();

			bool simulating = true;
			bool actBrush = true;
			int j = 0;

			// Reset network
			hnet.SimulateReset();

			// Do until stable
			while (simulating == true) {
				// The highlight colour alternates once per full pass over all neurons, so
				// successive passes can be told apart.
				actBrush = !actBrush;
				brushSel = actBrush ? brushSel0 : brushSel1;

				// Neurons are updated one at a time in index order, and `j` counts single updates
				// across all passes.
				for (int i = 0; i < hnet.DimensionX * hnet.DimensionY; i++) {
					// Simulate net
					hnet.Simulate(i);
					simulated = i;
					j++;
					sb.Text = "Simulating... (" + j.ToString() + " steps)";
					
					// Animation
					DrawNet(gNet);
					Application.DoEvents();
					Thread.Sleep(animDelay);

					if (!action) {
						simulating = false;
						break;
					}

					// Stops right after the first update that leaves `Stable` true, so the last
					// pass can end partway through the neurons.
					if (hnet.Stable) {
						simulating = false;
						break;
					}
				}
			}

			// Recognize...
			simulated = -1;

			// Clearing `simulated` and `action` before the refresh removes the highlight and
			// re-enables the controls; recognition then names any matched pattern.
			action = false;
			hnet.RecognizePattern();
			AllRefresh();
		}

		//mnu10_Click
		private void mnu10_Click(object sender, System.EventArgs e) {
			// Changes take effect on the next step of a running loop, because the loops read
			// `animDelay` each time.
			animDelay = 10;
			AllRefresh();
		}

		//mnu100_Click
		private void mnu100_Click(object sender, System.EventArgs e) {
			animDelay = 100;
			AllRefresh();
		}

		//mnu1000_Click
		private void mnu1000_Click(object sender, System.EventArgs e) {
			animDelay = 1000;
			AllRefresh();
		}

		//mnuAbout_Click
		private void mnuAbout_Click(object sender, System.EventArgs e) {
			FrmAbout frmAbout = new FrmAbout();

			frmAbout.ShowDialog();
		}

		//tb_ButtonClick
		private void tb_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e) {
			// Buttons are matched by reference and forwarded to the menu handlers, so both paths
			// behave the same.
			if (e.Button == tbNew) {
				mnuNew_Click(null, null);
				return;
			}
			if (e.Button == tbOpen) {
				mnuOpen_Click(null, null);
				return;
			}
			if (e.Button == tbSave) {
				mnuSave_Click(null, null);
				return;
			}
			if (e.Button == tbAdd) {
				mnuAdd_Click(null, null);
				return;
			}
			if (e.Button == tbRemove) {
				mnuRemove_Click(null, null);
				return;
			}
			if (e.Button == tbWeights) {
				mnuWeights_Click(null, null);
				return;
			}
			if (e.Button == tbLearn) {
				mnuLearn_Click(null, null);
				return;
			}
			if (e.Button == tbSimulate) {
				mnuSimulate_Click(null, null);
				return;
			}
			if (e.Button == tbAbout) {
				mnuAbout_Click(null, null);
				return;
			}
			if (e.Button == tbQuit) {
				mnuQuit_Click(null, null);
				return;
			}
			if (e.Button == tbStop) {
				mnuStop_Click(null, null);
				return;
			}
			if (e.Button == tbStates) {
				if (hnet == null) {
					return;
				}
				// Toggles only between 2 and 3 states, so any state count other than 2 becomes 2.
				hnet.SetStates(hnet.States == 2 ? 3 : 2);
				AllRefresh();
			}
		}

		//mnuStop_Click
		private void mnuStop_Click(object sender, System.EventArgs e) {
			// Only clears the flag; the running loop finishes its current step and exits at its
			// next check.
			action = false;
		}

		//tc_SizeChanged
		private void tc_SizeChanged(object sender, System.EventArgs e) {
			// Read new graphics objects
			if (gNet != null) {
				// Both objects are created together, so a non-null `gNet` means `gSet` exists too.
				gNet.Dispose();
				gSet.Dispose();
			}
			gNet = tpNet.CreateGraphics();
			// Graphics from CreateGraphics matches the page size at creation time, so both objects
			// are disposed and recreated on every resize.
			gSet = tpSet.CreateGraphics();
		}

		//tc_Click
		private void tc_Click(object sender, System.EventArgs e) {
			// Also runs from the form's Load event, so the graphics objects exist before any click
			// or animation draws through them.
			tc_SizeChanged(null, null);				// If there's no resizing...
			AllRefresh();
		}

		//mnuRandom_Click
		private void mnuRandom_Click(object sender, System.EventArgs e) {
			// Backup status
			string status = hnet.NeuronsToString();

			// Test!
			FrmTest frmTest = new FrmTest(true, hnet);
			// `hnet` is not checked here; this relies on the Test menu being disabled while there
			// is no network.
			frmTest.ShowDialog();

			// Restore...
			hnet.StringToNeurons(status);
			// Neuron states saved before the test are put back, then recognition is rerun to match
			// them.
			hnet.RecognizePattern();
			AllRefresh();
		}

		//mnuAll_Click
		private void mnuAll_Click(object sender, System.EventArgs e) {
			// Backup status
			string status = hnet.NeuronsToString();

			// Test!
			FrmTest frmTest = new FrmTest(false, hnet);
			// Same as the random test, but the test form gets `false` as its first argument.
			frmTest.ShowDialog();

			// Restore...
			hnet.StringToNeurons(status);
			hnet.RecognizePattern();
			AllRefresh();
		}

		//tpNet_MouseUp
		private void tpNet_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			// Both tab pages route `MouseUp` here, which ends drag painting on either page.
			mouse = false;
		}
		#endregion
	}
}
