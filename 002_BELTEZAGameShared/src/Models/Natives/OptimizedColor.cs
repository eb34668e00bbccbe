/*
 * Packs the RGBA bytes into one uint: R in bits 0–7, G in 8–15, B in 16–23 and A in 24–31. Each
 * setter clears its own byte with a mask and ORs the new value in, leaving the other three bytes
 * unchanged.
 */
namespace BELTEZA.Game.Shared.Models.Natives
{
    public struct OptimizedColor
    {
        private uint packedValue;

        public byte B
        {
            readonly get
            {
                return (byte)((packedValue >> 16) & 0xFF);
            }
            // For example, a packedValue of 0x11223344 with B set to 0xAA becomes 0x11AA3344.
            set => packedValue = (packedValue & 0xFF00FFFF) | ((uint)value << 16);
        }

        public byte G
        {
            readonly get
            {
                return (byte)((packedValue >> 8) & 0xFF);
            }
            set => packedValue = (packedValue & 0xFFFF00FF) | ((uint)value << 8);
        }

        public byte R
        {
            readonly get
            {
                return (byte)(packedValue & 0xFF);
            }

            set
            {
                packedValue = (packedValue & 0xFFFFFF00) | value;
            }
        }

        public byte A
        {
            readonly get
            {
                // Shifting right by 24 leaves only the top byte, so no mask is needed here.
                return (byte)(packedValue >> 24);
            }

            set
            {
                packedValue = (packedValue & 0x00FFFFFF) | ((uint)value << 24);
            }
        }

        public uint PackedValue
        {
            readonly get
            {
                return packedValue;
            }

            set
            {
                packedValue = value;
            }
        }
    }
}
