namespace SolveRel.Communications.RALBERENModem
{
    /// <summary>
    /// The CRC-16 that ZModem headers and data subpackets carry (polynomial 0x1021, start value 0).
    /// </summary>
    public static class CRC
    {
        /// <summary>
        /// Shifts one byte into the CRC register, high bit first. Callers feed two zero bytes after
        /// the message, which leaves the CRC of the message in the register.
        /// </summary>
        public static ushort CalcCRC(byte b, ushort crc)
        {
            for (int bit = 7; bit >= 0; bit--)
            {
                bool carry = (crc & 0x8000) != 0;
                crc = (ushort)((crc << 1) | ((b >> bit) & 1));
                if (carry)
                    crc ^= 0x1021;
            }
            return crc;
        }
    }
}
