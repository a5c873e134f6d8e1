/*
 * Kinds of plugin field: string, unknown and void.
 */
namespace entity
{
    public enum NodeType
    {
        String,
        Unknown,
        Void
    }
}
