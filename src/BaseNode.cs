namespace entity
{
    /// <summary>
    /// One field of a tag, laid out by a plugin. Each kind of node overrides what it can do; the rest
    /// does nothing.
    /// </summary>
    public class BaseNode
    {
        protected int _uniqueID;

        public entity.PreyPluginManager Manager { get; set; }
        public entity.StructNode Parent { get; set; }
        public entity.NodeType NodeType { get; set; }
        public string Name { get; set; }
        public int Offset { get; set; }
        public int Size { get; set; }
        public bool Visible { get; set; }

        public virtual void Read(System.Extended.BitReader br, int baseOffset)
        {
        }

        public virtual void Write(System.Extended.BitWriter bw, int baseOffset)
        {
        }

        public virtual void Poke(int baseOffset)
        {
        }

        public virtual void ParseForViewing(System.Text.StringBuilder sb, int uniqueID)
        {
        }

        public virtual void RefreshDisplayedValue(System.Windows.Forms.WebBrowser browser)
        {
        }
    }
}
