// Stand-in for the maker's System.Extended library, which no registry serves: a small reader over
// BinaryReader with only the members the nodes call.
namespace System.Extended
{
    public class BitReader : System.IO.BinaryReader
    {
        public BitReader(System.IO.Stream input) : base(input)
        {
        }

        /// <summary>
        /// Reads size bytes and ends the text at the first zero byte.
        /// </summary>
        public string ReadString(int size, System.Text.Encoding encoding)
        {
            byte[] bytes = ReadBytes(size);
            int end = Array.IndexOf(bytes, (byte)0);
            return encoding.GetString(bytes, 0, (end < 0) ? bytes.Length : end);
        }
    }
}
