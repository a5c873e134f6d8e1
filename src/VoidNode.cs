/*
 * Describes a named gap of Size bytes in a structure, defining no Read or Write of its own. It is
 * only displayed, as a row with the name and byte count, an empty read-only input and the node
 * type.
 */
namespace entity
{
    using System;
    using System.Text;

    public class VoidNode : entity.BaseNode
    {
        public VoidNode(entity.PreyPluginManager Manager, StructNode Parent, string Name, int Offset, int Size, bool Visible)
        {
            this.Manager = Manager;
            this.Parent = Parent;
            this.NodeType = entity.NodeType.Void;
            this.Name = (Name == null) ? string.Empty : Name;
            this.Offset = Offset;
            this.Size = Size;
            this.Visible = Visible;
        }

        public override void ParseForViewing(StringBuilder sb, int uniqueID)
        {
            base._uniqueID = uniqueID;
            // Name and size form one label, e.g. Name pad with Size 8 gives pad(8B).
            sb.Append(string.Format("<td>{0}({1}B)</td>", System.Net.WebUtility.HtmlEncode(this.Name), this.Size));
            sb.Append("<td><input id=\"" + uniqueID + "\" style=\"font-family:'Microsoft Sans Serif';font-size:100%;\" type=\"text\" readonly=\"readonly\" /></td>");
            sb.Append(string.Format("<td>{0}</td>", this.NodeType.ToString()));
        }
    }
}
