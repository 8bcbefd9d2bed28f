using System;

namespace GarsaVik
{
    /// <summary>
    /// Frame checksum and weight conversion shared by the converters.
    /// </summary>
    internal static class Utility
    {
        /// <summary>
        /// CRC-16 (polynomial 0x1021, initial value 0) of buf[start] up to, not including,
        /// buf[end]. Frames carry it high byte first after the payload.
        /// </summary>
        public static ushort CalcCRC16(byte[] buf, int start, int end)
        {
            ushort crc = 0;
            for (int i = start; i < end; i++)
            {
                crc ^= (ushort)(buf[i] << 8);
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
                }
            }
            return crc;
        }

        /// <summary>
        /// A weight as the scale stores it: weight × factor, rounded.
        /// </summary>
        public static long TransWeight(double weight, double factor)
        {
            return (long)Math.Round(weight * factor, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// A weight as the scale sends it back: raw / factor.
        /// </summary>
        public static double TransWeight(long raw, double factor)
        {
            return raw / factor;
        }
    }
}
