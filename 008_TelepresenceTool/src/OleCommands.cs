namespace TelepresenceTool
{
    /// <summary>The browser command ids WebBrowserZ passes to ExecWB.</summary>
    public enum OLECMDID
    {
        OLECMDID_OPTICAL_ZOOM = 63
    }

    public enum OLECMDEXECOPT
    {
        OLECMDEXECOPT_DONTPROMPTUSER = 2
    }
}
