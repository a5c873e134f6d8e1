// Stand-in for the maker's System.Extended library, which no registry serves: a small writer over
// BinaryWriter with only the members the nodes call.
namespace System.Extended
{
    public class BitWriter : System.IO.BinaryWriter
    {
        public BitWriter(System.IO.Stream output) : base(output)
        {
        }

        /// <summary>
        /// Writes exactly size bytes: data cut to size, or followed by zeros.
        /// </summary>
        public void Write(byte[] data, int size)
        {
            byte[] buffer = new byte[size];
            Array.Copy(data, buffer, Math.Min(data.Length, size));
            Write(buffer);
        }
    }
}
