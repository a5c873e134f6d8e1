/*
 * Tests the plugin manager end to end against a temporary plugin and map file: loading and reading
 * nodes, building the page, saving edits into the map and poking values. Open gives each test its
 * own copy of the files, so a save in one test cannot change what another test reads. The last
 * test builds two nodes directly under a disabled struct, without a manager.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

namespace entity
{
    public class PreyPluginManagerTests
    {
        /// <summary>
        /// The six fields fill 84 bytes of the tag, and the last one is hidden.
        /// </summary>
        private const string Plugin = @"<plugin>
  <string name=""Name"" offset=""0"" size=""32"" encoding=""0""/>
  <string name=""Title"" offset=""32"" size=""32"" encoding=""1""/>
  <unknown offset=""64"" size=""4""/>
  <unknown offset=""68"" size=""2""/>
  <void name=""pad"" offset=""70"" size=""12""/>
  <void name=""hidden"" offset=""82"" size=""2"" visible=""false""/>
</plugin>";

        // A tag at 0x100 in a 512-byte map: "Warthog\0junk", "Élan Vital", 1.5 and { 0x0A, 0xFF }.
        private static PreyPluginManager Open()
        {
            // A new folder for each call keeps tests from sharing or overwriting each other's
            // files.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "plugin.xml"), Plugin);
            byte[] map = new byte[512];
            // The zero byte ends the text when it is read, and the map keeps "junk" behind it.
            Encoding.ASCII.GetBytes("Warthog\0junk").CopyTo(map, 0x100);
            Encoding.UTF8.GetBytes("Élan Vital").CopyTo(map, 0x120);
            BitConverter.GetBytes(1.5f).CopyTo(map, 0x140);
            new byte[] { 0x0A, 0xFF }.CopyTo(map, 0x144);
            File.WriteAllBytes(Path.Combine(dir, "map.bin"), map);

            PreyPluginManager manager = new PreyPluginManager();
            // Magic plays no part in reading or saving; only pokes add it.
            manager.Map = new Map { FileName = Path.Combine(dir, "map.bin"), SelectedMeta = new Meta { offset = 0x100, magic = 0x1000 } };
            manager.LoadPlugin(Path.Combine(dir, "plugin.xml"));
            manager.ReadNodes();
            return manager;
        }

        [Fact]
        public void View_ShowsARowForEachVisibleNode()
        {
            string page = Open().ParseForViewing();

            Assert.Contains("<td>Name</td><td><input id=\"0\"", page);
            Assert.Contains("value=\"Warthog\" maxlength=\"32\" /></td><td>ASCII32</td>", page);
            Assert.Contains("value=\"&#201;lan Vital\" maxlength=\"16\" /></td><td>Unicode32</td>", page);
            // The 4-byte unknown at 64 shows as an editable float, and the 2-byte one at 68 shows
            // as read-only hex bytes.
            Assert.Contains("type=\"text\"   value=\"" + 1.5f + "\" /></td><td>64 (F)</td>", page);
            Assert.Contains("readonly=\"readonly\"  value=\"0A-FF\" /></td><td>68 (BA)</td>", page);
            Assert.Contains("<td>pad(12B)</td>", page);
            Assert.DoesNotContain("hidden", page);
            // There are six elements and one is hidden, so five rows; splitting on "<tr>" gives
            // one more piece than there are rows.
            Assert.Equal(5, page.Split(new[] { "<tr>" }, StringSplitOptions.None).Length - 1);
        }

        [Fact]
        public void Save_WritesEditedStringsAndUnknownBytes()
        {
            PreyPluginManager manager = Open();
            StringNode title = (StringNode)manager.Nodes[1];
            title.Text = "Hog";
            title._valueChanged = true;
            ((UnknownNode)manager.Nodes[2]).Value = BitConverter.GetBytes(2.5f);

            manager.WriteNodes();

            byte[] map = File.ReadAllBytes(manager.Map.FileName);
            Assert.Equal(512, map.Length);
            // Name was never edited, so its bytes after the zero, including "junk", must survive
            // the save.
            Assert.Equal("Warthog\0junk", Encoding.ASCII.GetString(map, 0x100, 12));
            // Title must be "Hog" padded with zeros to its 32-byte size.
            Assert.Equal("Hog" + new string('\0', 29), Encoding.UTF8.GetString(map, 0x120, 32));
            Assert.Equal(2.5f, BitConverter.ToSingle(map, 0x140));
        }

        [Fact]
        public void Poke_SendsEachFourByteUnknownAtOffsetPlusMagic()
        {
            PreyPluginManager manager = Open();
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            // Restoring the console in finally keeps later output off this writer even if
            // PokeNodes throws.
            Console.SetOut(output);
            try
            {
                manager.PokeNodes();
            }
            finally
            {
                Console.SetOut(console);
            }

            // Only the 4-byte unknown pokes. Its address is 0x100 + 64 + 0x1000 = 0x1140, and
            // 0x3FC00000 is the 32 bits of 1.5f; the strings, voids and 2-byte unknown send
            // nothing.
            Assert.Equal("Poke 0x00001140 = 0x3FC00000 (32 bits)" + Environment.NewLine, output.ToString());
        }

        [Fact]
        public void DisabledStruct_ShowsAnEmptyDisabledBox()
        {
            StructNode parent = new StructNode { Enabled = false };
            StringNode text = new StringNode(null, parent, 0, "Name", 0, 32, true) { Text = "Warthog" };
            UnknownNode unknown = new UnknownNode(null, parent, 0, 4, true) { Value = BitConverter.GetBytes(1.5f) };
            StringBuilder sb = new StringBuilder();

            text.ParseForViewing(sb, 0);
            unknown.ParseForViewing(sb, 1);

            // Both boxes must be disabled, and neither may carry a value.
            Assert.Equal(2, sb.ToString().Split(new[] { "disabled=\"disabled\"" }, StringSplitOptions.None).Length - 1);
            Assert.DoesNotContain("value=", sb.ToString());
        }
    }
}
