/*
 * xUnit tests of HNet on its own: recall of one learned pattern, simulation with nothing learned,
 * reducing the number of states, and saving and loading. The assembly attribute turns off parallel
 * runs for every test class in the assembly, so these never run at the same time as the form
 * tests.
 */
using System.IO;
using Hopfield3;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HNetTests
{
	// A 3x3 net with one learned diagonal pattern
	static HNet Learned()
	{
		HNet net = new HNet(3, 3, 2);
		net.AddPattern();
		for (int i = 0; i < 3; i++)
			net.Pattern(i, i, 0, 1);
		net.LearnReset();
		net.Learn(0);
		return net;
	}

	static void RunUntilStable(HNet net)
	{
		net.SimulateReset();
		// Visits neurons in turn until Stable; the 9 fits only the 3x3 nets used here.
		for (int i = 0; !net.Stable; i = (i + 1) % 9)
			net.Simulate(i);
	}

	[Fact]
	public void LearnedPatternIsRecalledFromANearbyStart()
	{
		HNet net = Learned();
		for (int i = 0; i < 9; i++)
			for (int j = 0; j < 9; j++)
				Assert.InRange(net.Weight(i, j), 0.0, 1.0);
		// An on-cell of the diagonal is linked to another on-cell by 1 and to an off-cell by 0.
		Assert.Equal(1.0, net.Weight(0, 4));
		Assert.Equal(0.0, net.Weight(0, 1));

		net.ResetState();
		net.Neuron(0, 0, 1);
		// Starting from corners (0,0) and (2,0), the net settles on the diagonal.
		net.Neuron(2, 0, 1);
		RunUntilStable(net);
		net.RecognizePattern();

		Assert.Equal(0, net.Recognized);
		Assert.Equal("100010001", net.NeuronsToString());
	}

	[Fact]
	public void WithNothingLearnedSimulateChangesNothingAndEndsAfterOneSweep()
	{
		HNet net = new HNet(3, 3, 2);
		net.StringToNeurons("101010101");
		net.SimulateReset();
		int steps = 0;
		for (int i = 0; !net.Stable; i = (i + 1) % 9, steps++)
			net.Simulate(i);
		// Without weights no neuron changes, so Stable comes after one sweep of 9 steps.
		Assert.Equal(9, steps);
		Assert.Equal("101010101", net.NeuronsToString());
	}

	[Fact]
	public void FewerStatesFoldValuesIntoRange()
	{
		HNet net = new HNet(3, 1, 3);
		net.AddPattern();
		net.StringToNeurons("012");
		net.Pattern(2, 0, 0, 2);
		net.SetStates(2);
		// The value 2 in the neurons and in the pattern becomes 0 when states drop to 2; values 0
		// and 1 stay.
		Assert.Equal("010", net.NeuronsToString());
		Assert.Equal(0, net.Pattern(2, 0, 0));
	}

	[Fact]
	public void SaveThenLoadGivesTheNetworkBackAndABrokenFileFails()
	{
		HNet net = Learned();
		net.StringToNeurons("110000001");
		string file = Path.GetTempFileName();
		net.Save(file);

		HNet loaded = new HNet();
		Assert.True(loaded.Load(file));
		Assert.Equal(3, loaded.DimensionX);
		Assert.Equal(3, loaded.DimensionY);
		Assert.Equal(2, loaded.States);
		Assert.Equal(1, loaded.Patterns);
		Assert.Equal("110000001", loaded.NeuronsToString());
		Assert.Equal(1, loaded.Pattern(2, 2, 0));
		Assert.Equal(net.Weight(0, 4), loaded.Weight(0, 4));

		File.WriteAllText(file, "<Network><Setup><DimensionX>3");
		// A truncated XML file makes Load return false instead of throwing.
		Assert.False(new HNet().Load(file));
		// The broken file is closed again, so it can be saved over
		net.Save(file);
		File.Delete(file);
	}
}
