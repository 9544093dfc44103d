using System;
using System.Collections.Generic;

namespace SpeedDialDir
{
    /// <summary>
    /// The WebLocal holds local/Preset directory list.
    /// </summary>
    public class WebLocalDirectory
    {
        /// <summary>
        /// One parsed entryInfo element from the local directory XML; fields stay null when the
        /// element lacks that attribute.
        /// </summary>
        public struct LocalEntryInfo
        {
            public string entryID;
            public string entryType;
            public string subEntryType;
            public string groupName;
            public string subgroupName;
            public string displayName;
            public string englishName;

            /// <summary>
            /// Textual representation of the local entry containing English name and its Id.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return englishName + " - " + entryID;
            }
        }

        public List<LocalEntryInfo> contacts = null;

        /// <summary>
        /// Returns the index of the last contact whose englishName matches ignoring case, or -1
        /// when none match or the list is null or empty. The loop does not stop at the first match,
        /// so with duplicates the highest index wins.
        /// </summary>
        public int entryExistInLocalDir(string entryName)
        {
            int retval = -1;
            if (contacts != null && contacts.Count > 0)
            {
                for (int i = 0; i < contacts.Count; i++)
                {
                    // Entries parsed without an englishName attribute keep a null name and are
                    // skipped here rather than throwing.
                    if (contacts[i].englishName != null)
                    {
                        if (contacts[i].englishName.Equals(entryName, StringComparison.OrdinalIgnoreCase) == true)
                        {
                            retval = i;
                        }
                    }
                }
            }
            return retval;
        }

        /// <summary>
        ///Retrieve the XML document that specifies the local directory and parse into
        ///struct LocalEntryInfo
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="webconMgr"></param>
        /// <returns></returns>
        public string GetWebLocalDirectory(string ipAddress, WebConMgr webconMgr)
        {
            // Returns null and leaves contacts untouched when no manager is given.
            if (webconMgr != null)
            {
                string resp = webconMgr.GetWebLocalDirectory(ipAddress);
                // Parse XML and create struct info
                ParseXMLString parseString = new ParseXMLString(resp);
                // ParseLocalDirXML returns null when resp is null: a failed fetch returns null and
                // leaves contacts as they are. For malformed XML it returns a directory holding
                // only the entries read before the error.
                WebLocalDirectory webLocalDir = parseString.ParseLocalDirXML();
                // Replaces the whole list rather than merging, so earlier contacts are dropped on
                // every fetch.
                if (webLocalDir != null)
                    contacts = webLocalDir.contacts;
                return resp;
            }
            return null;
        }
    }
}
