/*
 * xUnit tests that drive FrmMain, FrmNet, FrmTest and FrmAbout as a user would, by calling their
 * private handlers and reading their private fields by reflection. Main-window tests start a shown
 * FrmMain with a fresh network, fake mouse presses at cell centres, and sample cell colours from
 * an offscreen rendering of the net. Dialogs are shown modally and closed from their own Shown
 * event or from a timer, so ShowDialog returns and the result can be checked.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Hopfield3;
using Xunit;

// What the forms do, driven through FrmMain's own handlers; they need a display (xvfb-run).
public class FormTests
{
	static object Call(object o, string method, params object[] args)
	{
		// Looks the method up by name among public and non-public instance methods. An unknown
		// name gives null and Invoke then throws.
		return o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
	}

	static T Get<T>(object o, string field)
	{
		// Same lookup for fields; the cast throws if the stored value is not a T.
		return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
	}

	static T Find<T>(Control parent) where T : Control
	{
		// Searches direct children only; First throws when there is no control of that type.
		return parent.Controls.OfType<T>().First();
	}

	static FrmMain Started(int x, int y, int states)
	{
		FrmMain frm = new FrmMain();
		frm.Show();
		frm.NetworkNew(x, y, states);
		return frm;
	}

	static void Click(FrmMain frm, string handler, int cellX, int cellY)
	{
		int size = Get<int>(frm, "gridSize");
		// The pixel is the cell's centre, 8 + gridSize * cell + gridSize / 2; for a gridSize of
		// 20, cell 1 gives 8 + 20 + 10 = 38.
		Call(frm, handler, null, new MouseEventArgs(MouseButtons.Left, 1, 8 + size * cellX + size / 2, 8 + size * cellY + size / 2, 0));
		// Each press is followed by its MouseUp, as a real click would be.
		Call(frm, "tpNet_MouseUp", null, null);
	}

	// Colour that DrawNet paints the cell x, y
	static Color Painted(FrmMain frm, int x, int y)
	{
		// Renders into an 800x600 bitmap rather than onto the form, so the sample does not depend
		// on the window; a cell beyond that area would make GetPixel throw.
		using (Bitmap bmp = new Bitmap(800, 600)) {
			using (Graphics g = Graphics.FromImage(bmp))
				Call(frm, "DrawNet", g);
			int size = Get<int>(frm, "gridSize");
			return bmp.GetPixel(8 + size * x + size / 2, 8 + size * y + size / 2);
		}
	}

	[Fact]
	public void StartShowsNoNetworkAndNewShowsItsStatus()
	{
		FrmMain frm = new FrmMain();
		frm.Show();
		Assert.Equal("[No network loaded]", Find<StatusBar>(frm).Text);
		frm.NetworkNew(5, 4, 2);
		Assert.Equal("[net1] bi-polar network 5x4 neurons, 0 patterns ", Find<StatusBar>(frm).Text);
		frm.Close();
	}

	[Fact]
	public void NewNetworkDialogGivesItsValuesOnOkOnly()
	{
		FrmNet ok = new FrmNet();
		ok.Shown += (s, e) => ((Button)ok.AcceptButton).PerformClick();
		Assert.Equal(DialogResult.OK, ok.ShowDialog());
		// These are the spinners' default values.
		Assert.Equal(new[] { 5, 4, 2 }, new[] { ok.x, ok.y, ok.states });

		FrmNet cancel = new FrmNet();
		cancel.Shown += (s, e) => ((Button)cancel.CancelButton).PerformClick();
		Assert.Equal(DialogResult.Cancel, cancel.ShowDialog());
		// Still 0, because only btnOk_Click copies the spinner values.
		Assert.Equal(0, cancel.x);
	}

	[Fact]
	public void ClickingACellStepsItAndTheStatusNamesTheMatchingPattern()
	{
		FrmMain frm = Started(3, 3, 2);
		HNet hnet = Get<HNet>(frm, "hnet");
		Call(frm, "mnuAdd_Click", null, null);
		Call(frm, "tc_Click", null, null);
		Click(frm, "tpSet_MouseDown", 1, 1);
		// After one pattern is added, the centre cell on the pattern grid is set to 1.
		Assert.Equal(1, hnet.Pattern(1, 1, 0));

		// Clicking the same cell on the network grid steps the neuron from 0 to 1, so the net now
		// matches pattern 0.
		Click(frm, "tpNet_MouseDown", 1, 1);
		Assert.Equal(1, hnet.Neuron(1, 1));
		Assert.EndsWith("(recognized pattern #0)", Find<StatusBar>(frm).Text);

		// With 2 states a second click wraps the neuron back to 0, and the status drops the
		// recognized note.
		Click(frm, "tpNet_MouseDown", 1, 1);
		Assert.Equal(0, hnet.Neuron(1, 1));
		Assert.EndsWith("1 patterns ", Find<StatusBar>(frm).Text);
		frm.Close();
	}

	[Fact]
	public void PatternsAreAddedRemovedAndTheRecognizedOneIsMarked()
	{
		FrmMain frm = Started(2, 2, 2);
		HNet hnet = Get<HNet>(frm, "hnet");
		ListBox lb = Get<ListBox>(frm, "lb");
		Call(frm, "mnuAdd_Click", null, null);
		Call(frm, "mnuAdd_Click", null, null);
		Assert.Equal(2, hnet.Patterns);
		// After two additions, the second pattern is the one marked recognized.
		Assert.Equal("[ Pattern #1 ] (recognized)", lb.Items[1]);

		lb.SelectedIndex = 0;
		Call(frm, "mnuRemove_Click", null, null);
		Assert.Equal(1, hnet.Patterns);
		frm.Close();
	}

	[Fact]
	public void LearnThenSimulateRecallsThePatternAndRestoresTheNeurons()
	{
		FrmMain frm = Started(3, 3, 2);
		HNet hnet = Get<HNet>(frm, "hnet");
		Call(frm, "mnu10_Click", null, null);
		Call(frm, "mnuAdd_Click", null, null);
		for (int i = 0; i < 3; i++)
			hnet.Pattern(i, i, 0, 1);
		// Only the top-left neuron is on at the start.
		hnet.StringToNeurons("100000000");

		Call(frm, "mnuLearn_Click", null, null);
		// Learning leaves the neurons as they were, and gives weight 1 between two on-cells of the
		// diagonal.
		Assert.Equal("100000000", hnet.NeuronsToString());
		Assert.Equal(1.0, hnet.Weight(0, 8));

		Call(frm, "mnuSimulate_Click", null, null);
		// Simulation completes the whole diagonal from its single on-neuron.
		Assert.Equal("100010001", hnet.NeuronsToString());
		Assert.EndsWith("(recognized pattern #0)", Find<StatusBar>(frm).Text);
		frm.Close();
	}

	[Fact]
	public void StopEndsARunningLearn()
	{
		FrmMain frm = Started(2, 2, 2);
		Call(frm, "mnu100_Click", null, null);
		for (int p = 0; p < 10; p++)
			Call(frm, "mnuAdd_Click", null, null);
		Timer stop = new Timer();
		stop.Interval = 100;
		bool simulateEnabled = true;
		// The tick fires while the learn is running, so it records whether Simulate is disabled
		// during learning before it stops the learn.
		stop.Tick += (s, e) => { stop.Stop(); simulateEnabled = Get<MenuItem>(frm, "mnuSimulate").Enabled; Call(frm, "mnuStop_Click", null, null); };
		stop.Start();

		DateTime start = DateTime.Now;
		Call(frm, "mnuLearn_Click", null, null);
		// With ten patterns the learn would run longer; returning within 2 seconds shows that Stop
		// ended it.
		Assert.InRange((DateTime.Now - start).TotalSeconds, 0, 2);
		Assert.False(Get<bool>(frm, "action"));
		Assert.False(simulateEnabled);
		frm.Close();
	}

	[Fact]
	public void StatesSwitchRepaintsCellsFromBlackToWhite()
	{
		FrmMain frm = Started(2, 2, 2);
		HNet hnet = Get<HNet>(frm, "hnet");
		Call(frm, "mnuTri_Click", null, null);
		hnet.Neuron(0, 0, 2);
		hnet.Neuron(1, 0, 1);
		Assert.Equal(Color.FromArgb(254, 254, 254).ToArgb(), Painted(frm, 0, 0).ToArgb());
		// With three states, state 2 is painted grey 254 and state 1 grey 127.
		Assert.Equal(Color.FromArgb(127, 127, 127).ToArgb(), Painted(frm, 1, 0).ToArgb());

		// The States button goes back to two states; neuron (1,0) keeps value 1, which is now the
		// top state, so it turns white.
		Call(frm, "tb_ButtonClick", null, new ToolBarButtonClickEventArgs(Get<ToolBarButton>(frm, "tbStates")));
		Assert.Equal(2, hnet.States);
		Assert.Equal(Color.FromArgb(255, 255, 255).ToArgb(), Painted(frm, 1, 0).ToArgb());
		frm.Close();
	}

	[Fact]
	public void TheStatusNamesAFileWithoutItsFolderAndExtension()
	{
		FrmMain frm = new FrmMain();
		// Both '/' and '\' separators are handled, and only the last extension is dropped, so
		// 'a.b.hopfield' gives 'a.b'.
		Assert.Equal("a.b", Call(frm, "GetFilenameFromPath", "/nets/a.b.hopfield"));
		Assert.Equal("a.b", Call(frm, "GetFilenameFromPath", "C:\\nets\\a.b.hopfield"));
		frm.Dispose();
	}

	[Fact]
	public void WeightsToggle()
	{
		FrmMain frm = Started(2, 2, 2);
		// One toggle clears both the flag and the toolbar button, so weights start out shown.
		Call(frm, "mnuWeights_Click", null, null);
		Assert.False(frm.showWeights);
		Assert.False(Get<ToolBarButton>(frm, "tbWeights").Pushed);
		frm.Close();
	}

	[Fact]
	public void TestAllCountsEveryStartingStateOnce()
	{
		HNet hnet = new HNet(2, 2, 3);
		hnet.AddPattern();
		hnet.LearnReset();
		hnet.Learn(0);
		FrmTest frm = new FrmTest(false, hnet);
		// FrmTest's own Shown handler was registered first, so it runs all tests before this
		// Close.
		frm.Shown += (s, e) => frm.Close();
		frm.ShowDialog();

		int[] counts = Find<ListBox>(frm).Items.Cast<string>().Select(item => int.Parse(item.Split(':')[1])).ToArray();
		Assert.Equal(2, counts.Length);
		// 4 neurons with 3 states give 3^4 = 81 starting states, each run once; the two lines are
		// the no-pattern count and pattern #0.
		Assert.Equal(81, counts.Sum());
		Assert.Equal("Tests done: 81", Find<Label>(frm).Text);
	}

	[Fact]
	public void TestRandomRunsUntilClosed()
	{
		HNet hnet = new HNet(3, 3, 2);
		hnet.AddPattern();
		FrmTest frm = new FrmTest(true, hnet);
		Timer close = new Timer();
		close.Interval = 500;
		// Random mode ends only when DialogResult is set; the loop sees it during its DoEvents
		// calls.
		close.Tick += (s, e) => { close.Stop(); frm.DialogResult = DialogResult.OK; };
		close.Start();
		frm.ShowDialog();

		// The label reads "Tests done: N".
		int tests = int.Parse(Find<Label>(frm).Text.Split(':')[1]);
		Assert.True(tests > 9);
	}

	[Fact]
	public void AboutShowsTheNameAndClosesWithOk()
	{
		FrmAbout frm = new FrmAbout();
		frm.Shown += (s, e) => ((Button)frm.AcceptButton).PerformClick();
		Assert.Equal(DialogResult.OK, frm.ShowDialog());
		Assert.Contains(frm.Controls.OfType<Label>(), label => label.Text == "Hopfield network simulator");
	}

	[Fact]
	public void QuitClosesTheMainWindow()
	{
		FrmMain frm = new FrmMain();
		frm.Show();
		Call(frm, "mnuQuit_Click", null, null);
		// Lets pending window messages run before Visible is checked.
		Application.DoEvents();
		Assert.False(frm.Visible);
	}
}
