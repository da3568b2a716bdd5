namespace Common
{
    /// <summary>
    /// MT19937 generator; the same seed always gives the same sequence, and the INI scrambling
    /// depends on that.
    /// </summary>
    class Mersenne
    {
        // Define constants for MT19937 algorithm.
        private const int MERS_N = 624;
        private const int MERS_M = 397;
        private const int MERS_R = 31;
        private const int MERS_U = 11;
        private const int MERS_S = 7;
        private const int MERS_T = 15;
        private const int MERS_L = 18;
        private const uint MERS_A =/* 0x9908B0DF*/ 2567483615u;
        private const uint MERS_B =/* 0x9D2C5680*/ 2636928640u;
        private const uint MERS_C =/* 0xEFC60000*/ 4022730752u;

        private int mti;
        private uint[] mt = new uint[MERS_N];   // the array for the state vector

        // constructor
        public Mersenne(uint Seed = 19650218)
        {
            RandomInit(Seed);
        }

        // Re-seeding function with 32-bit seed
        public void RandomInit(uint Seed)
        {
            // Setup generator
            mt[0]= Seed;
            for(mti = 1; mti < MERS_N; mti++)
            {
                // Standard MT19937 seeding. The uint arithmetic wraps modulo 2^32, and the
                // project's overflow-check setting must leave this unchecked.
                mt[mti] =  (uint)(1812433253u * (mt[mti-1] ^ (mt[mti-1] >> 30)) + mti);
            }
        }

        // Output random bits
        public uint BRandom()
        {
            // Generate N new values in each round
            uint TMP;
            // Regenerates all 624 words at once after every 624 outputs, which also happens on the
            // first call after seeding.
            if(mti >= MERS_N)
            {
                uint LMASK = (uint)((1u << MERS_R) - 1);
                uint UMASK = unchecked((uint)-1) << MERS_R;
                uint[] mag01 = { 0, MERS_A };
                int kk;

                for(kk = 0; kk < MERS_N - MERS_M; kk++)
                {
                    TMP = (mt[kk] & UMASK) | (mt[kk + 1] & LMASK);
                    mt[kk] = mt[kk + MERS_M] ^ (TMP >> 1) ^ mag01[TMP & 1];
                }
                for (; kk < MERS_N - 1; kk++)
                {
                    TMP = (mt[kk] & UMASK) | (mt[kk + 1] & LMASK);
                    mt[kk] = mt[kk + (MERS_M - MERS_N)] ^ (TMP >> 1) ^ mag01[TMP & 1];
                }
                TMP = (mt[MERS_N - 1] & UMASK) | (mt[0] & LMASK);
                mt[MERS_N - 1] = mt[MERS_M - 1] ^ (TMP >> 1) ^ mag01[TMP & 1];
                mti = 0;
            }

            // Tempering
            TMP =  mt[mti++];
            TMP ^= (uint)(TMP >> MERS_U);
            TMP ^=  (uint)((TMP << MERS_S) &  MERS_B);
            TMP ^=  (uint)((TMP << MERS_T) &  MERS_C);
            TMP ^=  (uint)(TMP >> MERS_L);

            return TMP;
        }

        // Output random float
        public double Random()
        {
            // Multiply by 2^(-32)
            int maxval = -1;
            uint r = (uint)maxval;
            // Scales the value by 2^-32 into [0, 1): (uint)-1 + 1 gives 4294967296.
            return BRandom() * (1.0 / (r + 1d));
        }

        // Output random integer
        public uint IRandom(uint min, uint max)
        {
            // Gives a value from min to max inclusive. For example, IRandom(0, 0xff) multiplies by
            // 256 and truncates, which gives 0 to 255.
            return (uint)(((max - min) + 1u) * Random()) + min;
        }
    }
}
