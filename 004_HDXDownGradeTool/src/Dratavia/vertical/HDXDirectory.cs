/*
 * Reads an address-book export given as an XML string, splits any single contact whose H.323
 * address holds several ';'-separated addresses into one contact per address, and writes the
 * result back as XML. initHDXDirectory streams the XML into two lists: SingleEntry contacts, and
 * GroupEntry multisite meetings that hold MultiSiteEntryInfo sites. processHDXDirectory rewrites
 * those lists in place and adds matching sites to every group that references a split contact.
 * exportHDXDirectory then serialises the lists. The calls must run in that order on one instance,
 * because the lists are the only state they share and export builds into the xmlDoc field.
 * Progress at each step is reported through LogEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;

namespace Dratavia.vertical
{
    /// <summary>
    /// Instances keep the parsed lists between calls. A second initHDXDirectory with a non-null
    /// string discards the earlier results and starts from fresh lists.
    /// </summary>
    class HDXDirectory : IHDXDirectory
    {
        /// <summary>
        /// Codes for the address-type element opened most recently during the parse. Attributes
        /// such as address, speed, country_code and number are routed by this code because the same
        /// attribute names appear under several element kinds. The parse starts at 0, which matches
        /// none of these codes, so such attributes seen before any address-type element are
        /// ignored.
        /// </summary>
        private const int addrTypeH323 = 1;
        private const int addrTypeSIP = 2;
        private const int addrTypeISDN = 3;
        private const int addrTypePHONE = 4;
        private const int addrTypeMOBILE = 5;
        private const int addrTypeEMAIL = 6;

        //A list of entries of user entries.
        private List<SingleEntry> singleEntries;
        /// <summary>
        /// Multisite meeting entries. Each one's SITEADDRESSES list keeps its sites in file order,
        /// and export renumbers them from 0.
        /// </summary>
        private List<GroupEntry> groupEntries;
        /// <summary>
        /// Document built by exportHDXDirectory. addAttribute, addChildElement and both export
        /// helpers create their nodes from it, so they work only after export has assigned it.
        /// </summary>
        private XmlDocument xmlDoc;
        /// <summary>
        /// Occurs when a log message is produced.
        /// </summary>
        public event LogEventHandler LogEvent;

        /// <summary>
        /// Wraps the text in LogEventArgs and raises LogEvent synchronously on the calling thread.
        /// The event is invoked directly, so a handler has to be attached before initHDXDirectory
        /// or processHDXDirectory runs.
        /// </summary>
        private void logMessage(string message)
        {
            LogEventArgs e = new LogEventArgs(message);
            LogEvent(this, e);
        }

        /// <summary>
        /// A null string leaves the lists as they were, so processing and export then see the
        /// previous state, or null lists on a fresh instance. Malformed XML surfaces as an
        /// XmlException after the parser has logged it.
        /// </summary>
        public void initHDXDirectory(string xmlDirStr)
        {
            if (xmlDirStr != null)
            {
                StringReader strReader = new StringReader(xmlDirStr);
                XmlTextReader reader = new System.Xml.XmlTextReader(strReader);
                // Clearing the resolver stops the reader from fetching any external DTD or entity
                // that the document references.
                reader.XmlResolver = null;

                // The lists are created just before parsing so that entries from an earlier call
                // are not mixed into the new result.
                singleEntries = new List<SingleEntry>();
                groupEntries = new List<GroupEntry>();
                parseXmlStrToHDXDirectory(reader);
                // The counts are logged before any splitting, so they describe the input as it was
                // read.
                logMessage("HDXDirectory group count - " + groupEntries.Count);
                logMessage("HDXDirectory entry count - " + singleEntries.Count);
            }
        }

        /// <summary>
        /// Walks the XML as a forward-only stream and keeps at most one open single entry, one open
        /// group entry and one open site at a time. An entrytype element stores the current entry,
        /// and later attribute values fill whichever object is open. The result therefore depends
        /// on attributes arriving in the order exportHDXDirectory writes them. Anything still open
        /// when the stream ends is stored after the loop.
        /// </summary>
        private void parseXmlStrToHDXDirectory(XmlTextReader reader)
        {
            logMessage("HDXDirectory parseXmlStrToHDXDirectory");
 
            try
            {
                if (reader != null)
                {
                    // At most one of these two is non-null at a time, because only a type
                    // attribute creates them and entrytype clears both. Most attribute branches
                    // test both and write into whichever exists.
                    SingleEntry singleEntry = null;
                    GroupEntry groupEntry = null;
                    MultiSiteEntryInfo siteEntryInfo = null;

                    // Holds the last address-type element seen. It is not cleared at entrytype, so
                    // it carries into the next entry until another address-type element appears.
                    int addrType = 0;

                    // Read returns false at the end of input. An XmlException from malformed input
                    // leaves the loop at once and skips the final flush below.
                    while (reader.Read())
                    {
                        System.Xml.XmlNodeType nType = reader.NodeType;

                        switch (nType)
                        {
                            case System.Xml.XmlNodeType.Element: // The node is an element.

                                // Element names are logged as opening tags. Together with the
                                // attribute, text and end-tag logging below, this gives a rough
                                // echo of the whole input.
                                logMessage("<" + reader.Name);
                                // Each entrytype element starts a new entry: the entry built so
                                // far is stored first, then every open object is cleared.
                                // siteEntryInfo is cleared without being stored, which relies on
                                // the group's category attribute, written after its sites, having
                                // stored it already. The element's own type attribute, read in the
                                // loop below, then creates the replacement.
                                if (reader.Name.Equals("entrytype"))
                                {
                                    if (singleEntry != null)
                                    {
                                        this.singleEntries.Add(singleEntry);
                                    }
                                    if (groupEntry != null)
                                    {
                                        this.groupEntries.Add(groupEntry);
                                    }
                                    singleEntry = null;
                                    groupEntry = null;
                                    siteEntryInfo = null;
                                }
                                else if (reader.Name.Equals("h323"))
                                {
                                    // The address-type elements only set addrType here. Their
                                    // attributes, like those of every other element, are handled
                                    // in the shared attribute loop that follows.
                                    addrType = addrTypeH323;
                                }
                                else if (reader.Name.Equals("sip"))
                                {
                                    addrType = addrTypeSIP;
                                }
                                else if (reader.Name.Equals("isdn"))
                                {
                                    addrType = addrTypeISDN;
                                }
                                else if (reader.Name.Equals("phone"))
                                {
                                    addrType = addrTypePHONE;
                                }
                                else if (reader.Name.Equals("mobile"))
                                {
                                    addrType = addrTypeMOBILE;
                                }
                                else if (reader.Name.Equals("email"))
                                {
                                    addrType = addrTypeEMAIL;
                                }

                                // MoveToNextAttribute steps through the current element's
                                // attributes and returns false after the last one. Inside the
                                // loop, reader.Name and reader.Value refer to the attribute rather
                                // than the element.
                                while (reader.MoveToNextAttribute()) // Read the attributes.
                                {
                                    logMessage(" " + reader.Name + "='" + reader.Value + "'");
                                    if (reader.Name.Equals("type"))
                                    {
                                        // Only the values entry and group create an object. Any
                                        // other type value leaves nothing open, so the attributes
                                        // that follow are dropped until the next entrytype.
                                        if (reader.Value.Equals("entry"))
                                        {
                                            singleEntry = new SingleEntry();
                                            singleEntry.TYPE = reader.Value;
                                        }
                                        else if (reader.Value.Equals("group"))
                                        {
                                            groupEntry = new GroupEntry();
                                            // The list is allocated here because GroupEntry does
                                            // not initialise it, and the site-storing branches
                                            // below add to it.
                                            groupEntry.SITEADDRESSES = new List<MultiSiteEntryInfo>();
                                            groupEntry.TYPE = reader.Value;
                                        }
                                    }
                                    else if (reader.Name.Equals("name"))
                                    {
                                        // Exported data carries name on both entrytype and its
                                        // address child, so the later one is kept. Export writes
                                        // the same value to both.
                                        if (singleEntry != null)
                                        {
                                            singleEntry.NAME = reader.Value;
                                        }
                                        if (groupEntry != null)
                                        {
                                            groupEntry.NAME = reader.Value;
                                        }
                                    }
                                    else if (reader.Name.Equals("filename"))
                                    {
                                        if (singleEntry != null)
                                        {
                                            singleEntry.FILENAME = reader.Value;
                                        }
                                        if (groupEntry != null)
                                        {
                                            groupEntry.FILENAME = reader.Value;
                                        }
                                    }
                                    else if (reader.Name.Equals("uniqueid"))
                                    {
                                        if (singleEntry != null)
                                        {
                                            singleEntry.UNIQUEID = reader.Value;
                                        }
                                        if (groupEntry != null)
                                        {
                                            groupEntry.UNIQUEID = reader.Value;
                                        }
                                    }
                                    else if (reader.Name.Equals("langid"))
                                    {
                                        if (singleEntry != null)
                                        {
                                            singleEntry.LANGID = reader.Value;
                                        }
                                        if (groupEntry != null)
                                        {
                                            groupEntry.LANGID = reader.Value;
                                        }
                                    }
                                    else if (reader.Name.Equals("displayname"))
                                    {
                                        if (singleEntry != null)
                                        {
                                            singleEntry.DISPLAYNAME = reader.Value;
                                        }
                                        if (groupEntry != null)
                                        {
                                            groupEntry.DISPLAYNAME = reader.Value;
                                        }
                                    }
                                    else if (reader.Name.Equals("address"))
                                    {
                                        // Only H.323, SIP and email keep an address attribute. For
                                        // ISDN, phone and mobile it is ignored.
                                        switch (addrType)
                                        {
                                            case addrTypeH323:
                                                if (singleEntry != null)
                                                {
                                                    singleEntry.H323ADDRESS = reader.Value;
                                                }
                                                break;
                                            case addrTypeSIP:
                                                if (singleEntry != null)
                                                {
                                                    singleEntry.SIPADDRESS = reader.Value;
                                                }
                                                break;
                                            case addrTypeEMAIL:
                                                if (singleEntry != null)
                                                {
                                                    singleEntry.EMAILADDRESS = reader.Value;
                                                }
                                                break;
                                        }
                                    }
                                    else if (reader.Name.Equals("speed"))
                                    {
                                        // Speed is kept for H.323, ISDN and SIP. Phone and mobile
                                        // speeds fall through the switch and are dropped.
                                        switch (addrType)
                                        {
                                            case addrTypeH323:
                                                if (singleEntry != null)
                                                {
                                                    singleEntry.H323SPEED = reader.Value;
                                                }
                                                break;
                                            case addrTypeISDN:
                                                if (singleEntry != null)
                                                {
                                                    singleEntry.ISDNSPEED = reader.Value;
                                                }
                                                break;
                                            case addrTypeSIP:
                                                if (singleEntry != null)
                                                {
                                                    singleEntry.SIPSPEED = reader.Value;
                                                }
                                                break;
                                            case addrTypeEMAIL:
                                                // An email address has no speed field.
                                                break;
                                        }
                                    }
                                    else if (reader.Name.Equals("country_code"))
                                    {
                                        // Country and area codes are stored only for ISDN, phone
                                        // and mobile. The empty H.323, SIP and email cases skip
                                        // them.
                                        switch (addrType)
                                        {
                                            case addrTypeH323:
                                                break;
                                            case addrTypeSIP:
                                                break;
                                            case addrTypeISDN:
                                                if (singleEntry != null)
                                                {
                                                    singleEntry.ISDNCOUNTRYCODE = reader.Value;
                                                }
                                                break;
                                            case addrTypePHONE:
                                                if (singleEntry != null)
                                                {
                                                    singleEntry.PHONECOUNTRYCODE = reader.Value;
                                                }
                                                break;
                                            case addrTypeMOBILE:
                                                if (singleEntry != null)
                                                {
                                                    singleEntry.MOBILECOUNTRYCODE = reader.Value;
                                                }
                                                break;
                                            case addrTypeEMAIL:
                                                break;
                                        }
                                    }
                                    else if (reader.Name.Equals("area_code"))
                                    {
                                        // Uses the same routing as country_code, so each of ISDN,
                                        // phone and mobile keeps its own area code.
                                        switch (addrType)
                                        {
                                            case addrTypeH323:
                                                break;
                                            case addrTypeSIP:
                                                break;
                                            case addrTypeISDN:
                                                if (singleEntry != null)
                                                {
                                                    singleEntry.ISDNAREACODE = reader.Value;
                                                }
                                                break;
                                            case addrTypePHONE:
                                                if (singleEntry != null)
                                                {
                                                    singleEntry.PHONEAREACODE = reader.Value;
                                                }
                                                break;
                                            case addrTypeMOBILE:
                                                if (singleEntry != null)
                                                {
                                                    singleEntry.MOBILEAREACODE = reader.Value;
                                                }
                                                break;
                                            case addrTypeEMAIL:
                                                break;
                                        }

                                    }
                                    else if (reader.Name.Equals("number"))
                                    {
                                        // number is stored for phone and mobile only. An ISDN
                                        // number arrives as numberA and is handled in its own
                                        // branch below.
                                        switch (addrType)
                                        {
                                            case addrTypeH323:
                                                break;
                                            case addrTypeSIP:
                                                break;
                                            case addrTypeISDN:
                                                break;
                                            case addrTypePHONE:
                                                if (singleEntry != null)
                                                {
                                                    singleEntry.PHONENUMBER = reader.Value;
                                                }
                                                break;
                                            case addrTypeMOBILE:
                                                if (singleEntry != null)
                                                {
                                                    singleEntry.MOBILENUMBER = reader.Value;
                                                }
                                                break;
                                            case addrTypeEMAIL:
                                                break;
                                        }
                                    }
                                    else if ((reader.Name.Equals("ip_extension")) && (singleEntry != null))
                                    {
                                        // ip_extension and numberA are not routed by addrType,
                                        // because each one appears under a single element kind.
                                        singleEntry.H323IPEXTENSION = reader.Value;
                                    }
                                    else if ((reader.Name.Equals("numberA")) && (singleEntry != null))
                                    {
                                        singleEntry.ISDNNUMBERA = reader.Value;
                                    }
                                    else if (reader.Name.Equals("category"))
                                    {
                                        if (singleEntry != null)
                                        {
                                            singleEntry.CATEGORY = reader.Value;
                                        }
                                        if (groupEntry != null)
                                        {
                                            groupEntry.CATEGORY = reader.Value;
                                        }
                                        
                                        // Export writes category as a group's last attribute,
                                        // after all its sites, so here it also closes the site
                                        // still being filled. A copy is stored and siteEntryInfo
                                        // is cleared so that the same site is not added twice.
                                        if ((groupEntry != null) && (siteEntryInfo != null))
                                        {
                                            groupEntry.SITEADDRESSES.Add((MultiSiteEntryInfo)siteEntryInfo.Clone());
                                            siteEntryInfo = null;
                                        }
                                    }
                                    else if ((reader.Name.Equals("meeting_name")) && (groupEntry != null))
                                    {
                                        // meeting_name, order and meeting_speed come from the
                                        // group's multisitename and multisitespeed elements. They
                                        // are ignored when no group is open.
                                        groupEntry.MEETINGNAME = reader.Value;
                                    }
                                    else if ((reader.Name.Equals("order")) && (groupEntry != null))
                                    {
                                        groupEntry.MEETINGSITEORDERED = reader.Value;
                                    }
                                    else if ((reader.Name.Equals("meeting_speed")) && (groupEntry != null))
                                    {
                                        groupEntry.MEETINGSPEED = reader.Value;
                                    }
                                    else if (reader.Name.StartsWith("site_name_"))
                                    {
                                        // A site_name_N attribute begins a new site, and any site
                                        // already open is stored first. The numeric suffix is
                                        // never parsed, so sites keep the order they appear in,
                                        // whatever their numbers.
                                        if ((siteEntryInfo != null) && (groupEntry != null))
                                        {
                                            groupEntry.SITEADDRESSES.Add((MultiSiteEntryInfo)siteEntryInfo.Clone());
                                            siteEntryInfo = null;
                                        }
                                        siteEntryInfo = new MultiSiteEntryInfo();
                                        siteEntryInfo.SITENAME = reader.Value;
                                    }
                                    else if ((reader.Name.StartsWith("site_type_")) && (siteEntryInfo != null))
                                    {
                                        // Site attributes are matched by prefix, so any numeric
                                        // suffix works. They are ignored when no site_name_
                                        // attribute has opened a site.
                                        siteEntryInfo.SITETYPE = reader.Value;
                                    }
                                    else if ((reader.Name.StartsWith("type_")) && (siteEntryInfo != null))
                                    {
                                        // The exact type test at the top of the loop does not
                                        // catch type_N, because Equals compares the whole name.
                                        siteEntryInfo.SITESUBTYPE = reader.Value;
                                    }
                                    else if ((reader.Name.StartsWith("pref_call_type_")) && (siteEntryInfo != null))
                                    {
                                        siteEntryInfo.PREFCALLTYPE = reader.Value;
                                    }
                                    else if ((reader.Name.StartsWith("pref_number_")) && (siteEntryInfo != null))
                                    {
                                        siteEntryInfo.PREFCALLNUMBER = reader.Value;
                                    }
                                    else if ((reader.Name.StartsWith("server_addr_")) && (siteEntryInfo != null))
                                    {
                                        siteEntryInfo.SERVERADDR = reader.Value;
                                    }
                                    else if ((reader.Name.StartsWith("unique_id_")) && (siteEntryInfo != null))
                                    {
                                        siteEntryInfo.UNIQUEID = reader.Value;
                                    }
                                    else if ((reader.Name.StartsWith("commUniqueId_")) && (siteEntryInfo != null))
                                    {
                                        siteEntryInfo.COMMUNIQUEID = reader.Value;
                                    }
                                }
                                break;
                            // Text and end-element nodes carry no directory data and are only
                            // logged. Other node kinds, such as comments or the declaration, fall
                            // through the switch untouched.
                            case System.Xml.XmlNodeType.Text: //Display the text in each element.
                                logMessage(reader.Value);
                                break;
                            case System.Xml.XmlNodeType.EndElement: //Display the end of the element.
                                logMessage("</" + reader.Name + ">");
                                break;
                        }
                    }
                    // Stores whatever is still open at the end of input, because the last entry
                    // has no following entrytype to trigger the store. The last site is added here
                    // only if no category attribute closed it first.
                    if ((siteEntryInfo != null) && (groupEntry != null))
                    {
                         groupEntry.SITEADDRESSES.Add((MultiSiteEntryInfo)siteEntryInfo.Clone());           
                    }
                    if (singleEntry != null)
                    {
                        this.singleEntries.Add(singleEntry);
                    }
                    if (groupEntry != null)
                    {
                        this.groupEntries.Add(groupEntry);
                    }

                }
            }
            catch (System.Xml.XmlException)
            {
                // A broken export fails the run, so a partial directory is never imported.
                logMessage("HDXDirectory XML Parsing exception.");
                throw;
            }
        }

        /// <summary>
        /// Public entry point for the split step. Call it after initHDXDirectory and before
        /// exportHDXDirectory.
        /// </summary>
        public void processHDXDirectory()
        {
            performHDXDirectoryDownGrade();
        }

        /// <summary>
        /// Splits every single entry whose H.323 address lists several addresses, and nothing
        /// happens unless both lists are non-empty. The loop reads singleEntries.Count on each
        /// pass, so entries appended during the loop are visited too. Their addresses contain no
        /// ';', so they are not split again.
        /// </summary>
        private void performHDXDirectoryDownGrade()
        {
            
            if ((singleEntries != null) && (singleEntries.Count > 0) && (groupEntries != null) && (groupEntries.Count > 0))
            {
                for (int index = 0; index < singleEntries.Count; index++)
                {
                    SingleEntry oneEntry = singleEntries.ElementAt(index);
                    // Yields null for an empty address and a one-element array when there is no
                    // ';'. The length test below leaves both cases untouched.
                    string[] addrList = splitCombinedAddress(oneEntry);

                    if ((addrList != null) && (addrList.Length > 1))
                    {
                        List<SingleEntry> newAddedEntries = new List<SingleEntry>();
                        // The original keeps only the first address. Its UNIQUEID and FILENAME
                        // stay the same, so groups and files that reference it still match.
                        oneEntry.H323ADDRESS = addrList[0];

                        for (int addrIndex = 0; addrIndex < addrList.Length; addrIndex++)
                        {
                            SingleEntry cloneEntry = (SingleEntry)oneEntry.Clone();

                            cloneEntry.H323ADDRESS = addrList[addrIndex];
                            // Names get a 1-based suffix with no separator, so 'Room A' becomes
                            // 'Room A1', 'Room A2' and so on. DISPLAYNAME gets the same suffix,
                            // but only when it is non-empty.
                            cloneEntry.NAME = cloneEntry.NAME + (addrIndex + 1);
                            if ((cloneEntry.DISPLAYNAME != null) && (cloneEntry.DISPLAYNAME.Length > 0))
                            {
                                cloneEntry.DISPLAYNAME = cloneEntry.DISPLAYNAME + (addrIndex + 1);
                            }
                            if (addrIndex == 0)
                            {
                                logMessage("HDXDirectory newly renamed entry uniqueid - " + cloneEntry.UNIQUEID);
                                logMessage("HDXDirectory newly renamed entry name - " + cloneEntry.NAME);
                            }
                            // Clones after the first need their own identity. UNIQUEID and
                            // FILENAME both become the suffixed name with spaces replaced by
                            // underscores plus '.abk', for example 'Room_A2.abk'. Clone 0 keeps
                            // the original's values.
                            if (addrIndex > 0)
                            {
                                cloneEntry.UNIQUEID = cloneEntry.NAME.Replace(" ", "_") + ".abk";
                                cloneEntry.FILENAME = cloneEntry.NAME.Replace(" ", "_") + ".abk";
                                logMessage("HDXDirectory newly created entry uniqueid - " + cloneEntry.UNIQUEID);
                                logMessage("HDXDirectory newly created entry name - " + cloneEntry.NAME);
                            }
                            newAddedEntries.Add(cloneEntry);
                        }

                        // Groups are updated before the clones are appended, using the full clone
                        // list. Each group that references the original's UNIQUEID therefore gets
                        // one site per address.
                        for (int grpIndex = 0; grpIndex < groupEntries.Count; grpIndex++)
                        {
                            updateGroupEntry(newAddedEntries, groupEntries.ElementAt(grpIndex));
                        }
                        // Add the newly created entries into the directory.
                        for (int addIndex = 1; addIndex < newAddedEntries.Count; addIndex++)
                        {
                            singleEntries.Add(newAddedEntries.ElementAt(addIndex));
                        }

                        // Update the entry name.
                        oneEntry.NAME = newAddedEntries.ElementAt(0).NAME;
                    }

                }
            }

        }


        /// <summary>
        /// Finds the first site in the group whose UNIQUEID equals that of splitedEntries[0], the
        /// renamed original, and rewrites that site to the first address and name. Each further
        /// split entry becomes a copy of that site with its own number, unique id and name, so it
        /// inherits the site type, call type, server address and commUniqueId. A group with no
        /// matching site is left unchanged, and only the first match is handled.
        /// </summary>
        private void updateGroupEntry(List<SingleEntry> splitedEntries, GroupEntry groupEntry)
        {
            if (groupEntry != null)
            {
                logMessage("HDXDirectory updateGroupEntry  group name " + groupEntry.NAME);
                // Check whether the entry is member of the RMX conference.
                bool found = false;
                int index = 0;
                // When found is true, index stays on the matching site after the loop. When
                // nothing matches, index ends at the count and is not used.
                for (index = 0; index < groupEntry.SITEADDRESSES.Count; index++)
                {
                    if (splitedEntries.ElementAt(0).UNIQUEID.Equals(groupEntry.SITEADDRESSES.ElementAt(index).UNIQUEID))
                    {
                        found = true;
                        break;
                    }
                }

                if (found)
                {
                    // The matched site now dials the first split address and shows the renamed
                    // original's name.
                    groupEntry.SITEADDRESSES.ElementAt(index).PREFCALLNUMBER = splitedEntries.ElementAt(0).H323ADDRESS;
                    groupEntry.SITEADDRESSES.ElementAt(index).SITENAME = splitedEntries.ElementAt(0).NAME;
          
                    for (int addIndex = 1; addIndex < splitedEntries.Count; addIndex++)
                    {
                        // Each copy starts from the matched site, which already holds the first
                        // address. The three assignments below replace everything that differs for
                        // this split entry.
                        MultiSiteEntryInfo clonedSiteInfo = (MultiSiteEntryInfo)(groupEntry.SITEADDRESSES.ElementAt(index).Clone());
                        clonedSiteInfo.PREFCALLNUMBER = splitedEntries.ElementAt(addIndex).H323ADDRESS;
                        clonedSiteInfo.UNIQUEID = splitedEntries.ElementAt(addIndex).UNIQUEID;
                        clonedSiteInfo.SITENAME = splitedEntries.ElementAt(addIndex).NAME;
                        // The copies follow the matched site in split order: appended when it is
                        // last in the list, otherwise inserted right after it.
                        if (index == groupEntry.SITEADDRESSES.Count - 1)
                        {
                            groupEntry.SITEADDRESSES.Add(clonedSiteInfo);
                        }
                        else
                        {
                            // Trace for sites [A, B] with B matched (index 1) and three split
                            // entries: the first copy is appended, giving [A, B, C1]. B is then no
                            // longer last, so the second copy goes to Insert(3), which equals
                            // Count and so appends, giving [A, B, C1, C2]. With A matched in [A,
                            // B], the copies go to positions 1 and 2, giving [A, C1, C2, B].
                            groupEntry.SITEADDRESSES.Insert(index + addIndex, clonedSiteInfo);
                        }
                    }
                }

            }
        }

        private string[] splitCombinedAddress(SingleEntry entry)
        {
            string[] addrList = null;
            if (entry != null)
            {
                string address = entry.H323ADDRESS;

                if ((address != null) && (address.Length > 0))
                {
                    addrList = address.Split(';');

                    // A single address needs no rebuilding, so the one-element array is returned
                    // and the caller skips it.
                    if (addrList.Length > 1)
                    {
                        string[] splittedAddr = splitIPandExtPart(addrList[0]);

                        // The length test leaves the parts as split when the first part has
                        // neither separator, or holds more than one of the separator it uses, such
                        // as 'a#b#c'.
                        if ((splittedAddr != null) && (splittedAddr.Length == 2))
                        {
                            // '#' is tested first to match splitIPandExtPart, which also tries '#'
                            // before '@'. In the '#' form the shared part goes in front of each
                            // later part; in the '@' form it goes after.
                            if (addrList[0].Contains("#"))
                            {
                                for (int index = 1; index < addrList.Length; index++)
                                {
                                    addrList[index] = splittedAddr[0] + "#" + addrList[index];
                                }
                            }
                            else if (addrList[0].Contains("@"))
                            {
                                for (int index = 1; index < addrList.Length; index++)
                                {
                                    addrList[index] = addrList[index] + "@" + splittedAddr[0];
                                }
                            }
                        }
                    }
                }
            }

            return addrList;
        }

        private string[] splitIPandExtPart(string addr)
        {
            string[] splittedAddr = null;
            if (addr != null)
            {
                splittedAddr = addr.Split('#');
                if (splittedAddr.Length == 1)
                {
                    splittedAddr = addr.Split('@');
                    if (splittedAddr.Length == 2)
                    {
                        string tempStr = splittedAddr[1];
                        splittedAddr[1] = splittedAddr[0];
                        splittedAddr[0] = tempStr;
                    }
                }
            }
            return splittedAddr;
        }

        /// <summary>
        /// Returns null when either list is null or empty, so a directory with no groups produces
        /// no output. Otherwise each call builds a new document with all single entries first, then
        /// all groups, under one addresses root.
        /// </summary>
        public string exportHDXDirectory()
        {
            string collectedStr = null;

            if ((singleEntries != null) && (singleEntries.Count > 0) && (groupEntries != null) && (groupEntries.Count > 0))
            {
                // Stored in the field because the helper methods create their nodes from this
                // document. A node created by another XmlDocument could not be appended to it.
                this.xmlDoc = new System.Xml.XmlDocument();
                XmlDeclaration xmldecl;
                // The declaration names version 1.0 and has no encoding or standalone attribute.
                xmldecl = xmlDoc.CreateXmlDeclaration("1.0", null, null);
                xmlDoc.AppendChild(xmldecl);

                XmlElement rooNode = xmlDoc.CreateElement("addresses");
                xmlDoc.AppendChild(rooNode);

                for (int index = 0; index < singleEntries.Count; index++)
                {
                    rooNode.AppendChild(exportSingleEntry(singleEntries.ElementAt(index)));
                }

                for (int index = 0; index < groupEntries.Count; index++)
                {
                    rooNode.AppendChild(exportGroupEntry(groupEntries.ElementAt(index)));
                }

                // With Indentation set to 0, Indented formatting still starts each element on its
                // own line but writes no indent characters.
                StringWriter sw = new StringWriter();
                XmlTextWriter xw = new XmlTextWriter(sw);
                xw.Formatting = Formatting.Indented;
                xw.IndentChar = '\t';
                xw.Indentation = 0;
                xmlDoc.WriteTo(xw);

                collectedStr = sw.ToString();

            }
            return collectedStr;
        }

        /// <summary>
        /// Writes the entry in the layout the parser reads back: an entrytype element with type,
        /// name, filename and uniqueid, plus an address child that repeats filename and name and
        /// adds langid and displayname. Each address-type child is written only when its key value
        /// is non-empty, while the category child is always written. Returns null for a null entry.
        /// </summary>
        private XmlElement exportSingleEntry(SingleEntry entry)
        {
            XmlElement returnedElem = null;
            if (entry != null)
            {
                XmlElement rooNode = xmlDoc.CreateElement("entrytype");

                this.addAttribute(rooNode, "type", entry.TYPE);
                this.addAttribute(rooNode, "name", entry.NAME);
                this.addAttribute(rooNode, "filename", entry.FILENAME);
                this.addAttribute(rooNode, "uniqueid", entry.UNIQUEID);

                XmlElement addressNode = this.addChildElement(rooNode, "address");
                this.addAttribute(addressNode, "filename", entry.FILENAME);
                this.addAttribute(addressNode, "langid", entry.LANGID);
                this.addAttribute(addressNode, "displayname", entry.DISPLAYNAME);
                this.addAttribute(addressNode, "name", entry.NAME);

                // <h323 address="1005" speed="768" />
                if (((entry.H323ADDRESS != null) && (entry.H323ADDRESS.Length > 0)) || ((entry.H323IPEXTENSION != null) && (entry.H323IPEXTENSION.Length > 0)))
                {
                    // The h323 element appears when either the address or the extension is set,
                    // and each of those two attributes only when it is non-empty. Speed is written
                    // in either case.
                    XmlElement h323Node = this.addChildElement(addressNode, "h323");
                    if ((entry.H323ADDRESS != null) && (entry.H323ADDRESS.Length > 0))
                    {
                        this.addAttribute(h323Node, "address", entry.H323ADDRESS);
                    }
                    if ((entry.H323IPEXTENSION != null) && (entry.H323IPEXTENSION.Length > 0))
                    {
                        this.addAttribute(h323Node, "ip_extension", entry.H323IPEXTENSION);
                    }
                    this.addAttribute(h323Node, "speed", entry.H323SPEED);
                }
                if ((entry.SIPADDRESS != null) && (entry.SIPADDRESS.Length > 0))
                {
                    XmlElement sipNode = this.addChildElement(addressNode, "sip");
                    this.addAttribute(sipNode, "address", entry.SIPADDRESS);
                    this.addAttribute(sipNode, "speed", entry.SIPSPEED);
                }
                // The isdn element is keyed on numberA. Codes, extension and speed are written
                // with it whatever their values.
                if ((entry.ISDNNUMBERA != null) && (entry.ISDNNUMBERA.Length > 0))
                {
                    XmlElement isdnNode = this.addChildElement(addressNode, "isdn");
                    this.addAttribute(isdnNode, "country_code", entry.ISDNCOUNTRYCODE);
                    this.addAttribute(isdnNode, "area_code", entry.ISDNAREACODE);
                    this.addAttribute(isdnNode, "numberA", entry.ISDNNUMBERA);
                    this.addAttribute(isdnNode, "isdn_extension", entry.ISDNEXT);
                    this.addAttribute(isdnNode, "speed", entry.ISDNSPEED);
                }
                // Phone and mobile elements are keyed on their number, and their country and area
                // codes are written along with it.
                if ((entry.PHONENUMBER != null) && (entry.PHONENUMBER.Length > 0))
                {
                    XmlElement phoneNode = this.addChildElement(addressNode, "phone");
                    this.addAttribute(phoneNode, "country_code", entry.PHONECOUNTRYCODE);
                    this.addAttribute(phoneNode, "area_code", entry.PHONEAREACODE);
                    this.addAttribute(phoneNode, "number", entry.PHONENUMBER);
                }
                if ((entry.MOBILENUMBER != null) && (entry.MOBILENUMBER.Length > 0))
                {
                    XmlElement mobileNode = this.addChildElement(addressNode, "mobile");
                    this.addAttribute(mobileNode, "country_code", entry.MOBILECOUNTRYCODE);
                    this.addAttribute(mobileNode, "area_code", entry.MOBILEAREACODE);
                    this.addAttribute(mobileNode, "number", entry.MOBILENUMBER);
                }
                if ((entry.EMAILADDRESS != null) && (entry.EMAILADDRESS.Length > 0))
                {
                    XmlElement emailNode = this.addChildElement(addressNode, "email");
                    this.addAttribute(emailNode, "address", entry.EMAILADDRESS);
                }
                //<category category="favorite" />
                XmlElement categoryNode = this.addChildElement(addressNode, "category");
                this.addAttribute(categoryNode, "category", entry.CATEGORY);

                returnedElem = rooNode;
            }

            return returnedElem;
        }


        /// <summary>
        /// Writes a group with the same entrytype and address header as a single entry, followed by
        /// the meeting name with an optional order, the meeting speed, the sites and finally
        /// category. Category must stay last, because on reading the category attribute is what
        /// stores the final site.
        /// </summary>
        private XmlElement exportGroupEntry(GroupEntry entry)
        {
            XmlElement returnedElem = null;
            if (entry != null)
            {
                XmlElement rooNode = xmlDoc.CreateElement("entrytype");
                this.addAttribute(rooNode, "type", entry.TYPE);
                this.addAttribute(rooNode, "name", entry.NAME);
                this.addAttribute(rooNode, "filename", entry.FILENAME);
                this.addAttribute(rooNode, "uniqueid", entry.UNIQUEID);

                XmlElement addressNode = this.addChildElement(rooNode, "address");
                this.addAttribute(addressNode, "filename", entry.FILENAME);
                this.addAttribute(addressNode, "langid", entry.LANGID);
                this.addAttribute(addressNode, "displayname", entry.DISPLAYNAME);
                this.addAttribute(addressNode, "name", entry.NAME);

                XmlElement multisiteNameElem = this.addChildElement(addressNode, "multisitename");
                this.addAttribute(multisiteNameElem, "meeting_name", entry.MEETINGNAME);
                if ((entry.MEETINGSITEORDERED != null) && (entry.MEETINGSITEORDERED.Length > 0))
                {
                     this.addAttribute(multisiteNameElem, "order", entry.MEETINGSITEORDERED);
                }

                XmlElement multisiteSpeedElem = this.addChildElement(addressNode, "multisitespeed");
                this.addAttribute(multisiteSpeedElem, "meeting_speed", entry.MEETINGSPEED);

                if ((entry.SITEADDRESSES != null) && (entry.SITEADDRESSES.Count > 0))
                {
                    int realSiteCount = 0;

                    for (int index = 0; index < entry.SITEADDRESSES.Count; index++)
                    {
                        MultiSiteEntryInfo oneSiteInfo = entry.SITEADDRESSES.ElementAt(index);
                        // Sites whose SITETYPE is '-1' are left out, and realSiteCount numbers
                        // only the sites actually written. Suffixes therefore stay consecutive:
                        // sites typed '1', '-1', '2' are written with suffixes 0 and 1.
                        if ((oneSiteInfo != null) && (!oneSiteInfo.SITETYPE.Equals("-1")))
                        {
                            // Create site name item.
                            XmlElement multisiteNameElem1 = this.addChildElement(addressNode, "multisitename" + realSiteCount);
                            // site_name_N is written before the other site attributes because the
                            // parser opens a new site on that attribute and attaches the following
                            // ones to it.
                            this.addAttribute(multisiteNameElem1, "site_name_" + realSiteCount, oneSiteInfo.SITENAME);

                            // Create site type item.
                            XmlElement multisiteTypeElem = this.addChildElement(addressNode, "mulitsitetype" + realSiteCount);
                            this.addAttribute(multisiteTypeElem, "site_type_" + realSiteCount, oneSiteInfo.SITETYPE);
                            this.addAttribute(multisiteTypeElem, "type_" + realSiteCount, oneSiteInfo.SITESUBTYPE);

                            // Create pref call type item.
                            XmlElement multisitePrefCallTypeElem = this.addChildElement(addressNode, "mulitsiteprefcalltype" + realSiteCount);
                            this.addAttribute(multisitePrefCallTypeElem, "pref_call_type_" + realSiteCount, oneSiteInfo.PREFCALLTYPE);

                            // Create pref call number item.
                            XmlElement multisitePrefCallNumberElem = this.addChildElement(addressNode, "mulitsiteprefnumber" + realSiteCount);
                            this.addAttribute(multisitePrefCallNumberElem, "pref_number_" + realSiteCount, oneSiteInfo.PREFCALLNUMBER);

                            // Create server address item.
                            if ((oneSiteInfo.SERVERADDR != null) && (oneSiteInfo.SERVERADDR.Length > 0))
                            {
                                // The server address and commUniqueId elements are omitted when
                                // empty. Every other site element is always written.
                                XmlElement multisiteServerAddrElem = this.addChildElement(addressNode, "mulitsiteserveraddress" + realSiteCount);
                                this.addAttribute(multisiteServerAddrElem, "server_addr_" + realSiteCount, oneSiteInfo.SERVERADDR);
                            }

                            // Create unique ID item.
                            XmlElement multisiteUniqeIdElem = this.addChildElement(addressNode, "multisiteuniqueid" + realSiteCount);
                            this.addAttribute(multisiteUniqeIdElem, "unique_id_" + realSiteCount, oneSiteInfo.UNIQUEID);


                            // Create commUniqueId item.
                            if ((oneSiteInfo.COMMUNIQUEID != null) && (oneSiteInfo.COMMUNIQUEID.Length > 0))
                            {
                                XmlElement multiCommUniqeIdElem = this.addChildElement(addressNode, "multisitecommuniqueid" + realSiteCount);
                                this.addAttribute(multiCommUniqeIdElem, "commUniqueId_" + realSiteCount, oneSiteInfo.COMMUNIQUEID);
                            }
                            // Incremented only for written sites, which keeps the suffixes free of
                            // gaps.
                            realSiteCount++;
                        }
                    }
                }

                //<category category="favorite" />
                XmlElement categoryNode = this.addChildElement(addressNode, "category");
                this.addAttribute(categoryNode, "category", entry.CATEGORY);

                returnedElem = rooNode;
            }

            return returnedElem;
        }

        /// <summary>
        /// Creates the attribute from xmlDoc, sets its value and appends it to the element. The
        /// element is returned for chaining, although the callers here ignore it.
        /// </summary>
        private XmlElement addAttribute(XmlElement elem, string name, string value)
        {
            XmlAttribute tmpAttr = this.xmlDoc.CreateAttribute(name);
            tmpAttr.Value = value;
            elem.Attributes.Append(tmpAttr);
            return elem;
        }


        /// <summary>
        /// Creates the element from xmlDoc, appends it as the parent's last child and returns the
        /// child, so callers can add attributes to the new element.
        /// </summary>
        private XmlElement addChildElement(XmlElement parentElem, string childName)
        {
            XmlElement childNode = this.xmlDoc.CreateElement(childName);
            parentElem.AppendChild(childNode);
            return childNode;
        }

    }

    /// <summary>
    /// Flat record of one contact. Every value is kept as the string that was read, with no
    /// conversion of speeds or numbers. Unset properties stay null, and export checks most of them
    /// for null or empty before writing.
    /// </summary>
    class SingleEntry : System.ICloneable
    {
        #region property
        public string TYPE { get; set; }
        public string NAME { get; set; }
        public string FILENAME { get; set; }
        public string UNIQUEID { get; set; }
        public string LANGID { get; set; }
        public string DISPLAYNAME { get; set; }
        public string H323ADDRESS { get; set; }
        public string H323IPEXTENSION { get; set; }
        public string H323SPEED { get; set; }
        public string SIPADDRESS { get; set; }
        public string SIPSPEED { get; set; }
        public string ISDNCOUNTRYCODE { get; set; }
        public string ISDNAREACODE { get; set; }
        public string ISDNNUMBERA { get; set; }
        public string ISDNEXT { get; set; }
        public string ISDNSPEED { get; set; }
        public string PHONECOUNTRYCODE { get; set; }
        public string PHONEAREACODE { get; set; }
        public string PHONENUMBER { get; set; }
        public string MOBILECOUNTRYCODE { get; set; }
        public string MOBILEAREACODE { get; set; }
        public string MOBILENUMBER { get; set; }
        public string EMAILADDRESS { get; set; }
        public string CATEGORY { get; set; }
        #endregion

        /// <summary>
        /// Copies every property one by one, so a property added to the class must be added here
        /// too or split clones will lose it. Strings are immutable, so changing a property on the
        /// clone never changes the original.
        /// </summary>
        public object Clone()
        {
            SingleEntry clonedEntry = new SingleEntry();
            clonedEntry.UNIQUEID = this.UNIQUEID;
            clonedEntry.TYPE = this.TYPE;
            clonedEntry.SIPSPEED = this.SIPSPEED;
            clonedEntry.SIPADDRESS = this.SIPADDRESS;
            clonedEntry.PHONENUMBER = this.PHONENUMBER;
            clonedEntry.PHONECOUNTRYCODE = this.PHONECOUNTRYCODE;
            clonedEntry.PHONEAREACODE = this.PHONEAREACODE;
            clonedEntry.NAME = this.NAME;
            clonedEntry.MOBILENUMBER = this.MOBILENUMBER;
            clonedEntry.MOBILECOUNTRYCODE = this.MOBILECOUNTRYCODE;
            clonedEntry.MOBILEAREACODE = this.MOBILEAREACODE;
            clonedEntry.LANGID = this.LANGID;
            clonedEntry.ISDNSPEED = this.ISDNSPEED;
            clonedEntry.ISDNNUMBERA = this.ISDNNUMBERA;
            clonedEntry.ISDNEXT = this.ISDNEXT;
            clonedEntry.ISDNCOUNTRYCODE = this.ISDNCOUNTRYCODE;
            clonedEntry.ISDNAREACODE = this.ISDNAREACODE;
            clonedEntry.H323SPEED = this.H323SPEED;
            clonedEntry.H323IPEXTENSION = this.H323IPEXTENSION;
            clonedEntry.H323ADDRESS = this.H323ADDRESS;
            clonedEntry.FILENAME = this.FILENAME;
            clonedEntry.EMAILADDRESS = this.EMAILADDRESS;
            clonedEntry.DISPLAYNAME = this.DISPLAYNAME;
            clonedEntry.CATEGORY = this.CATEGORY;

            return clonedEntry;
        }
    }

    /// <summary>
    /// Multisite meeting entry. It has no Clone method and is only edited in place. SITEADDRESSES
    /// is a public field rather than a property, and the parser allocates it when it creates the
    /// group.
    /// </summary>
    class GroupEntry
    {
        #region property
        public string TYPE { get; set; }
        public string NAME { get; set; }
        public string FILENAME { get; set; }
        public string UNIQUEID { get; set; }
        public string LANGID { get; set; }
        public string DISPLAYNAME { get; set; }
        public string MEETINGNAME { get; set; }
        public string MEETINGSITEORDERED { get; set; }
        public string MEETINGSPEED { get; set; }
        public List<MultiSiteEntryInfo> SITEADDRESSES;
        public string CATEGORY { get; set; }
        #endregion
    }

    /// <summary>
    /// One site of a group, read from the numbered site attributes. The numeric suffix is not kept,
    /// because export renumbers sites by position.
    /// </summary>
    class MultiSiteEntryInfo : System.ICloneable
    {
        public string SITENAME { get; set; }
        public string SITETYPE { get; set; }
        public string SITESUBTYPE { get; set; }
        public string PREFCALLTYPE { get; set; }
        public string PREFCALLNUMBER { get; set; }
        public string SERVERADDR { get; set; }
        public string UNIQUEID { get; set; }
        public string COMMUNIQUEID { get; set; }

        /// <summary>
        /// Member-by-member copy, used when the parser stores a site and when updateGroupEntry
        /// duplicates a matched site. Every property is copied, so copies inherit the site type,
        /// call type and server address.
        /// </summary>
        public object Clone()
        {
            MultiSiteEntryInfo clonedEntryInfo = new MultiSiteEntryInfo();
            clonedEntryInfo.SITENAME = this.SITENAME;
            clonedEntryInfo.SITETYPE = this.SITETYPE;
            clonedEntryInfo.SITESUBTYPE = this.SITESUBTYPE;
            clonedEntryInfo.PREFCALLTYPE = this.PREFCALLTYPE;
            clonedEntryInfo.PREFCALLNUMBER = this.PREFCALLNUMBER;
            clonedEntryInfo.SERVERADDR = this.SERVERADDR;
            clonedEntryInfo.UNIQUEID = this.UNIQUEID;
            clonedEntryInfo.COMMUNIQUEID = this.COMMUNIQUEID;

            return clonedEntryInfo;
        }
    }

}
