/*
 * Speed-dial data: a list of named entries, each holding codec addresses, with the room type
 * derived from how many addresses an entry has.
 */
using System;
using System.Xml.Serialization;

namespace TelepresenceTool
{
    public enum SpeedDialEntryType
    {
        RPX200,
        RPX400,
        FLEX,
        STANDALONE
    }

    public class SpeedDialEntry
    {
        public string name;
        public string[] addresses;

        /// <summary>
        /// Derived from the address count: 2 gives RPX200, 3 FLEX and 4 RPX400, while any other
        /// count, including 0 or 1, gives STANDALONE; a null addresses array throws.
        /// </summary>
        public SpeedDialEntryType Type
        {
            get
            {
                SpeedDialEntryType t = SpeedDialEntryType.STANDALONE;
                if (addresses.Length == 2)
                {
                    t = SpeedDialEntryType.RPX200;
                }
                if (addresses.Length == 3)
                {
                    t = SpeedDialEntryType.FLEX;
                }
                if (addresses.Length == 4)
                {
                    t = SpeedDialEntryType.RPX400;
                }
                return t;
            }
        }

        /// <summary>
        /// Returns only the name, so anything that formats an entry shows just its name.
        /// </summary>
        public override string ToString()
        {
            return name;
        }
    }

    public class SpeedDialList
    {
        public SpeedDialEntry[] List;

    }
}
