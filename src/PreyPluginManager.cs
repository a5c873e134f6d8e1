using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace entity
{
    /// <summary>
    /// Loads a plugin into nodes and moves the selected tag's fields between the map file, the page
    /// and the game.
    /// </summary>
    public class PreyPluginManager
    {
        public entity.Map Map { get; set; }

        public List<BaseNode> Nodes { get; } = new List<BaseNode>();

        /// <summary>
        /// Each child element of the plugin's root makes one top-level node; its attributes are the
        /// node's parameters.
        /// </summary>
        public void LoadPlugin(string fileName)
        {
            XmlDocument plugin = new XmlDocument();
            plugin.Load(fileName);
            foreach (XmlElement element in plugin.DocumentElement.ChildNodes.OfType<XmlElement>())
            {
                string name = element.GetAttribute("name");
                int offset = Number(element, "offset");
                int size = Number(element, "size");
                bool visible = element.GetAttribute("visible") != "false";
                switch (element.Name)
                {
                    case "string":
                        Nodes.Add(new StringNode(this, null, (byte)Number(element, "encoding"), name, offset, size, visible));
                        break;

                    case "unknown":
                        Nodes.Add(new UnknownNode(this, null, offset, size, visible));
                        break;

                    case "void":
                        Nodes.Add(new VoidNode(this, null, name, offset, size, visible));
                        break;

                    default:
                        throw new XmlException("Unknown plugin element <" + element.Name + ">");
                }
            }
        }

        private static int Number(XmlElement element, string attribute)
        {
            return element.HasAttribute(attribute) ? int.Parse(element.GetAttribute(attribute)) : 0;
        }

        public void ReadNodes()
        {
            using (System.Extended.BitReader br = new System.Extended.BitReader(File.OpenRead(Map.FileName)))
            {
                foreach (BaseNode node in Nodes)
                    node.Read(br, Map.SelectedMeta.offset);
            }
        }

        /// <summary>
        /// Writes the nodes into the map file in place; the file keeps its length.
        /// </summary>
        public void WriteNodes()
        {
            using (System.Extended.BitWriter bw = new System.Extended.BitWriter(new FileStream(Map.FileName, FileMode.Open, FileAccess.Write)))
            {
                foreach (BaseNode node in Nodes)
                    node.Write(bw, Map.SelectedMeta.offset);
            }
        }

        public void PokeNodes()
        {
            foreach (BaseNode node in Nodes)
                node.Poke(Map.SelectedMeta.offset);
        }

        /// <summary>
        /// The page: a table row for each visible node, whose index in Nodes is its uniqueID.
        /// </summary>
        public string ParseForViewing()
        {
            StringBuilder sb = new StringBuilder("<html><body><table>");
            for (int i = 0; i < Nodes.Count; i++)
            {
                if (!Nodes[i].Visible)
                    continue;

                sb.Append("<tr>");
                Nodes[i].ParseForViewing(sb, i);
                sb.Append("</tr>");
            }
            return sb.Append("</table></body></html>").ToString();
        }
    }
}
