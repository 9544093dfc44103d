/*
 * Builds the URL-encoded form body that adds a CONTACTS entry of sub-type SINGLE. A caller sets
 * the public fields it needs and calls CreateAddSingleEntryCommand. That method appends an
 * entryInfo element with the names, then one singleSiteEntryInfo element holding every non-null
 * contact field in a fixed order, then trims the tail and closes the entry. No value is encoded
 * here, so each field goes in exactly as set.
 */
using System;

namespace SpeedDialDir
{
    public class SingleEntry
    {

        public string entryId;

        public string enName;
        public string displayName;
        public string ipAddress;
        public string ipExtension;
        public string sipAddress;
        public string ipSpeed;
        public string sipSpeed;
        public string isdnCountryCode;
        public string isdnAreaCode;
        public string isdnNumberA;
        public string isdnSpeed;
        public string phoneCountryCode;
        public string phoneAreaCode;
        public string phoneNumber;
        public string mobileCountryCode;
        public string mobileAreaCode;
        public string mobileNumber;
        public string email;

        public string tagsStartPart01 = "command=4&xml=%3Centry%3E%3CentryInfo%20";
        public string tagsStartPart02 = "entryType%3D%22CONTACTS%22%20" +
                                        "subEntryType%3D%22SINGLE%22%20";
        public string delim01 = "%3D%22";
        public string delim02 = "%22%20";
        public string delim03 = "%22%2F";
        public string delim04 = "%3E%3C";
        public string delim05 = "%20";

        public string singleSiteEntryInfo = "singleSiteEntryInfo";
        /// <summary>
        /// tagEnd begins by closing a quoted value and the element, so it expects the last
        /// attribute's value to be left open when it is appended.
        /// </summary>
        public string tagEnd = "%22%2F%3E%3C%2Fentry%3E%0D%0A";

        public SingleEntry()
        {
        }

        public string CreateAddSingleEntryCommand()
        {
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

            if (enName != null)
                headerResult = headerResult + "englishName" + delim01 + enName + delim02;

            // displayName is the attribute that closes entryInfo with delim03 and delim04, so the
            // site element that follows sits beside it inside entry.
            if (displayName != null)
                headerResult = headerResult + "displayName" + delim01 + displayName + delim03 + delim04;

            if (singleSiteEntryInfo != null)
                headerResult = headerResult + singleSiteEntryInfo + delim05;

            // Each null field below is skipped entirely; a present field, even an empty string, is
            // written as its name, a quoted value and a trailing space.
            if (ipAddress != null)
                headerResult = headerResult + "ipAddress" + delim01 + ipAddress + delim02;

            if (ipExtension != null)
                headerResult = headerResult + "ipExtension" + delim01 + ipExtension + delim02;

            if (sipAddress != null)
                headerResult = headerResult + "sipAddress" + delim01 + sipAddress + delim02;

            if (ipSpeed != null)
                headerResult = headerResult + "ipSpeed" + delim01 + ipSpeed + delim02;

            if (sipSpeed != null)
                headerResult = headerResult + "sipSpeed" + delim01 + sipSpeed + delim02;

            if (isdnCountryCode != null)
                headerResult = headerResult + "isdnCountryCode" + delim01 + isdnCountryCode + delim02;

            if (isdnAreaCode != null)
                headerResult = headerResult + "isdnAreaCode" + delim01 + isdnAreaCode + delim02;

            if (isdnNumberA != null)
                headerResult = headerResult + "isdnNumberA" + delim01 + isdnNumberA + delim02;

            if (isdnSpeed != null)
                headerResult = headerResult + "isdnSpeed" + delim01 + isdnSpeed + delim02;

            if (phoneCountryCode != null)
                headerResult = headerResult + "phoneCountryCode" + delim01 + phoneCountryCode + delim02;

            if (phoneAreaCode != null)
                headerResult = headerResult + "phoneAreaCode" + delim01 + phoneAreaCode + delim02;

            if (phoneNumber != null)
                headerResult = headerResult + "phoneNumber" + delim01 + phoneNumber + delim02;

            if (mobileCountryCode != null)
                headerResult = headerResult + "mobileCountryCode" + delim01 + mobileCountryCode + delim02;

            if (mobileAreaCode != null)
                headerResult = headerResult + "mobileAreaCode" + delim01 + mobileAreaCode + delim02;

            if (mobileNumber != null)
                headerResult = headerResult + "mobileNumber" + delim01 + mobileNumber + delim02;

            if (email != null)
                headerResult = headerResult + "email" + delim01 + email + delim02;

            // Strips a trailing delim02 (six characters) so tagEnd can close the last value. For
            // example, text ending in email%3D%22x%22%20 loses %22%20 and ends in email%3D%22x,
            // and tagEnd then supplies the closing quote. Text that ends any other way is left as
            // it is.
            if (headerResult != null && headerResult.Length > 1)
            {
                // Need to make sure there is not a trailing quote and removed
                int index = headerResult.Length - 6;

                // The check on index keeps Substring in range and skips results shorter than seven
                // characters.
                if (index > 0)
                {
                    String lastSix = headerResult.Substring(index, 6);

                    if (lastSix.Equals(delim02))
                    {
                        headerResult = headerResult.Substring(0, index);
                    }
                }

            }

            // With every contact field null, the text ends in singleSiteEntryInfo and a space,
            // which is not delim02, so tagEnd is appended without any trim.
            headerResult = headerResult + tagEnd;


            return headerResult;
        }
    }
}
