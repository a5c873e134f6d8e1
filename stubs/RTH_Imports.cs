// Stand-in for the debug console link that writes into the memory of the running game (a device):
// each poke is printed on standard output instead of being sent.
namespace Garvelia
{
    public static class RTH_Imports
    {
        public static void Poke(uint address, uint value, int bits)
        {
            System.Console.WriteLine("Poke 0x{0:X8} = 0x{1:X8} ({2} bits)", address, value, bits);
        }

        /// <summary>
        /// The float's 32 bits as they stand in memory.
        /// </summary>
        public static uint ConvertFloat(float value)
        {
            return System.BitConverter.ToUInt32(System.BitConverter.GetBytes(value), 0);
        }
    }
}
