/*
 * Builds an XML address book from parsed system configuration data: one entry per video speed
 * dial, audio speed dial and help desk number, plus a CONTACTS group and, when any speed dials
 * exist, a SPEED_DIAL group. CreateDirXml drives the build, and the Add* helpers fill in entries
 * and group members. Every node is created through the shared xmlDoc field, which CreateDirXml
 * replaces before each build. A running group-member index is threaded through the video, audio
 * and help desk steps so that member numbers never repeat within a group. Video entries are laid
 * out in one of two address formats, chosen by the release value.
 */
using System;
using System.Xml;
using static SpeedDialDir.SystemConfig_Parser;

namespace SpeedDialDir
{
    class XmlImportDirectory
    {
        /// <summary>
        /// Owner document for every node the helpers create; nodes must come from the same document
        /// they are appended to, so it is replaced as a whole rather than reused across builds.
        /// </summary>
        XmlDocument xmlDoc;

        public XmlImportDirectory()
        {
            xmlDoc = new XmlDocument();
        }

        /// <summary>
        /// Returns the document built from configData, or the previous xmlDoc unchanged when there
        /// are no speed dials and no help desk number.
        /// </summary>
        public XmlDocument CreateDirXml(System_Config configData, SpeedDialDirUtil.SpeeddialDir_HDXRelease release)
        {
            // A missing or unparsable count is swallowed and left at 0, which suppresses that kind
            // of entry instead of failing the build.
            int vidCount = 0;

            try
            {
                vidCount = Convert.ToInt32(configData.SpeedDialInfo.SpeedDialNum);
            }
            catch {}

            int audioCount = 0;

            try
            {
                audioCount = Convert.ToInt32(configData.AudioSpeedDialInfo.AudioSDNum);
            }
            catch { }

            // Generate a groupset if there are entries or a help desk number.
            bool generateGroup = (vidCount>0 || audioCount>0);
            if (generateGroup || configData.HelpDesk.Length>0)
            {
                // A fresh document is needed because AddXmlDeclaration and the root element are
                // appended at top level, and a second declaration or root would be rejected.
                xmlDoc = new XmlDocument();

                // Shared member number across all groups' members; video, audio and help desk each
                // continue from where the previous step stopped.
                int grpMemberIndex = 0;

                AddXmlDeclaration();

                XmlElement xmlAddresses = xmlDoc.CreateElement("addresses");
                xmlDoc.AppendChild(xmlAddresses);

                // Always add a contacts group.
                XmlElement xmlContactsGroup = xmlDoc.CreateElement("entrytype");
                XmlElement xmlContactsAddress = xmlDoc.CreateElement("address");
                xmlContactsGroup.AppendChild(xmlContactsAddress);
                AddEntryAttributes(xmlContactsGroup, "group", "CONTACTS", "CONTACTS.abk");
                AddAddressAttributes(xmlContactsAddress, "CONTACTS", "CONTACTS.abk");
                // CONTACTS is created without the order attribute, while SPEED_DIAL below passes
                // true to get order="yes".
                AddGroupCommonElements(xmlContactsAddress, "CONTACTS", "Auto", false);

                // Create speed dials group if there are entries.
                XmlElement xmlSpeedDialGroup = null;
                // Stays null when only a help desk number exists; the video and audio branches are
                // then skipped because both counts are 0, so null is never passed on.
                XmlElement xmlSpeedDialAddress = null;
                if (generateGroup)
                {
                    xmlSpeedDialGroup = xmlDoc.CreateElement("entrytype");
                    xmlSpeedDialAddress = xmlDoc.CreateElement("address");
                    xmlSpeedDialGroup.AppendChild(xmlSpeedDialAddress);
                    AddEntryAttributes(xmlSpeedDialGroup, "group", "SPEED_DIAL", "SPEED_DIAL.abk");
                    AddAddressAttributes(xmlSpeedDialAddress, "SPEED_DIAL", "SPEED_DIAL.abk");
                    AddGroupCommonElements(xmlSpeedDialAddress, "SPEED_DIAL", "Auto", true);
                }

                if (vidCount>0)
                {
                    // Example: two video dials with one address each take members 0 and 1, one
                    // audio dial takes 2, and the help desk takes 3.
                    grpMemberIndex = AddVideoSpeedDialsToXml(
                        xmlAddresses, xmlContactsAddress, grpMemberIndex,
                        xmlSpeedDialAddress, configData.SpeedDialInfo,
                        release);
                }

                if (audioCount>0)
                {
                    grpMemberIndex = AddAudioSpeedDialsToXml(
                        xmlAddresses, xmlContactsAddress, grpMemberIndex,
                        xmlSpeedDialAddress, configData.AudioSpeedDialInfo);
                }

                // Always add the Help Desk entry (if it is set)
                if (configData.HelpDesk.Length>0)
                {
                    AddHelpDeskToXml(
                        xmlAddresses, xmlContactsAddress, grpMemberIndex, configData.HelpDesk);
                }

                // Category elements and the group entries themselves are appended last, so every
                // group's member elements precede its category and the groups come after all
                // individual entries under addresses.
                AddContactCategoryElement(xmlContactsAddress);
                xmlAddresses.AppendChild(xmlContactsGroup);
                if (generateGroup)
                {
                    AddContactCategoryElement(xmlSpeedDialAddress);
                    xmlAddresses.AppendChild(xmlSpeedDialGroup);
                }
            }

            return xmlDoc;
        }

        private void AddXmlDeclaration()
        {
            XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", null, null);
            xmlDoc.AppendChild(xmldecl);
        }

        /// <summary>
        /// Picks the address layout by release. For any release value other than the two handled
        /// ones, no video entries are added and 0 is returned as the next member index.
        /// </summary>
        private int AddVideoSpeedDialsToXml(
            XmlElement xmlAddresses, XmlElement xmlContactsAddress, int grpMemberIndex,
            XmlElement xmlSpeedDialAddress, SpeedDialEntries vidEntriesInfo,
            SpeedDialDirUtil.SpeeddialDir_HDXRelease release)
        {
            int newGroupMemberIdx = 0;

            if (release == SpeedDialDirUtil.SpeeddialDir_HDXRelease.SpeedDialDirConst_Dir_PriorCanyonRelease)
            {
                newGroupMemberIdx =
                    AddVideoSpeedDialsToXmlWithPriorCanyonAddrFormat(
                        xmlAddresses, xmlContactsAddress, grpMemberIndex,
                        xmlSpeedDialAddress, vidEntriesInfo);
            }
            else if (release == SpeedDialDirUtil.SpeeddialDir_HDXRelease.SpeedDialDirConst_Dir_CanyonOrUpperRelease)
            {
                newGroupMemberIdx =
                    AddVideoSpeedDialsToXmlWithCanyonSpecificAddrFormat(
                        xmlAddresses, xmlContactsAddress, grpMemberIndex,
                        xmlSpeedDialAddress, vidEntriesInfo);
            }

            return newGroupMemberIdx;
        }

        /// <summary>
        /// Splits each speed dial into one entry per non-empty codec address in slots 1 to 4,
        /// stopping at the first empty slot. Speed dials are read from index 1 to the count,
        /// inclusive.
        /// </summary>
        private int AddVideoSpeedDialsToXmlWithPriorCanyonAddrFormat(
            XmlElement xmlAddresses, XmlElement xmlContactsAddress, int grpMemberIndex,
            XmlElement xmlSpeedDialAddress, SpeedDialEntries vidEntriesInfo)
        {
            int vidCount = 0;

            try
            {
                vidCount = Convert.ToInt32(vidEntriesInfo.SpeedDialNum);
            }
            catch { }

            int newGroupMemberIdx = grpMemberIndex;

            for (int idx = 1; idx <= vidCount; idx++)
            {
                SpeedDialEntry entry = vidEntriesInfo.SpeedDials[idx];

                // A second address marks a multi-address dial; its entries then get the " - HDX"
                // suffix.
                bool theresHDXAddress = (entry.IP[2] != null && entry.IP[2].Length > 0);

                string entHeaderName=null;

                if (theresHDXAddress)
                {
                    // Example: name "Lobby" with addresses in slots 1 and 2 yields entries "Lobby
                    // - HDX" (Lobby_-_HDX.abk) and "Lobby - HDX2" (Lobby_-_HDX2.abk).
                    entHeaderName = entry.Name + " - HDX";
                }
                else
                {
                    entHeaderName = entry.Name;
                }

                string entrySpeed = null;

                if (entry.speed != null && entry.speed.Length > 0)
                {
                    entrySpeed = entry.speed;
                }
                else
                {
                    // An empty or missing speed falls back to the same "Auto" used for the groups.
                    entrySpeed = "Auto";
                }

                for (int codecIdx = 1; codecIdx <= 4; codecIdx++)
                {
                    // Don't have to go beyond when there's nothing in the entry.
                    if (entry.IP[codecIdx] == null || entry.IP[codecIdx].Length <= 0)
                    {
                        break;
                    }

                    string entryName;

                    if (codecIdx == 1)
                    {
                        entryName = entHeaderName;
                    }
                    else
                    {
                        entryName = entHeaderName + codecIdx.ToString();
                    }

                    string entryFilename = EntryNameToFileName(entryName);
                    string dialingAddr = entry.IP[codecIdx];

                    AddSingleVideoEntry(xmlAddresses, entryName, dialingAddr, entryFilename, entrySpeed);
                    // Each entry is added to both groups under the same member number, then the
                    // number advances once per entry.
                    AddGroupMemberElements(xmlContactsAddress, entryName, "h323", dialingAddr, entryFilename, newGroupMemberIdx);
                    AddGroupMemberElements(xmlSpeedDialAddress, entryName, "h323", dialingAddr, entryFilename, newGroupMemberIdx);
                    newGroupMemberIdx++;
                }
            }

            return newGroupMemberIdx;
        }

        /// <summary>
        /// Produces exactly one entry per speed dial, with all codec addresses joined into a single
        /// dialing string by GenerateAddrStrFromMultiCodecAddr.
        /// </summary>
        private int AddVideoSpeedDialsToXmlWithCanyonSpecificAddrFormat(
            XmlElement xmlAddresses, XmlElement xmlContactsAddress, int grpMemberIndex,
            XmlElement xmlSpeedDialAddress, SpeedDialEntries vidEntriesInfo)
        {
            int vidCount = 0;

            try
            {
                vidCount = Convert.ToInt32(vidEntriesInfo.SpeedDialNum);
            }
            catch { }

            int newGroupMemberIdx = grpMemberIndex;

            for (int idx = 1; idx <= vidCount; idx++)
            {
                SpeedDialEntry entry = vidEntriesInfo.SpeedDials[idx];

                string entHeaderName=null;

                entHeaderName = entry.Name;

                string entrySpeed = null;

                if (entry.speed != null && entry.speed.Length > 0)
                {
                    entrySpeed = entry.speed;
                }
                else
                {
                    entrySpeed = "Auto";
                }

                // Returns null when the array fails the format check, and that null is written as
                // the h323 address.
                string dialingAddress = GenerateAddrStrFromMultiCodecAddr(entry.IP);
                string entryName = entHeaderName;
                string entryFilename = EntryNameToFileName(entryName);
                AddSingleVideoEntry(xmlAddresses, entryName, dialingAddress, entryFilename, entrySpeed);
                AddGroupMemberElements(xmlContactsAddress, entryName, "h323", dialingAddress, entryFilename, newGroupMemberIdx);
                AddGroupMemberElements(xmlSpeedDialAddress, entryName, "h323", dialingAddress, entryFilename, newGroupMemberIdx);
                newGroupMemberIdx++;
            }

            return newGroupMemberIdx;
        }

        /// <summary>
        /// The name and Tel arrays are read in parallel from index 1 to the count, inclusive. Each
        /// pair becomes a phone entry and a "voice" member of both groups.
        /// </summary>
        private int AddAudioSpeedDialsToXml(
            XmlElement xmlAddresses, XmlElement xmlContactsAddress, int grpMemberIndex,
            XmlElement xmlSpeedDialAddress, AudioSDEntries audEntriesInfo)
        {
            int audCount = 0;

            try
            {
                audCount = Convert.ToInt32(audEntriesInfo.AudioSDNum);
            }
            catch { }
            int newGroupMemberIdx = grpMemberIndex;
            for (int idx = 1; idx <= audCount; idx++)
            {
                string entryName = audEntriesInfo.name[idx];
                string entryFilename = this.EntryNameToFileName(entryName);
                string dialString = audEntriesInfo.Tel[idx];
                AddSingleAudioEntry(xmlAddresses, entryName, dialString, entryFilename);
                AddGroupMemberElements(xmlContactsAddress, entryName, "voice", dialString, entryFilename, newGroupMemberIdx);
                AddGroupMemberElements(xmlSpeedDialAddress, entryName, "voice", dialString, entryFilename, newGroupMemberIdx);
                newGroupMemberIdx++;
            }

            return newGroupMemberIdx;
        }

        /// <summary>
        /// The help desk joins only the CONTACTS group, under the index left after all speed dials,
        /// and does not advance it, since it is the final member.
        /// </summary>
        private void AddHelpDeskToXml(
            XmlElement xmlAddresses, XmlElement xmlContactsAddress, int grpMemberIndex,
            string helpDeskNumber)
        {
            // Add help desk line
            string entryName = "Help Desk";
            // Matches what EntryNameToFileName would produce for "Help Desk".
            string entryFilename = "Help_Desk.abk";

            AddSingleAudioEntry(xmlAddresses, entryName, helpDeskNumber, entryFilename);
            AddGroupMemberElements(xmlContactsAddress, entryName, "voice", helpDeskNumber, entryFilename, grpMemberIndex);
        }

        private XmlElement AddElement(XmlElement parent, string name)
        {
            XmlElement xmlChild = xmlDoc.CreateElement(name);
            parent.AppendChild(xmlChild);
            return xmlChild;
        }

        private void AddAttribute(XmlElement element, string name, string value)
        {
            XmlAttribute attr = xmlDoc.CreateAttribute(name);
            attr.Value = value;
            element.Attributes.Append(attr);
        }

        /// <summary>
        /// The uniqueid attribute is the file name, so two entries whose names differ only by
        /// spaces versus underscores get the same id.
        /// </summary>
        private void AddEntryAttributes(XmlElement element, string type, string name, string fileName)
        {
            AddAttribute(element, "type", type);
            AddAttribute(element, "name", name);
            AddAttribute(element, "filename", fileName);
            AddAttribute(element, "uniqueid", fileName);
        }

        private void AddAddressAttributes(XmlElement element, string name, string fileName)
        {
            AddAttribute(element, "filename", fileName);
            // langid is always written as an empty string.
            AddAttribute(element, "langid", "");
            AddAttribute(element, "displayname", name);
            AddAttribute(element, "name", name);
        }

        private void AddContactCategoryElement(XmlElement parent)
        {
            XmlElement xml;
            xml = AddElement(parent, "category");
            AddAttribute(xml, "category", "CONTACTS");
        }

        /// <summary>
        /// Writes the group's name and speed elements; ordered adds order="yes" to the name
        /// element.
        /// </summary>
        private void AddGroupCommonElements(XmlElement parent, string name, string speed, bool ordered)
        {
            XmlElement xml;

            // Add the group name.
            xml = AddElement(parent, "multisitename");
            AddAttribute(xml, "meeting_name", name);
            if (ordered)
            {
                AddAttribute(xml, "order", "yes");
            }

            // Add the group speed.
            xml = AddElement(parent, "multisitespeed");
            AddAttribute(xml, "meeting_speed", speed);
        }

        /// <summary>
        /// Builds entrytype &gt; address &gt; h323 with the dial string and speed, then closes the
        /// address with the CONTACTS category.
        /// </summary>
        private void AddSingleVideoEntry(
            XmlElement parent, string name, string dialString, string uniqueID, string speed)
        {
            XmlElement xml;

            xml = AddElement(parent, "entrytype");
            AddEntryAttributes(xml, "entry", name, uniqueID);

            XmlElement xmlAddress = AddElement(xml, "address");
            AddAddressAttributes(xmlAddress, name, uniqueID);

            XmlElement xmlProtocol = AddElement(xmlAddress, "h323");
            AddAttribute(xmlProtocol, "address", dialString);
            AddAttribute(xmlProtocol, "speed", speed);

            this.AddContactCategoryElement(xmlAddress);
        }

        /// <summary>
        /// Same layout as a video entry, but with a phone element holding only the number, with no
        /// speed.
        /// </summary>
        private void AddSingleAudioEntry(
            XmlElement parent, string name, string dialString, string uniqueID)
        {
            XmlElement xml;

            xml = AddElement(parent, "entrytype");
            AddEntryAttributes(xml, "entry", name, uniqueID);

            XmlElement xmlAddress = AddElement(xml, "address");
            AddAddressAttributes(xmlAddress, name, uniqueID);

            XmlElement xmlProtocol = AddElement(xmlAddress, "phone");
            AddAttribute(xmlProtocol, "number", dialString);

            this.AddContactCategoryElement(xmlAddress);
        }

        /// <summary>
        /// Every element and attribute name carries the member index. For example, index 3 gives
        /// multisitename3 with site_name_3, and mulitsiteprefnumber3 with pref_number_3.
        /// </summary>
        private void AddGroupMemberElements(
            XmlElement parent, string name, string protocol, string address, string uniqueID, int index)
        {
            string strIndex = index.ToString();
            XmlElement xml;

            xml = AddElement(parent, "multisitename" + strIndex);
            AddAttribute(xml, "site_name_" + strIndex, name);

            xml = AddElement(parent, "mulitsitetype" + strIndex);
            // The site and type codes are fixed for every member, whether video, audio or help
            // desk.
            AddAttribute(xml, "site_type_" + strIndex, "2");
            AddAttribute(xml, "type_" + strIndex, "1000");

            xml = AddElement(parent, "mulitsiteprefcalltype" + strIndex);
            AddAttribute(xml, "pref_call_type_" + strIndex, protocol);

            xml = AddElement(parent, "mulitsiteprefnumber" + strIndex);
            AddAttribute(xml, "pref_number_" + strIndex, address);

            xml = AddElement(parent, "multisiteuniqueid" + strIndex);
            AddAttribute(xml, "unique_id_" + strIndex, uniqueID);
        }

        private string EntryNameToFileName(string entryName)
        {
            // Example: "Front Desk" becomes "Front_Desk.abk". Only spaces are replaced.
            return entryName.Replace(" ", "_") + ".abk";
        }

        /// <summary>
        /// Joins codec addresses 1 to 4 with ';' for the single-entry layout. Slot 1 must be
        /// non-empty and the array at most five long; otherwise null is returned. Progress is
        /// written to the console.
        /// </summary>
        private string GenerateAddrStrFromMultiCodecAddr(string[] multiCodecAddr)
        {
            string addrStr = null;

            Console.WriteLine("multiCodecAddr addr length - " + multiCodecAddr.Length);

            if (multiCodecAddr != null
                && multiCodecAddr.Length <= 5
                && multiCodecAddr[1] != null
                && multiCodecAddr[1].Length > 0)
            {
                // The format of the first address decides how every later address is shortened, so
                // mixed formats are not detected per slot.
                SpeedDialDirUtil.SpeeddialDir_AddrFormat backupAddrFormat = SpeedDialDirUtil.SpeeddialDir_AddrFormat.SpeedDialDirConst_Addr_PlainIP;

                if (SpeedDialDirUtil.IsIPPoundExtFormat(multiCodecAddr[1]))
                {
                    backupAddrFormat = SpeedDialDirUtil.SpeeddialDir_AddrFormat.SpeedDialDirConst_Addr_IPPoundExt;
                }
                else if (SpeedDialDirUtil.IsExtAtIPFormat(multiCodecAddr[1]))
                {
                    backupAddrFormat = SpeedDialDirUtil.SpeeddialDir_AddrFormat.SpeedDialDirConst_Addr_ExtAtIP;
                }

                // Appending to the null addrStr yields just the first address.
                addrStr += multiCodecAddr[1];
                Console.WriteLine("addr codec " + 1 + " " + multiCodecAddr[1]);

                // Empty slots are skipped rather than ending the loop, unlike the per-codec
                // layout.
                for (int idx = 2; idx <= 4; idx++)
                {
                    Console.WriteLine("addr codec " + idx + " " + multiCodecAddr[idx]);
                    if (multiCodecAddr[idx] != null && multiCodecAddr[idx].Length > 0)
                    {
                        switch (backupAddrFormat)
                        {
                            case SpeedDialDirUtil.SpeeddialDir_AddrFormat.SpeedDialDirConst_Addr_PlainIP:
                                addrStr += ';' + multiCodecAddr[idx];
                                break;
                            case SpeedDialDirUtil.SpeeddialDir_AddrFormat.SpeedDialDirConst_Addr_IPPoundExt:
                                // For extension formats, only the extension returned by the
                                // SpeedDialDirUtil helper is appended after the ';', not the full
                                // address.
                                addrStr += ';' + SpeedDialDirUtil.ExtractExtFromIPPoundExtFormatStr(multiCodecAddr[idx]);
                                break;
                            case SpeedDialDirUtil.SpeeddialDir_AddrFormat.SpeedDialDirConst_Addr_ExtAtIP:
                                addrStr += ';' + SpeedDialDirUtil.ExtractExtFromExtAtIPFormatStr(multiCodecAddr[idx]);
                                break;
                        }
                    }
                }
            }

            Console.WriteLine("generated addr - " + addrStr);

            return addrStr;
        }
    }
}
