/*
 * Plain data holders for a framed transfer: a header with a flavor, a type, four position bytes
 * and four check bytes, and a data block with a type, a payload array and four check bytes.
 */
using System;

namespace SolveRel.Communications.RALBERENModem
{
    public class FrameHeader
    {
        public byte Flavor;
        public byte Type;
        public byte P0;
        public byte P1;
        public byte P2;
        public byte P3;
        public byte CRC1;
        public byte CRC2;
        public byte CRC3;
        public byte CRC4;
        public FrameHeader()
        {
            this.Flavor = 0x00;
            this.Type = 0xff;
            this.P0 = 0x00;
            this.P1 = 0x00;
            this.P2 = 0x00;
            this.P3 = 0x00;
            this.CRC1 = 0x00;
            this.CRC2 = 0x00;
            this.CRC3 = 0x00;
            this.CRC4 = 0x00;
        }

        public uint FilePointer
        {
            get
            {
                // P0 is the lowest byte, so P0=0x10, P1=0x02 and P2=P3=0 gives 0x0210, which is
                // 528.
                uint retVal = (uint)(((int)P3 << 24) + ((int)P2 << 16) + ((int)P1 << 8) + ((int)P0));
                return retVal;
            }
            set
            {
                // This is the inverse of the getter: 0x01020304 sets P3=1, P2=2, P1=3 and P0=4.
                P3 = (byte)((value & 0xFF000000) >> 24);
                P2 = (byte)((value & 0x00FF0000) >> 16);
                P1 = (byte)((value & 0x0000FF00) >> 8);
                P0 = (byte)((value & 0x000000FF));
            }

        }       
    }

    public class DataBlock
    {
        public byte Type;
        /// <summary>
        /// The constructor leaves Data null, so it must be assigned before it is read.
        /// </summary>
        public byte[] Data;
        public byte CRC1;
        public byte CRC2;
        public byte CRC3;
        public byte CRC4;
        public DataBlock()
        {
            
        }
    }
}
