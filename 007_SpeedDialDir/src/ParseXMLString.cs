/*
 * Turns directory XML into in-memory entries and writes that XML to disk; WebLocalDirectory uses
 * it to parse the reply it fetches through WebConMgr. An instance wraps one XML string given at
 * construction. ParseLocalDirXML turns that string's entryInfo elements into a WebLocalDirectory,
 * and the two SaveXMLfile overloads write the string to a file. The static methods work on any
 * string or file: ReadXMLDirAddressfile loads a file, traces its attributes through
 * PrintParseDirXMLResult, then hands the same text to ParseLocalDirAddress, which yields either a
 * SingleEntry or a GroupEntry. Each parser reads the text forward once with an XmlReader, swallows
 * parse errors and keeps whatever it read before the failure.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Diagnostics;

namespace SpeedDialDir
{
    public class ParseXMLString
    {
        /// <summary>
        /// The text every instance method works on. When it is null, ParseLocalDirXML returns null
        /// and SaveXMLfile(fileName, flg) returns false.
        /// </summary>
        private string xmlString = null;

        /// <summary>
        /// No parsing happens here; the string is only stored, so malformed XML shows up later as a
        /// short or empty result rather than as an error from the constructor.
        /// </summary>
        public ParseXMLString(string _xmlString)
        {
            this.xmlString = _xmlString;
        }

        /// <summary>
        /// Returns null only for a null string; otherwise returns a directory whose contacts list
        /// may be empty or partial.
        /// </summary>
        public WebLocalDirectory ParseLocalDirXML()
        {
            WebLocalDirectory webLocalDir = null;
            if (xmlString != null)
            {
                // The directory and its list are created before parsing, so text with no entryInfo
                // elements, or text that fails at the first node, still yields a directory with an
                // empty, non-null list.
                webLocalDir = new WebLocalDirectory();
                webLocalDir.contacts = new System.Collections.Generic.List<WebLocalDirectory.LocalEntryInfo>();
                try
                {
                    XmlReader reader = XmlReader.Create(new StringReader(xmlString));
                    while (reader.Read())
                    {
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element: // The node is an element.
                                // Only elements named entryInfo count, at any depth, and the name
                                // match is case-sensitive; every other element and all text nodes
                                // are skipped.
                                if (reader.Name.Equals("entryInfo") == true)
                                {
                                    // A fresh struct per element: attributes that are absent stay
                                    // null, and attributes other than the seven below are ignored.
                                    WebLocalDirectory.LocalEntryInfo entryInfo = new WebLocalDirectory.LocalEntryInfo();
                                    // MoveToNextAttribute steps through the element's attributes
                                    // and leaves the reader on the last one; the next Read still
                                    // moves on to the node after the element.
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "entryId":
                                                entryInfo.entryID = reader.Value;
                                                break;
                                            case "entryType":
                                                entryInfo.entryType = reader.Value;
                                                break;
                                            case "subEntryType":
                                                entryInfo.subEntryType = reader.Value;
                                                break;
                                            case "groupName":
                                                entryInfo.groupName = reader.Value;
                                                break;
                                            case "subgroupName":
                                                entryInfo.subgroupName = reader.Value;
                                                break;
                                            case "displayName":
                                                entryInfo.displayName = reader.Value;
                                                break;
                                            case "englishName":
                                                entryInfo.englishName = reader.Value;
                                                break;
                                        }
                                    }
                                    // Added even when no attribute matched, so the list holds one
                                    // item per entryInfo element read. Example: two entryInfo
                                    // elements, the second with only entryId="5", give two
                                    // contacts, and the second has entryID "5" and every other
                                    // field null.
                                    webLocalDir.contacts.Add(entryInfo);
                                }
                                break;
                            // Document type, comment and document nodes are named here but, like
                            // every other node kind without a case, produce nothing.
                            case XmlNodeType.DocumentType:
                                break;
                            case XmlNodeType.Comment:
                                break;
                            case XmlNodeType.Document:
                                break;
                        }

                    }
                    reader.Close();
                }
                catch (Exception )
                {
                    // Exception processing is set to trap loading invalid XML files. One day we'll do better...
                }
            }
            // If the reader threw partway, this is the directory holding the entries read before
            // the bad node.
            return webLocalDir;
        }
        /// <summary>
        /// read csv xml file!
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static object ReadXMLDirAddressfile(string fileName)
        {
            XmlDataDocument xmldoc = new XmlDataDocument();
            // With no resolver set, external DTDs or entities named in the file are not fetched
            // while loading.
            xmldoc.XmlResolver = null;
            // Errors from Load, such as a missing file or malformed XML, are not caught here and
            // reach the caller, unlike the parsers below.
            xmldoc.Load(fileName);
            // The same text is read twice: this pass only writes trace output and has no effect on
            // the returned object.
            PrintParseDirXMLResult(xmldoc.InnerXml);
            // The caller receives object and must test whether it is a SingleEntry or a
            // GroupEntry.
            Object retVal = ParseLocalDirAddress(xmldoc.InnerXml);
            return retVal;
            
        }
        /// <summary>
        /// Parses a directory entry XML string into a single or a group entry.
        /// </summary>
        /// <param name="_xmlString"></param>
        /// <returns></returns>
        public static object ParseLocalDirAddress(string _xmlString)
        {
            // Create an XmlReader
            bool singleFlg = false;
            // Both candidates are filled in at once because the kind of entry is known only when a
            // singleSiteEntryInfo or multiSiteEntryInfo element appears, which may come after
            // entryInfo.
            SingleEntry singleInfo = new SingleEntry();
            GroupEntry groupInfo = new GroupEntry();
            // Set here so a returned GroupEntry always has a non-null site list, even for null or
            // empty input.
            groupInfo.groupSites = new System.Collections.Generic.List<GroupEntry.groupSiteinfo>();
            if (_xmlString != null)
            {
                try
                {
                    XmlReader reader = XmlReader.Create(new StringReader(_xmlString));
                    while (reader.Read())
                    {
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element: // The node is an element.
                                {
                                    if (reader.Name.Equals("entryInfo") == true)
                                    {
                                        while (reader.MoveToNextAttribute())
                                        {
                                            switch (reader.Name)
                                            {
                                                // The header attributes go into both candidates so
                                                // that whichever one is returned carries them.
                                                case "entryId":
                                                    singleInfo.entryId = reader.Value;
                                                    groupInfo.entryId = reader.Value;
                                                    break;
                                                case "displayName":
                                                    singleInfo.displayName = reader.Value;
                                                    groupInfo.displayName = reader.Value;
                                                    break;
                                                case "englishName":
                                                    singleInfo.enName = reader.Value;
                                                    groupInfo.enName = reader.Value;
                                                    break;
                                                // Meeting attributes exist only on the group
                                                // candidate; a SingleEntry result never sees them.
                                                case "meetingSpeed":
                                                    groupInfo.meetingSpeed = reader.Value;
                                                    break;
                                                case "meetingName":
                                                    groupInfo.meetingName = reader.Value;
                                                    break;
                                            }
                                        }

                                    }
                                    else if (reader.Name.Equals("singleSiteEntryInfo") == true)
                                    {
                                        // Whichever of singleSiteEntryInfo and multiSiteEntryInfo
                                        // appears last decides the type of the result.
                                        singleFlg = true;
                                        while (reader.MoveToNextAttribute())
                                        {
                                            switch (reader.Name)
                                            {
                                                case "ipAddress":
                                                    singleInfo.ipAddress = reader.Value;
                                                    break;
                                                case "ipExtension":
                                                    singleInfo.ipExtension = reader.Value;
                                                    break;
                                                case "sipAddress":
                                                    singleInfo.sipAddress = reader.Value;
                                                    break;
                                                case "sipSpeed":
                                                    singleInfo.sipSpeed = reader.Value;
                                                    break;
                                                case "isdnCountryCode":
                                                    singleInfo.isdnCountryCode = reader.Value;
                                                    break;
                                                case "isdnAreaCode":
                                                    singleInfo.isdnAreaCode = reader.Value;
                                                    break;
                                                case "isdnNumberA":
                                                    singleInfo.isdnNumberA = reader.Value;
                                                    break;
                                                case "isdnSpeed":
                                                    singleInfo.isdnSpeed = reader.Value;
                                                    break;
                                                case "phoneCountryCode":
                                                    singleInfo.phoneCountryCode = reader.Value;
                                                    break;
                                                case "phoneAreaCode":
                                                    singleInfo.phoneAreaCode = reader.Value;
                                                    break;
                                                case "phoneNumber":
                                                    singleInfo.phoneNumber = reader.Value;
                                                    break;
                                                case "mobileCountryCode":
                                                    singleInfo.mobileCountryCode = reader.Value;
                                                    break;
                                                case "mobileAreaCode":
                                                    singleInfo.mobileAreaCode = reader.Value;
                                                    break;
                                                case "mobileNumber":
                                                    singleInfo.mobileNumber = reader.Value;
                                                    break;
                                                case "email":
                                                    singleInfo.email = reader.Value;
                                                    break;
                                            }
                                        }

                                    }
                                    else if (reader.Name.Equals("multiSiteEntryInfo") == true)
                                    {
                                        // Example: entryInfo followed by two multiSiteEntryInfo
                                        // elements returns a GroupEntry with two groupSites; a
                                        // singleSiteEntryInfo after them would switch the result
                                        // to the SingleEntry, and those sites would not be
                                        // returned.
                                        singleFlg = false;
                                        GroupEntry.groupSiteinfo sites = new GroupEntry.groupSiteinfo();
                                        while (reader.MoveToNextAttribute())
                                        {
                                            switch (reader.Name)
                                            {
                                                case "siteId":
                                                    sites.siteId = reader.Value;
                                                    break;
                                                case "siteName":
                                                    sites.siteName = reader.Value;
                                                    break;
                                                case "siteType":
                                                    sites.siteType = reader.Value;
                                                    break;
                                                case "commUniqueId":
                                                    sites.commUniqueId = reader.Value;
                                                    break;
                                                case "sitePrefCallType":
                                                    sites.sitePrefCallType = reader.Value;
                                                    break;
                                                case "sitePrefNumber":
                                                    sites.sitePrefNumber = reader.Value;
                                                    break;
                                                case "siteServerAddress":
                                                    sites.siteServerAddress = reader.Value;
                                                    break;
                                            }
                                        }
                                        // One site is added per multiSiteEntryInfo element, in
                                        // document order, with any absent attribute left unset.
                                        groupInfo.groupSites.Add(sites);

                                    }
                                    break;
                                }
                            case XmlNodeType.DocumentType:
                                break;
                            case XmlNodeType.Comment:
                                break;
                            case XmlNodeType.Document:
                                break;
                        }
                    }
                    reader.Close();
                }
                catch (Exception)
                {
                    // Exception processing is set to trap loading invalid XML files. One day we'll do better...
                }
            }
            // With null input, with no site element, or when parsing failed before one, singleFlg
            // is still false and the GroupEntry is returned, possibly carrying only header fields
            // and no sites.
            if (singleFlg == true)
            {
                return singleInfo;
            }
            else
            {
                return groupInfo;
            }
        }

        /// <summary>
        /// Print readed XMl into double QuotationsMarkup.
        /// </summary>
        /// <param name="_xmlString"></param>
        public static void PrintParseDirXMLResult(string _xmlString)
        {
            // Output goes through System.Diagnostics.Trace, so it is compiled in only when TRACE
            // is defined and appears only where trace listeners are attached.
            if (_xmlString != null)
            {
                try
                {
                    XmlReader reader = XmlReader.Create(new StringReader(_xmlString));
                    while (reader.Read())
                    {
                        // Written once for every node read, before the node type is checked, so
                        // whitespace and end-element nodes also produce this line.
                        Trace.Write("DEBUG: READ XML STRING\r\n");
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element: // The node is an element.

                                // Every attribute of every element is printed, whatever its name,
                                // not only the directory fields.
                                while (reader.MoveToNextAttribute())
                                    Trace.WriteLine("  Attribute: [" + reader.Name + "] = '" + reader.Value + "'");
                                break;
                            case XmlNodeType.Document:
                                break;
                            case XmlNodeType.DocumentType:
                                Trace.WriteLine("Document: " + reader.Value);
                                break;
                            case XmlNodeType.Comment:
                                Trace.WriteLine("Comment: " + reader.Value);
                                break;
                        }

                    }
                    reader.Close();
                }
                catch (Exception)
                {
                    // Exception processing is set to trap loading invalid XML files. One day we'll do better...
                }
            }
        }
        /// <summary>
        /// xmlString  DomDocument be write to xml file!
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool SaveXMLfile(string fileName)
        {
            bool t = false;
            // With no resolver set, LoadXml does not fetch external resources named in the string.
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            try
            {
                if (xmlString != null)
                {
                    // The string is parsed before anything is written, so malformed XML throws
                    // here and the catch returns false without reaching Save.
                    xmldoc.LoadXml(xmlString);
                }
                // The file holds the document as XmlDocument serializes it, so its formatting can
                // differ from the original string.
                xmldoc.Save(fileName);
                t = true;
            }
            catch (System.Exception)
            {
            }
            // True only when both the parse and the save succeeded; every exception is swallowed.
            return t;

        }
        /// <summary>
        /// Just write xmlString to file
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="flg"></param>
        /// <returns></returns>
        public bool SaveXMLfile(string fileName, bool flg)
        {
            // Returns false when xmlString is null, without touching the file.
            bool t = false;
            try
            {
                if (xmlString != null)
                {
                    // StreamWriter replaces any existing file and writes UTF-8; the writer is closed
                    // whether or not Write throws.
                    using (StreamWriter sw = new StreamWriter(fileName))
                        sw.Write(xmlString);
                    // Only IOException is caught; other failures, such as an
                    // UnauthorizedAccessException for a denied path, reach the caller.
                    t = true;
                }

            }
            catch (System.IO.IOException)
            {
            }
            return t;

        }
    }
}
