namespace TelepresenceTool
{
    /// <summary>
    /// Camera alignment of the ATX 300 room: the presets of the TPX 306 room.
    /// </summary>
    public class PresetsPageAtx300 : PresetsPageTpx306
    {
    }
}
