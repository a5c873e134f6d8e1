namespace entity
{
    /// <summary>
    /// The map file open in the editor, with the meta of the selected tag.
    /// </summary>
    public class Map
    {
        public string FileName { get; set; }
        public entity.Meta SelectedMeta { get; set; }
    }
}
