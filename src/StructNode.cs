namespace entity
{
    /// <summary>
    /// A struct of the tag that owns nodes. Its nodes show empty, disabled boxes while it is not
    /// enabled.
    /// </summary>
    public class StructNode
    {
        public bool Enabled { get; set; } = true;
    }
}
