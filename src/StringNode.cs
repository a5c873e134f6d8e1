/*
 * Represents a fixed-size text field inside a structure: Read decodes Size bytes at the node's
 * offset with the chosen encoding, and Write encodes Text back only when _valueChanged is set.
 * ParseForViewing emits an HTML table row whose text input RefreshDisplayedValue later updates
 * through the id saved in _uniqueID. Offsets are relative to the base offset passed in by the
 * caller.
 */
namespace entity
{
    public class StringNode : BaseNode
    {
        private string _text;
        private System.Text.Encoding _encoding;
        /// <summary>
        /// Gate for Write; Read clears it, so a freshly read value is not written back until
        /// something sets this to true.
        /// </summary>
        public bool _valueChanged;

        public string Text
        {
            get { return _text; }
            set { _text = value;}
        }

        public System.Text.Encoding Encoding
        {
            get { return _encoding; }
            set { _encoding = value; }
        }

        public StringNode(entity.PreyPluginManager Manager, entity.StructNode Parent,
            byte Encoder, string Name, int Offset, int Size, bool Visible)
        {
            this.Manager = Manager;
            this.Parent = Parent;
            this.NodeType = entity.NodeType.String;

            // Encoder 0 selects ASCII and 1 selects UTF-8; any other value leaves Encoding at its
            // default of null.
            switch (Encoder)
            {
                case 0:
                    this.Encoding = System.Text.Encoding.ASCII;
                    break;

                case 1:
                    this.Encoding = System.Text.Encoding.UTF8;
                    break;
            }

            this.Name = (Name == null) ? string.Empty : Name;
            this.Offset = Offset;
            this.Size = Size;
            this.Visible = Visible;

            _valueChanged = false;
        }

        public override void Read(System.Extended.BitReader br, int baseOffset)
        {
            // The stream position is the owning structure's base offset plus this field's Offset,
            // e.g. 0x100 + 0x10 = 0x110.
            br.BaseStream.Position = baseOffset + this.Offset;
            this.Text = br.ReadString(this.Size, this.Encoding);
            _valueChanged = false;
        }

        public override void Write(System.Extended.BitWriter bw, int baseOffset)
        {
            if (!_valueChanged)
                return;

            bw.BaseStream.Position = baseOffset + this.Offset;
            bw.Write(this.Encoding.GetBytes(this.Text), this.Size);
        }

        public override void ParseForViewing(System.Text.StringBuilder sb, int uniqueID)
        {
            _uniqueID = uniqueID;
            sb.Append("<td>" + System.Net.WebUtility.HtmlEncode(this.Name) + "</td>");

            // ASCII allows one character per byte; any other encoding halves the byte count, so a
            // 32-byte UTF-8 field gets maxlength 16.
            int maxCharacters = -1;
            if (this.Encoding == System.Text.Encoding.ASCII) maxCharacters = this.Size;
            else maxCharacters = this.Size / 2;

            // When the parent structure is disabled, the input is rendered disabled and without a
            // value attribute, so the text is hidden.
            sb.Append(string.Format("<td><input id=\"{0}\" {1} onchange=\"window.external.String_Changed('{0}')\" style=\"font-family:'Microsoft Sans Serif';font-size:100%;\" type=\"text\" {2} maxlength=\"{3}\" /></td>", uniqueID, (this.Parent == null || this.Parent.Enabled) ? "" : "disabled=\"disabled\"", (this.Parent == null || this.Parent.Enabled) ? "value=\"" + System.Net.WebUtility.HtmlEncode(this.Text) + "\"" : "", maxCharacters));

            string sizeString = string.Empty;
            if (this.Encoding == System.Text.Encoding.ASCII) sizeString = string.Format("ASCII{0}", this.Size);
            else sizeString = string.Format("Unicode{0}", this.Size);

            sb.Append(string.Format("<td>{0}</td>", sizeString));
        }

        public override void RefreshDisplayedValue(System.Windows.Forms.WebBrowser browser)
        {
            // Looks the input up by the id stored in ParseForViewing, so that method must have run
            // for this page first.
            System.Windows.Forms.HtmlElement element = browser.Document.GetElementById(_uniqueID.ToString());
            if (this.Parent == null || this.Parent.Enabled)
            {
                element.SetAttribute("value", this.Text);
                element.SetAttribute("disabled", "");
            }
            else
            {
                element.SetAttribute("value", "");
                element.SetAttribute("disabled", "disabled");
            }
        }
    }
}
