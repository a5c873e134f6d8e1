namespace entity
{
    /// <summary>
    /// A tag's meta: offset is where it starts in the map file, and magic turns a map offset into
    /// the game's memory address.
    /// </summary>
    public class Meta
    {
        public int offset;
        public int magic;
    }
}
