/*
 * Holds an untyped byte range of a structure: Read copies Size bytes from the node's offset into
 * Value, and Write puts them back. In the HTML view a 4-byte range is shown as an editable float
 * and any other size as a read-only hex string. Poke sends the 4-byte case to a live address
 * through Garvelia.RTH_Imports. RefreshDisplayedValue repeats the same size rule on the element
 * created by ParseForViewing.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace entity
{
	public class UnknownNode : BaseNode
	{
		private byte[] _value;

		public byte[] Value
		{
			get { return _value; }
			set { _value = value; }
		}

		public UnknownNode(entity.PreyPluginManager Manager, StructNode Parent, int Offset, int Size, bool Visible)
		{
			this.Manager = Manager;
			this.Parent = Parent;
			this.NodeType = entity.NodeType.Unknown;
			this.Offset = Offset;
			this.Size = Size;
			this.Visible = Visible;
		}

		public override void Read(System.Extended.BitReader br, int baseOffset)
		{
			br.BaseStream.Position = baseOffset + this.Offset;
			this.Value = br.ReadBytes(this.Size);
		}

		public override void Write(System.Extended.BitWriter bw, int baseOffset)
		{
			// Unlike StringNode, Write checks no change flag and always writes Value back.
			bw.BaseStream.Position = baseOffset + this.Offset;
			bw.Write(this.Value, this.Size);
		}

        public override void Poke(int baseOffset)
        {
            // The target address adds the selected meta's magic to the structure-relative
            // position, then casts the sum to uint.
            uint address = (uint)(baseOffset + this.Offset + Manager.Map.SelectedMeta.magic);
            // Only Size 4 is poked: the first four bytes of Value are read as a float, converted
            // with ConvertFloat and passed with 32; every other size does nothing.
            switch (Size)
            {
                case 4:
                    Garvelia.RTH_Imports.Poke(address, Garvelia.RTH_Imports.ConvertFloat(BitConverter.ToSingle(Value, 0)), 32);
                    break;
            }
        }

        public override void ParseForViewing(StringBuilder sb, int uniqueID)
        {
            _uniqueID = uniqueID;
            // The first column shows the node type, since this constructor sets no Name.
            sb.Append(string.Format("<td>{0}</td>", this.NodeType));

            string readOnly = string.Empty;
            // Only float-sized ranges may be edited in the input.
            if (this.Size != 4) readOnly = "readonly=\"readonly\"";

            string data = string.Empty;
            if (this.Parent == null || this.Parent.Enabled)
            {
                switch (this.Size)
                {
                    case 4:
                        data = System.BitConverter.ToSingle(this.Value, 0).ToString();
                        break;

                    default:
                        // Other sizes render as dash-separated hex, e.g. bytes 01 AB become 01-AB.
                        data = System.BitConverter.ToString(this.Value);
                        break;
                }
            }

            sb.Append(string.Format("<td><input id=\"{0}\" onchange=\"window.external.Unknown_Changed('{0}')\" style=\"font-family:'Microsoft Sans Serif';font-size:100%;\" type=\"text\" {1} {2} {3} /></td>", uniqueID, readOnly, (this.Parent == null || this.Parent.Enabled) ? "" : "disabled=\"disabled\"", (this.Parent == null || this.Parent.Enabled) ? "value=\"" + data + "\"" : ""));

            // The last column shows the offset plus a size tag, e.g. Offset 12 with Size 4 gives
            // 12 (F), and any other size gives (BA).
            string type = this.Offset.ToString();
            switch (this.Size)
            {
                case 4:
                    type += " (F)";
                    break;

                default:
                    type += " (BA)";
                    break;
            }
            sb.Append(string.Format("<td>{0}</td>", type));
        }

        public override void RefreshDisplayedValue(WebBrowser browser)
        {
            HtmlElement element = browser.Document.GetElementById(_uniqueID.ToString());
            if (this.Parent == null || this.Parent.Enabled)
            {
                bool isReadOnly = false;

                string data = string.Empty;
                switch (this.Size)
                {
                    case 4:
                        data = System.BitConverter.ToSingle(this.Value, 0).ToString();
                        isReadOnly = false;
                        break;

                    default:
                        data = System.BitConverter.ToString(this.Value);
                        isReadOnly = true;
                        break;
                }

                element.SetAttribute("value", data);
                element.SetAttribute("disabled", "");

                // Mirrors the readonly rule used in ParseForViewing, setting or clearing the
                // attribute on each refresh.
                if (isReadOnly)
                {
                    element.SetAttribute("readonly", "readonly");
                }
                else
                {
                    element.SetAttribute("readonly", "");
                }
            }
            else
            {
                element.SetAttribute("value", "");
                element.SetAttribute("disabled", "disabled");
            }
        }
	}
}
