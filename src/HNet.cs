/*
 * Simulates a multi-state associative network on a dimensionX by dimensionY grid, stored row by
 * row in one flat neuron array. Learning counts, for every neuron pair, how often each pair of
 * states occurred together, and derives the weights from those counts. Simulate updates one neuron
 * at a time from the counts and tracks how many updates in a row changed nothing. RecognizePattern
 * compares the neurons with the stored patterns. InitNetwork allocates the arrays that every other
 * method indexes, and Save and Load carry the setup, neurons and patterns through XML.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Xml;

namespace Hopfield3
{
	public partial class HNet : System.ComponentModel.Component
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Sizes the last two dimensions of ratios, so neuron and pattern values must stay below
		/// this for Learn to index them.
		/// </summary>
		public const int max_states = 8;

		public const int invalidValue = 0;

		/// <summary>
		/// Conneciton strenghts of the neurons
		/// You can imagine it as synapses between neurons 
		/// </summary>
		private double[,] weights;

		/// <summary>
		/// Values of neurons in well know 2-dimensional network structure
		/// And state values DimentionX*DimentionY, i,e. 1-dimensional array
		/// </summary>
		private int[] neurons;

		/// <summary>
		/// stored memory patterns.
		/// </summary>
		private ArrayList patterns;

		/// <summary>
		/// ratios[i,j,a,b] counts the learned patterns in which neuron i held state a while neuron
		/// j held state b; Learn adds to it and Simulate reads it.
		/// </summary>
		private int[,,,] ratios; 

		/// <summary>
		/// index of the pattern recognized by the network, -1 if none
		/// </summary>
		private int recognized = -1;

		private int dimensionX;

		private int dimensionY;

		private int states;

		/// <summary>
		/// Consecutive Simulate calls that left their neuron unchanged; any change resets it to
		/// zero.
		/// </summary>
		private int stable;

		public int DimensionX
		{
			get{ return dimensionX; }
		}
		public int DimensionY
		{
			get{ return dimensionY; }
		}

		public int States
		{
			get{return states; }
		}

		public bool Stable
		{
			// True once there have been as many unchanged updates in a row as there are neurons,
			// e.g. four on a 2 by 2 grid.
			get{return stable >= dimensionX*dimensionY; }
		}

		public void SetStates(int states)
		{
			// The same number
			if(this.states == states)
				return;
			// Bigger number - no actions
			if(this.states < states)
			{
				// A larger count needs no wrapping, since every existing value is already below
				// the old count.
				this.states = states;
				return;
			}
			// Smaller 
			this.states = states;
			// A smaller count wraps each neuron and pattern value into range, e.g. value 5 with 3
			// states becomes 2.
			for(int n = 0;n < dimensionX*dimensionY; n++)
				neurons[n] = neurons[n] % states;
			for(int r = 0;r < patterns.Count; r ++)
				for(int n = 0;n < dimensionX*dimensionY; n++)
					((int[])patterns[r])[n] = ((int[])patterns[r])[n] % states;
		}

		public int Patterns
		{
			get{return patterns.Count; }
		}

		public int Recognized
		{
			get{return recognized; }
		}

		public void LearnReset()
		{
			// Clears the weights and every pair count so learning starts over; neurons and
			// patterns are kept.
			for(int i = 0;i < dimensionX*dimensionY;i ++)
				for(int j = 0;j < dimensionX*dimensionY;j ++)
				{
					weights[i,j] = 0;
					for(int s1 = 0;s1 < max_states;s1 ++)
						for(int s2 = 0;s2 < max_states;s2 ++)
							ratios[i,j,s1,s2] = 0;
				}
		}

		public void SimulateReset()
		{
			stable = 0;
		}

		/// <summary>
		/// Puts pattern p into the neurons and adds its state pairs to the ratios;
		/// weight of i, j is the share of learned patterns in which i and j hold the same state
		/// </summary>
		public void Learn(int p)
		{
			if(p < 0 || p >= patterns.Count)
				return;
			int[] pattern = (int[])patterns[p];
			for(int i = 0;i < dimensionX*dimensionY;i ++)
				neurons[i] = pattern[i];
			for(int i = 0;i < dimensionX*dimensionY;i ++)
				for(int j = 0;j < dimensionX*dimensionY;j ++)
				{
					// Pairs with i equal to j are counted too; their states always match, so a
					// neuron's weight with itself is 1.
					ratios[i,j,pattern[i],pattern[j]] ++;
					int same = 0;
					int all = 0;
					for(int s1 = 0;s1 < max_states;s1 ++)
						for(int s2 = 0;s2 < max_states;s2 ++)
						{
							all += ratios[i,j,s1,s2];
							if(s1 == s2)
								same += ratios[i,j,s1,s2];
						}
					// all is at least 1 after the increment, so this cannot divide by zero; e.g.
					// three learned patterns, two giving i and j the same state, yield 2/3.
					// Learning the same pattern twice counts it twice.
					weights[i,j] = (double)same / all;
				}
		}

		/// <summary>
		/// Neuron n takes the state that the learned pairs with the other neurons count most;
		/// it keeps its own state unless another counts strictly more
		/// </summary>
		public void Simulate(int n)
		{
			int best = neurons[n];
			// Starting below any possible count makes the first state win the first comparison.
			int bestCount = -1;
			for(int s = 0;s < states;s ++)
			{
				int count = 0;
				for(int j = 0;j < dimensionX*dimensionY;j ++)
					if(j != n)
						count += ratios[n,j,s,neurons[j]];
				// Ties go to the current state, otherwise to the lowest tied state. Example:
				// counts 3, 5, 5 for states 0, 1, 2 with current state 2 pick state 1, then state
				// 2 on the tie, so stable grows.
				if(count > bestCount || (count == bestCount && s == neurons[n]))
				{
					best = s;
					bestCount = count;
				}
			}
			if(best == neurons[n])
				stable ++;
			else
			{
				neurons[n] = best;
				stable = 0;
			}
		}

		public HNet(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			InitializeComponent();
			// Instances made through a container start as a 2 by 2 grid with two states.
			InitNetwork(2,2,2);
		}

		public HNet()
		{
			InitializeComponent();
			InitNetwork(2,2,2);
		}

		public HNet(int dimensionX,int dimensionY,int states)
		{
			InitializeComponent();
			InitNetwork(dimensionX,dimensionY,states);
		}

		public void InitNetwork(int dimensionX, int dimensionY, int states)
		{
			this.dimensionX = dimensionX;
			this.dimensionY = dimensionY;
			this.states = states;
			// New arrays are zero-filled, so a fresh network has every neuron in state 0, no
			// patterns and no learned counts.
			neurons = new int[dimensionX*dimensionY];
			patterns = new ArrayList();			
			weights = new double[dimensionX*dimensionY,dimensionX*dimensionY];
			// Holds N*N*8*8 ints, e.g. 64 neurons give 262,144 entries.
			ratios = new int[dimensionX*dimensionY,dimensionX*dimensionY,max_states,max_states];			
		}

		public void AddPattern()
		{
			// The new pattern is all zeros; recognition reruns because the current neurons may now
			// equal it.
			int[] pattern = new int[dimensionX*dimensionY];
			patterns.Add(pattern);
			RecognizePattern();
		}

		public void RemovePattern(int p)
		{
			if(p < 0 || p >= patterns.Count)
				return;
			// Later patterns shift down one index; ratios and weights are not touched here.
			patterns.RemoveAt(p);
			RecognizePattern();
		}

		public void RandomizeNetwork()
		{
			Random rnd = new Random();
			// Only neurons and weights change; ratios keep their counts, so Simulate is unaffected
			// by the random weights.
			for(int n = 0;n < dimensionX*dimensionY;n ++)
				neurons[n] = rnd.Next(states);
			for(int i = 0;i < dimensionX*dimensionY;i ++)
				for(int j = 0;j < dimensionX*dimensionY;j ++)
					weights[i,j] = rnd.NextDouble();
		}

		public void ResetState()
		{
			for(int i = 0;i < dimensionX*dimensionY;i ++)
				neurons[i] = 0;
		}

		public void RandomState(Random rnd)
		{
			for(int n = 0;n < dimensionX*dimensionY;n ++)
				neurons[n] = rnd.Next(states);
		}

		string PatternToString(int p)
		{
			string s = "";
			// Writes one character per value, e.g. "0121" for a 2 by 2 pattern; StringToPattern
			// reads this format back.
			for(int i = 0;i < dimensionX*dimensionY;i ++)
				s = s + ((int[])patterns[p])[i].ToString();
			return s;
		}

		public string NeuronsToString()
		{
			string s = "";
			for(int i = 0;i < dimensionX*dimensionY;i ++)
				s = s + neurons[i].ToString();
			return s;
		}

		void StringToPattern(string s)
		{
			// A string shorter than the grid is ignored entirely; characters beyond the grid are
			// ignored.
			if(s.Length < dimensionX*dimensionY)
				return;
			int[] pattern = new int[dimensionX*dimensionY];
			for(int i = 0;i < dimensionX*dimensionY;i ++)
				try{
					// A character that is not a digit makes the conversion throw, which is caught
					// and leaves that value at 0.
					pattern[i] = Convert.ToInt32(s[i].ToString()) % states;
				}catch{}
			patterns.Add(pattern);
		}

		public void StringToNeurons(string s)
		{
			if(s.Length < dimensionX*dimensionY)
				return;
			for(int i = 0;i < dimensionX*dimensionY;i ++)
				try{
					neurons[i] = Convert.ToInt32(s[i].ToString()) % states;
				}catch{}
		}

		public void Save(string filename)
		{
			XmlTextWriter writer = new XmlTextWriter(filename,System.Text.Encoding.ASCII);
			writer.WriteStartDocument();
			writer.WriteComment("Hopfield network simulator XML file");
			writer.WriteStartElement("Network");
			writer.WriteStartElement("Setup");
			writer.WriteStartElement("DimensionX");
			writer.WriteString(dimensionX.ToString());
			writer.WriteEndElement();
			writer.WriteStartElement("DimensionY");
			writer.WriteString(dimensionY.ToString());
			writer.WriteEndElement();
			writer.WriteStartElement("States");
			writer.WriteString(states.ToString());
			writer.WriteEndElement();
			writer.WriteStartElement("Neurons");
			writer.WriteString(NeuronsToString());
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.WriteStartElement("Patterns");
			for(int i = 0;i < patterns.Count; i++)
			{
				writer.WriteStartElement("Data");
				writer.WriteString(PatternToString(i));
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.Close();
		}

		public bool Load(string filename)
		{
			XmlTextReader reader = null;
			try {
				reader = new XmlTextReader(filename);
				reader.XmlResolver = null;
				int dimensionX = 0;
				int dimensionY = 0;
				int states = 0;
				string neurons = "";
				ArrayList patters = new ArrayList();
				reader.MoveToContent();
				// Parse the file
				while ( !reader.EOF) 
				{
					string s = reader.ReadString();
					// Values are picked up by element name; other names such as Network or Setup
					// match nothing and are passed over.
					if(reader.Name == "DimensionX")
						dimensionX = Convert.ToInt32(s);
					if(reader.Name == "DimensionY")
						dimensionY = Convert.ToInt32(s);
					if(reader.Name == "States")
						states = Convert.ToInt32(s);
					if(reader.Name == "Neurons")
						neurons = s;
					if(reader.Name == "Data")
						patters.Add(s);
					reader.Read();
				}
				reader.Close();
				// Fill structures
				InitNetwork(dimensionX,dimensionY,states);
				for( int i = 0; i < patters.Count; i++)
					StringToPattern((string)patters[i]);
				LearnReset();
				// Each Learn leaves the neurons holding that pattern, so the saved neurons can
				// only be restored after this loop.
				for( int i = 0; i < patterns.Count; i++)
					Learn(i); 
				StringToNeurons(neurons);
				// Can we can recognice the pattern?
				RecognizePattern();
				return true;
			}
			catch {
				// A file that fails to parse is closed too, so it can be saved over.
				if(reader != null)
					reader.Close();
				return false;
			}
		}

		public void RecognizePattern()
		{
			// When several patterns match, the highest index wins, since each later match
			// overwrites the earlier one.
			recognized = -1;
			bool match;
			
			for(int p = 0;p < patterns.Count;p++)
			{
				match = true;
				for(int i = 0;i < dimensionX*dimensionY;i ++)
				{
					if(neurons[i] != ((int[])patterns[p])[i])
					{
						match = false;
						break;
					}
				}
				if(match)
					recognized = p;
			}
		}

		public int Neuron(int x, int y)
		{
			// Cell (x, y) maps to index y*dimensionX + x, e.g. (1, 1) on a 3-wide grid is index 4.
			if(x >= 0 && x < dimensionX && y >= 0 && y < dimensionY)
				return neurons[y*dimensionX + x];
			else
				return invalidValue;
		}

		public void Neuron(int x, int y, int val)
		{
			// Coordinates outside the grid are ignored; val is wrapped by states, e.g. 7 with 3
			// states stores 1.
			if(x >= 0 && x < dimensionX && y >= 0 && y < dimensionY)
				neurons[y*dimensionX + x] = val % states;
		}

		public int Pattern(int x, int y, int p)
		{
			if(x >= 0 && x < dimensionX && 
				y >= 0 && y < dimensionY &&
				p >= 0 && p < patterns.Count)
				return ((int[])patterns[p])[y*dimensionX + x];
			else
				return invalidValue;
		}

		public void Pattern(int x, int y, int p, int val)
		{
			if(x >= 0 && x < dimensionX && 
				y >= 0 && y < dimensionY &&
				p >= 0 && p < patterns.Count)
				((int[])patterns[p])[y*dimensionX + x] = val % states;
		}

		public double Weight(int n1, int n2)
		{
			// n1 and n2 are flat neuron indexes, not grid coordinates.
			if(n1 >= 0 && n1 < dimensionX*dimensionY && 
				n2 >= 0 && n2 < dimensionX*dimensionY)
				return weights[n1,n2];
			else
				return invalidValue;
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
	}
}
