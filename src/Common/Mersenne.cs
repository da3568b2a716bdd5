using System;

namespace Common
{
    /// <summary>
    /// MT19937 generator. The same seed always gives the same sequence, which descrambling depends
    /// on.
    /// </summary>
    class Mersenne
    {
        #region Static Readonly param
       const Int32 MERS_N = 624;
       const Int32 MERS_M = 397;
       const Int32 MERS_R = 31;
       const Int32 MERS_U = 11;
       const Int32 MERS_S = 7;
       const Int32 MERS_T = 15;
       const Int32 MERS_L = 18;
       const uint MERS_A = 0x9908B0DF;
       const uint MERS_B= 0x9D2C5680;
       const uint MERS_C = 0xEFC60000;
        #endregion

        private int mti;                                //How many numbers has been read
        private UInt32[] mt = new UInt32[MERS_N];       //The array for the state vector
        

        /// <summary>
        /// A C-program for MT19937: Int32-version (1998/4/6) = Seed
        /// Original Array = Y. 初始化函式, 亦或隨機產生式
        /// </summary>
        /// <param name="Seed"></param>
        public Mersenne(uint Seed = 19650218)           //A C-program for MT19937: Int32-version (1998/4/6) = Seed
        {
            RandomInit(Seed);

            return;
        }


        /// <summary>
        /// Tench a Random density with a uint value
        /// </summary>
        /// <param name="Seed"></param>
        public void RandomInit(uint Seed)               //Using Seed to tench Array
        {
            mt[0] = Seed;
            mti = 1;

            while (mti < MERS_N)
            {
                // Computes mt[i] = 1812433253 * (mt[i-1] ^ (mt[i-1] >> 30)) + i, truncated to 32
                // bits. This leaves mti at 624, so the first BRandom regenerates the state.
                mt[mti] = (UInt32)((UInt64)1812433253 * (mt[mti - 1] ^ mt[mti - 1] >> 30) + (UInt64)mti);
                ++mti;
            }

            return;
        }

        /// <summary>
        /// Mership twister Random
        /// </summary>
        /// <returns></returns>
        public uint BRandom()                          //Mership twister Random
        {
            uint TempValue;
            // The whole 624-word state is regenerated once every 624 outputs.
            if( mti >= MERS_N)
            {
                uint LowerMask = (1u << MERS_R) - 1;
                uint UpperMask = 0xFFFFFFFF - LowerMask;
                UInt32[] mag01 = new UInt32[2] { 0x00000000, MERS_A };

                int k;

                for (k = 0; k < (MERS_N - MERS_M); ++k)
                {
                    TempValue = (mt[k] & UpperMask) | (mt[k + 1] & LowerMask);
                    mt[k] = mt[k + MERS_M] ^ (TempValue >> 1) ^ mag01[TempValue & 0x00000001];
                }

                for (; k < (MERS_N - 1); ++k)
                {
                    TempValue = (mt[k] & UpperMask) | (mt[k + 1] & LowerMask);
                    mt[k] = mt[k + (MERS_M - MERS_N)] ^ (TempValue >> 1) ^ mag01[TempValue & 0x00000001];
                }

                TempValue = (mt[MERS_N - 1] & UpperMask) | (mt[0] & LowerMask);
                mt[MERS_N - 1] = mt[MERS_M - 1] ^ (TempValue >> 1) ^ mag01[TempValue & 0x00000001];

                mti = 0;
            }

            TempValue = mt[mti++];
            // Tempering scrambles the bits of the state word before it is returned.
            TempValue ^= TempValue >> MERS_U;
            TempValue ^= (TempValue << MERS_S) & MERS_B;
            TempValue ^= (TempValue << MERS_T) & MERS_C;
            TempValue ^= TempValue >> MERS_L;

            return TempValue;
        }

        public double Random()                          // random number in [0,1)-real interval
        {
            // Dividing by 2^32 keeps the result in [0, 1).
            return this.BRandom() * (1.0 / (uint.MaxValue + 1.0));
        }


        /// <summary>
        /// Integer random between two values
        /// </summary>
        /// <param name="min"> Random target </param>
        /// <param name="max"> Random ceil </param>
        /// <returns></returns>
        public uint IRandom(uint min, uint max)        // interval in random number integer IRandom(0,15).. 15 is included
        {
            // Both bounds are inclusive. IRandom(0, 255) gives floor(256 * r), which lies in
            // 0..255.
            return ((uint)((max - min + 1) * Random())) + min;
        }
    }
}
