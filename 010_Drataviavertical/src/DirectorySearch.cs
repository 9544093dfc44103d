/*
 * Turns a search string into an address-book search command for either the local or the global
 * directory and passes it to the shared VsxApi. When no api was supplied, each search call does
 * nothing.
 */
using Dratavia.vertical;

namespace Dratavia.vertical
{
    public class DirectorySearch
    {
        protected VsxApi api;
        public DirectorySearch(VsxApi a)
        {
            api = a;
        }

        public void SearchLocalDir(string strToSearch)
        {
            if (api != null)
            {
                // The term is appended as-is after one space, with no quotes or escaping; for
                // example "ann" gives "addrbook names search ann".
                api.SendAPICommand("addrbook names search " + strToSearch);
            }                       
        }

        public void SearchGlobelDir(string strToSearch)
        {
            if (api != null)
            {
                // Same command shape as the local search, but with the "gaddrbook" prefix.
                api.SendAPICommand("gaddrbook names search " + strToSearch);
            }            
        }

        public Directory.DeviceGroup[] ParsingLocalDirSearchResult(string abData)
        {   
            return null;
        }        

        public Directory.DeviceGroup[] ParsingGlobelDirSearchResult(string abData)
        {            
            return null;
        }
        
        private Directory.DeviceGroup[] AddDevice(Directory.DeviceGroup device) 
        {            
            return null;
        }        
    }
}
