/*
 * Builds the URL-encoded form body that adds a CONTACTS entry of sub-type MULTI. It starts with a
 * command=4 prefix, then an XML entry whose entryInfo element carries the group's attributes, then
 * one multiSiteEntryInfo element per item of groupSites, then the closing entry tag. A caller sets
 * the public fields, fills groupSites and calls CreateAddGroupEntryCommand, which appends each
 * piece to one string in a fixed order. Entry names and site ids and names pass through
 * WebConMgr.EncodeXmlFormValue, while speeds, types, call types, numbers and server addresses go
 * in as given.
 */
using System;
using System.Collections.Generic;

namespace SpeedDialDir
{
    public class GroupEntry
    {
        /// <summary>
        /// One site of the group, with each field becoming an attribute of that site's
        /// multiSiteEntryInfo element; a null field is written with an empty value, except
        /// commUniqueId, which is then left out.
        /// </summary>
        public struct groupSiteinfo
        {
            public string siteId;
            public string siteName;
            public string siteType;
            public string commUniqueId;
            public string sitePrefCallType;
            public string sitePrefNumber;
            public string siteServerAddress;
        }

        public string entryId;

        public string meetingSpeed;
        public string meetingName;
        public string enName;
        public string displayName;

        public List<groupSiteinfo> groupSites;

        public string tagsStartPart01 = "command=4&xml=%3Centry%3E%3CentryInfo%20";
        public string tagsStartPart02 = "entryType%3D%22CONTACTS%22%20" +
                                        "subEntryType%3D%22MULTI%22%20";
        /// <summary>
        /// These are percent-encoded so the result can be sent as one form value: delim01 opens a
        /// quoted value, delim02 closes it and adds a space, delim03 closes a value and its
        /// element, delim04 joins two tags, and delim05 is a space.
        /// </summary>
        public string delim01 = "%3D%22";
        public string delim02 = "%22%20";
        public string delim03 = "%22%2F";
        public string delim04 = "%3E%3C";
        public string delim05 = "%20";

        public string groupSiteEntryInfo = "multiSiteEntryInfo";
        public string tagEnd = "%2Fentry%3E%0D%0A";

        public GroupEntry()
        {
        }

        public string CreateAddGroupEntryCommand()
        {
            // Starting from null works because string concatenation treats null as empty, so the
            // first append gives just the appended text.
            string headerResult = null;


            //  part 1 of command with delimiters
            if (tagsStartPart01 != null
                && tagsStartPart02 != null)
            {
                // entryId is optional; when it is null the opening tag carries only the two type
                // attributes.
                if (entryId != null)
                    headerResult = headerResult + tagsStartPart01 + "entryId" + delim01 + entryId + delim02 + tagsStartPart02;
                else
                    headerResult = headerResult + tagsStartPart01 + tagsStartPart02;
            }


            if (meetingSpeed != null)
                headerResult = headerResult + "meetingSpeed" + delim01 + meetingSpeed + delim02;

            // Names are escaped for the XML attribute, then for the form (spaces become %20). The
            // field itself is overwritten, so a second call sees the already-encoded text.
            if (enName != null)
            {
                enName = WebConMgr.EncodeXmlFormValue(enName);
                headerResult = headerResult + "englishName" + delim01 + enName + delim02;
            }

            if (displayName != null)
            {
                displayName = WebConMgr.EncodeXmlFormValue(displayName);
                headerResult = headerResult + "displayName" + delim01 + displayName + delim02;
            }

            // meetingName closes the entryInfo element; when it is null the element is closed
            // after the last attribute ("/&gt;&lt;).
            if (meetingName != null)
            {
                meetingName = WebConMgr.EncodeXmlFormValue(meetingName);
                headerResult = headerResult + "meetingName" + delim01 + meetingName + delim03 + delim04;
            }
            else
                headerResult = headerResult + "%2F" + delim04;

            // groupSites must be assigned before this call because Count is read on it; an empty
            // list gives an entry with no site elements.
            if (groupSites.Count > 0)
            {
                foreach (groupSiteinfo ginfo in groupSites)
                {
                    headerResult = headerResult + groupSiteEntryInfo + delim05;

                    if (ginfo.siteId != null)
                    {
                        // Only siteId and siteName are encoded, and into locals, so unlike the
                        // entry-level names the list items keep their raw values across calls.
                        string siteId = WebConMgr.EncodeXmlFormValue(ginfo.siteId);
                        headerResult = headerResult + "siteId" + delim01 + siteId + delim02;
                    }
                    else
                    {
                        // A null siteId still writes the attribute, with an empty quoted value.
                        headerResult = headerResult + "siteId" + delim01 + delim02;
                    }

                    if (ginfo.siteName != null)
                    {
                        string siteName = WebConMgr.EncodeXmlFormValue(ginfo.siteName);
                        headerResult = headerResult + "siteName" + delim01 + siteName + delim02;
                    }
                    else
                        headerResult = headerResult + "siteName" + delim01 + delim02;

                    if (ginfo.siteType != null)
                        headerResult = headerResult + "siteType" + delim01 + ginfo.siteType + delim02;
                    else
                        headerResult = headerResult + "siteType" + delim01 + delim02;

                    // commUniqueId is the only site attribute left out entirely when null.
                    if (ginfo.commUniqueId != null)
                        headerResult = headerResult + "commUniqueId" + delim01 + ginfo.commUniqueId + delim02;

                    if (ginfo.sitePrefCallType != null)
                        headerResult = headerResult + "sitePrefCallType" + delim01 + ginfo.sitePrefCallType + delim02;
                    else
                        headerResult = headerResult + "sitePrefCallType" + delim01 + delim02;

                    if (ginfo.sitePrefNumber != null)
                        headerResult = headerResult + "sitePrefNumber" + delim01 + ginfo.sitePrefNumber + delim02;
                    else
                        headerResult = headerResult + "sitePrefNumber" + delim01 + delim02;

                    // The last value is left open: delim03 closes it and the element.
                    if (ginfo.siteServerAddress != null)
                        headerResult = headerResult + "siteServerAddress" + delim01 + ginfo.siteServerAddress;
                    else
                        headerResult = headerResult + "siteServerAddress" + delim01;

                    headerResult = headerResult + delim03 + delim04;
                }
            }

            // tagEnd supplies the rest of the closing entry tag after the opening bracket left by
            // the last delim04, then ends the line with CR LF.
            headerResult = headerResult + tagEnd;
            return headerResult;
        }
    }

}
