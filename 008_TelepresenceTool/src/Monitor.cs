namespace TelepresenceTool
{
    /// <summary>
    /// A display of the room. The order follows FormModel.MonitorStrings, which is indexed by it.
    /// </summary>
    public enum Monitor
    {
        VGA_1024x768,
        VGA_1280x720,
        VGA_1920x1080p,
        DVI_1024x768,
        DVI_1280x720,
        DVI_1920x1080i,
        DVI_1920x1080p,
        DVI_1400x1050,
        Component_1080p,
        DVI_D_1024x768
    }
}
