/*
 * Wraps System.Random so a simulation can draw integers from either a time-dependent or a fixed
 * seed, the fixed one giving repeatable sequences.
 */
using System;

namespace SimulationServer.Randomize {
	/// <summary>
	/// Wrapper for the .Net Random class: Making it Seedable.
	/// </summary>
	public sealed class Rand
	{
		private int _seed;

		/// <summary>
		/// Assigning Seed only stores the number and does not reseed the generator; after the
		/// parameterless constructor it reads 0.
		/// </summary>
		public int Seed
		{
			set
			{ _seed = value; }
			get
			{ return _seed; }
		}
	
		private Random _rand;
	
		public Rand()
		{
			_rand = new Random();
		}
	
		public Rand(int seed)
		{
			_seed = seed;
			_rand = new Random(seed);
		}
	
		public Int32 Random()
		{
			return _rand.Next();
		}

		public Int32 RandClamped(Int32 randMin, Int32 randMax)
		{
			Int32 num = _rand.Next(randMin, randMax);
			return num;
		}

		public Int32 RandClamped(Int32 randMax)
		{
			Int32 num = _rand.Next(randMax);
			return num;
		}
	}
}
