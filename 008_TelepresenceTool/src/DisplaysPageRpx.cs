namespace TelepresenceTool
{
    /// <summary>
    /// The display page of the RPX rooms; the settings are those of DisplaysPage.
    /// </summary>
    public class DisplaysPageRpx : DisplaysPage
    {
    }
}
