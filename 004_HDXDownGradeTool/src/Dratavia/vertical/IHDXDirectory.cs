/*
 * Defines the directory contract: HDXDirectoryProcess loads the exported XML, converts it, then
 * uploads the export.
 */
namespace Dratavia.vertical
{
    interface IHDXDirectory
    {
        void initHDXDirectory(string xmlDirStr);
        void processHDXDirectory();
        string exportHDXDirectory();
        event LogEventHandler LogEvent;
    }
} // namespace
