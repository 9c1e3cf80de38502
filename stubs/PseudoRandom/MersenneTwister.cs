// Stand-in for the PseudoRandom library's MersenneTwister: the MT19937 generator (32-bit) with the calls src/ makes.
namespace PseudoRandom
{
	public class MersenneTwister
	{
		const int N = 624, M = 397;
		const uint MatrixA = 0x9908b0dfU, Upper = 0x80000000U, Lower = 0x7fffffffU;
		readonly uint[] mt = new uint[N];
		int mti;

		public MersenneTwister() : this(5489UL) { }
		public MersenneTwister(ulong seed) { SetSeed(seed); }

		public void SetSeed(ulong seed)
		{
			mt[0] = (uint)seed;
			for (mti = 1; mti < N; mti++)
				mt[mti] = 1812433253U * (mt[mti - 1] ^ (mt[mti - 1] >> 30)) + (uint)mti;
		}

		public uint GetRand_Int32()
		{
			uint y;
			if (mti >= N)
			{
				int k = 0;
				for (; k < N - M; k++) { y = (mt[k] & Upper) | (mt[k + 1] & Lower); mt[k] = mt[k + M] ^ (y >> 1) ^ ((y & 1) * MatrixA); }
				for (; k < N - 1; k++) { y = (mt[k] & Upper) | (mt[k + 1] & Lower); mt[k] = mt[k + (M - N)] ^ (y >> 1) ^ ((y & 1) * MatrixA); }
				y = (mt[N - 1] & Upper) | (mt[0] & Lower);
				mt[N - 1] = mt[M - 1] ^ (y >> 1) ^ ((y & 1) * MatrixA);
				mti = 0;
			}
			y = mt[mti++];
			y ^= y >> 11;
			y ^= (y << 7) & 0x9d2c5680U;
			y ^= (y << 15) & 0xefc60000U;
			y ^= y >> 18;
			return y;
		}

		/// <summary>[0,1): genrand_real2.</summary>
		public double GetRand_real2() { return GetRand_Int32() * (1.0 / 4294967296.0); }

		/// <summary>0 .. n-1.</summary>
		public int GetRand_N(int n) { return n <= 0 ? 0 : (int)(GetRand_real2() * n); }
	}
}
