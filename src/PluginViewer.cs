using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace entity
{
    /// <summary>
    /// Shows the selected tag's page and answers its edits. Save writes the nodes into the map,
    /// Poke sends them to the game and Reload reads them from the map again.
    /// </summary>
    [ComVisible(true)]
    public class PluginViewer : Form
    {
        private PreyPluginManager _manager;
        private WebBrowser browser = new WebBrowser();

        public PluginViewer(PreyPluginManager manager)
        {
            _manager = manager;
            this.Text = "Plugin Viewer - " + manager.Map.FileName;

            browser.Dock = DockStyle.Fill;
            browser.ObjectForScripting = this;
            browser.DocumentText = manager.ParseForViewing();

            ToolStrip toolStrip = new ToolStrip();
            toolStrip.Items.Add("Save", null, (sender, e) => _manager.WriteNodes());
            toolStrip.Items.Add("Poke", null, (sender, e) => _manager.PokeNodes());
            toolStrip.Items.Add("Reload", null, Reload_Click);

            this.Controls.Add(browser);
            this.Controls.Add(toolStrip);
        }

        private void Reload_Click(object sender, EventArgs e)
        {
            _manager.ReadNodes();
            foreach (BaseNode node in _manager.Nodes)
                node.RefreshDisplayedValue(browser);
        }

        // Called by the page as window.external.String_Changed(id).
        public void String_Changed(string id)
        {
            StringNode node = (StringNode)_manager.Nodes[int.Parse(id)];
            node.Text = browser.Document.GetElementById(id).GetAttribute("value");
            node._valueChanged = true;
        }

        // Called by the page as window.external.Unknown_Changed(id). Text that is not a number puts
        // the old value back in the box.
        public void Unknown_Changed(string id)
        {
            UnknownNode node = (UnknownNode)_manager.Nodes[int.Parse(id)];
            float value;
            if (float.TryParse(browser.Document.GetElementById(id).GetAttribute("value"), out value))
                node.Value = BitConverter.GetBytes(value);
            else
                node.RefreshDisplayedValue(browser);
        }

        [STAThread]
        public static void Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.WriteLine("Usage: PluginViewer.exe MAP PLUGIN OFFSET MAGIC (OFFSET and MAGIC in hex)");
                return;
            }

            PreyPluginManager manager = new PreyPluginManager();
            manager.Map = new Map();
            manager.Map.FileName = args[0];
            manager.Map.SelectedMeta = new Meta();
            manager.Map.SelectedMeta.offset = int.Parse(args[2], NumberStyles.HexNumber);
            manager.Map.SelectedMeta.magic = int.Parse(args[3], NumberStyles.HexNumber);
            manager.LoadPlugin(args[1]);
            manager.ReadNodes();

            Application.Run(new PluginViewer(manager));
        }
    }
}
