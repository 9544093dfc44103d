/*
 * Sends address-book commands to the connected system through api and turns the reply lines into
 * DirEntry objects in the inherited dirEntries dictionary. Reply lines are fed one at a time into
 * localAddrBookEvent, which routes each line by its content to a parser or to a completion step.
 * Requests that start a new listing, search or address lookup clear dirEntries first. The name and
 * address lines that follow add to it until a matching "done" line raises the event for that
 * request. The help desk request is separate: its reply only raises OnHelpDeskAddressEvent with
 * the number and leaves dirEntries alone.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Dratavia.vertical
{
    /// <summary>
    /// Every request method silently does nothing when api is null, so no reply and no event
    /// follows.
    /// </summary>
    public class LocalDirectory : Directory
    {
        public LocalDirectory(VsxApi api)
            : base(api)
        {
        }

        /// <summary>
        /// Requests local directory
        /// </summary>
        public void getEntries()
        {
            if (api != null)
            {
                // Cleared before sending so the dictionary built from the replies, and later
                // handed to OnLocalAddressEvent, holds only this listing.
                ClearEntries();
                api.SendAPICommand("addrbook names all");
            }
        }

        public void getEntryAddress(DeviceGroup deviceGroup)
        {
            if (api != null)
            {
                ClearEntries();
                // Group name and system label are each wrapped in double quotes so values with
                // spaces stay single arguments, e.g. name Lobby and label Room A give: addrbook
                // address "Lobby" "Room A". deviceGroup must not be null.
                api.SendAPICommand("addrbook address \"" + deviceGroup.Name + "\" \"" + deviceGroup.Sys_label + "\"");
            }
        }
 
        public void SearchHelpDeskAddress()
        {
            if (api != null)
            {
                // No ClearEntries here, since parseHelpDeskNumber turns the reply into an event
                // without touching the dictionary.
                api.SendAPICommand("addrbook helpdesk");
            }
        }

        public void SearchLocalDir(string strToSearch)
        {
            if (api != null)
            {
                // Cleared first so the search result event lists only the matches from this
                // search.
                ClearEntries();
                // The search text is quoted and its line breaks removed, so it reaches the system
                // as one argument and cannot end the command.
                api.SendAPICommand("addrbook names search \"" + StripLineBreaks(strToSearch) + "\" all");
            }
        }

        /// <summary>
        /// Called by VSXAPI when addrbook event is ready to be sent
        /// </summary>
        /// <param name="abData">Addrbook string</param>
        public void localAddrBookEvent(string abData)
        {
            // The tests run in this order and the first match wins, so a line containing "type" is
            // treated as a name line even if it also holds address labels, and a line is only
            // checked for an address "done" after failing the h323_/sip_/phone_ test. abData must
            // not be null.
            if (abData.Contains("helpdesk "))
            {
                parseHelpDeskNumber(abData);
            }
            else if (abData.Contains("type"))
            {
                Trace.WriteLine("DEBUG: addrbook names check");
                parseDeviceNames(abData);
            }
            else if (abData.Contains("names all done"))
            {
                Trace.WriteLine("DEBUG: addrbook names command done");
                // Raises OnLocalAddressEvent with every entry collected since the last
                // ClearEntries.
                entriesDone();
            }
            else if (abData.Contains("h323_") || abData.Contains("sip_") || abData.Contains("phone_"))
            {
                Trace.WriteLine("DEBUG: Local dir address parsing start!");
                // Each address line adds to or updates one device of one entry; the event waits
                // for the address done line.
                parseLocalDeviceAddress(abData);
                Trace.WriteLine("DEBUG: dirEntries length after parsing is " + dirEntries.Count);
            }
            else if (abData.Contains("address") && abData.Contains("done"))
            {
                Trace.WriteLine("DEBUG: Local address info received");
                deviceDone();
            }
            else if (abData.Contains("search") && abData.Contains("done"))
            {
                Trace.WriteLine("DEBUG: Local address info search result received");
                searchDone();
            }
        }

        /// <summary>
        /// Parse HelpDesk Number
        /// </summary>
        /// <param name="abData"></param>
        /// <remarks>
        ///   Use VSX web or VSX series Telnet interface Directory Page or SendAPICommand:
        ///   help desk 123456
        ///   
        /// </remarks>
        private void parseHelpDeskNumber(string abData)
        {
            // Assumes the message starts with the 9-character prefix "helpdesk "; the remainder is
            // compared to "none" exactly, so "helpdesk none" raises no event.
            if (!abData.Substring(9, abData.Length - 9).Equals("none")) {
                // Skips the character right after the prefix and drops the last character,
                // removing surrounding quotes: helpdesk "5551234" has length 18, so Substring(10,
                // 7) gives 5551234.
                String pNumber = abData.Substring(10, abData.Length - 11);
                // Without a listener the number is discarded.
                if (OnHelpDeskAddressEvent != null) {
                    OnHelpDeskAddressEvent(this, new HelpDeskAddressEventArgs(pNumber));
                }

            }
        }

        /// <summary>
        /// Sends done msg when addrbook names command is complete
        /// </summary>
        private void entriesDone()
        {
            if (OnLocalAddressEvent != null)
            {
                // localAddressEventArgs copies the entries into an array, in sorted key order, at
                // this moment.
                OnLocalAddressEvent(this, new localAddressEventArgs(dirEntries));
            }
        }

        /// <summary>
        /// Send done msg when addrbook search LocalDirName command is complete
        /// </summary>
        private void searchDone()
        {
            Trace.WriteLine("DEBUG: Local dir search done");
            if (OnLocalEntrySearchEvent != null)
            {
                // Same snapshot as the listing event, taken from whatever the search replies put
                // into dirEntries.
                OnLocalEntrySearchEvent(this, new localEntrySearchEventArgs(dirEntries));
            }
        }

        /// <summary>
        /// Check dirEntries for validity
        /// </summary>
        private void addressDone()
        {
            // Expects each entry to have at least one device with a non-null Address, since it
            // reads Devices[0].Address.H323Alias for every pair.
            foreach (KeyValuePair<string, DirEntry> pair in dirEntries)
            {
                Trace.WriteLine("DEBUG: key and value are " + pair.Key + " and " + pair.Value.Devices[0].Address.H323Alias);
            }
        }
       
        /// <summary>
        /// Get LocalDir device address
        /// </summary>
        private void deviceDone()
        {
            if (OnLocalEntryAddressEvent != null)
            {
                Trace.WriteLine("DEBUG: OnlocalEntryAddressEvent received Msg");
                // Unlike the listing and search events, the argument wraps this same dictionary
                // object rather than an array snapshot.
                OnLocalEntryAddressEvent(this, new localEntryAddressEventArgs(dirEntries));
            }  
        }


        /// <summary>
        /// Returns the first device of entry whose Codec equals codec ignoring case, or null when
        /// entry has no device list or none matches; a null codec matches a device whose Codec is
        /// null too, because String.Compare treats two nulls as equal. entry must not be null.
        /// </summary>
        public DirDevice FindLocalDevice(DirEntry entry, string codec)
        {
            DirDevice ret = null;
            Trace.WriteLine("DEBUG: device codec to find is " + codec);
            Trace.WriteLine("DEBUG: devices is null " + (entry.devices == null));

            if (entry.devices != null)
            {               
                foreach (DirDevice device  in entry.devices)
                {
                    Trace.WriteLine("DEBUG: device.Codec is " + device.Codec);
                    Trace.WriteLine("DEBUG: codec input is " + codec);
                    Trace.WriteLine("(FindDevice)DEBUG: device codec is " + device.Codec);
                    if ((device != null) && (String.Compare(device.Codec, codec, true) == 0))
                    {
                        Trace.WriteLine("DEBUG: device.Codec is " + device.Codec);
                        Trace.WriteLine("DEBUG: codec input is " + codec);
                        ret = device;
                        // Stopping here keeps the first match when several devices share a codec.
                        break;
                    }
                }
            }
            return ret;

        }
        
        /// <summary>
        /// Device is selected in LocalDir tab and send VSX addrbook address name command
        /// This function received address information from the vsx and parse it into device info.
        /// </summary>
        /// <param name="abData">addrbook message from VSX</param>
        protected void parseLocalDeviceAddress(string abData)
        {
            Trace.WriteLine("DEBUG: Start parsing the replied address");
            string name = null;
            // ParseMsgMixed splits the reply into label/value pairs; a null or single-pair result
            // leaves the directory unchanged.
            LabelValuePair[] pairs = ParseMsgMixed(abData);

            if (pairs != null && pairs.Length > 1)
            {
                string codec = null;
                string sys_label = null;
                string h323_e164 = null;
                string h323_alias = null;
                string h323_spd = null;
                string h323_num = null;
                string sip_spd = null;
                string sip_num = null;
                string phone_num = null;
                string sys_id = null;


                // The entry name comes from the third pair, so the reply must carry at least three
                // pairs.
                name = pairs[2].Value;
                Trace.WriteLine("DEBUG: output entry name : " + name);

                // Scans from the second pair on; unknown labels are ignored and a label repeated
                // within one line keeps its last value. h323_ext is stored below as the E.164
                // number and h323_num as the IP address.
                for (int i = 1; i < pairs.Length; i++)
                {
                    if (pairs[i].Label.Equals("sys_id"))
                    {
                       sys_id = pairs[i].Value;
                    }
                    else if (pairs[i].Label.Equals("h323_spd"))
                    {
                        h323_spd = pairs[i].Value;
                    }
                    else if (pairs[i].Label.Equals("h323_num"))
                    {
                        h323_num = pairs[i].Value;
                    }
                    else if (pairs[i].Label.Equals("h323_ext"))
                    {
                        h323_e164 = pairs[i].Value;
                    }
                    else if (pairs[i].Label.Equals("sip_spd"))
                    {
                        sip_spd = pairs[i].Value;
                    }
                    else if (pairs[i].Label.Equals("sip_num"))
                    {
                        sip_num = pairs[i].Value;
                    }
                    else if (pairs[i].Label.Equals("phone_num"))
                    {
                        phone_num = pairs[i].Value;
                    }
                    else if (pairs[i].Label.Equals("codec"))
                    {
                        codec = pairs[i].Value;
                    }
                    else if (pairs[i].Label.Equals("sys_label"))
                    {
                        sys_label = pairs[i].Value;
                    }


                }
                if (dirEntries == null)
                {
                    Trace.WriteLine("DEBUG: create new SortedDictionary ");
                    // A SortedDictionary keeps entries ordered by name, and the event args copy
                    // them in that order.
                    dirEntries = new SortedDictionary<string, DirEntry>();
                }
                if (dirEntries != null)
                {
                    // Reusing the entry found by name lets several reply lines for one name build
                    // up a single entry.
                    DirEntry entry = FindEntry(name);
                    if (entry == null)
                    {
                        entry = new DirEntry(name);

                        // SortedDictionary.Add throws ArgumentNullException, a subclass of
                        // ArgumentException, for a null name and ArgumentException for a key
                        // already present; either way entry becomes null and the line is dropped.
                        try
                        {
                            dirEntries.Add(name, entry);
                        }
                        catch (ArgumentException e) {

                            Trace.WriteLine("DEBUG: parseLocalDeviceAddress() ArgumentException");
                            entry = null;
                        }
                    }

                    if (entry != null)
                    {
                        // One entry holds one device per codec; the cast requires the devices
                        // already in the entry to be LocalDirDevice instances.
                        LocalDirDevice device = (LocalDirDevice)FindLocalDevice(entry, codec);


                        if (device == null)
                        {
                            Trace.WriteLine("DEBUG: Create device for multicodec");
                            // A new device takes the entry name, the reply's codec and its system
                            // label; codec or label stays null when the line did not carry that
                            // label.
                            device = new LocalDirDevice(name);
                            device.Codec = codec;
                            device.Label = sys_label;
                            entry.AddDevice(device);
                        }

                        if (device != null)
                        {
                            DirDeviceAddress deviceAddress = device.Address;
                            
                            // The address object is created once per device, and the label is set
                            // again with it.
                            if (deviceAddress == null)
                            {
                                deviceAddress = new DirDeviceAddress();
                                device.Address = deviceAddress;
                                device.Label = sys_label;
                            }
                            if (deviceAddress != null)
                            {
                                // Each field is overwritten only by a non-empty value, so lines
                                // for the same name and codec accumulate: a line with sip_num
                                // followed by one with phone_num leaves both set.
                                if ((h323_e164 != null) && (h323_e164.Length > 0))
                                {
                                    deviceAddress.H323e164 = h323_e164;
                                }
                                if ((h323_alias != null) && (h323_alias.Length > 0))
                                {
                                    deviceAddress.H323Alias = h323_alias;
                                }
                                if ((h323_spd != null) && (h323_spd.Length > 0))
                                {
                                    deviceAddress.H323Speed = h323_spd;
                                }
                                if ((sip_num != null) && (sip_num.Length > 0))
                                {
                                    deviceAddress.SipAddr = sip_num;
                                }
                                if ((sip_spd != null) && (sip_spd.Length > 0))
                                {
                                    deviceAddress.SipSpeed = sip_spd;
                                }
                                if ((phone_num != null) && (phone_num.Length > 0))
                                {
                                    deviceAddress.Phone = phone_num;
                                }
                                if ((h323_num != null) && (h323_num.Length > 0))
                                {
                                    deviceAddress.IPAddress = h323_num;
                                }
                            }

                        }
                    }
                }
            }
            
        }


        /// <summary>
        /// Event produced when addrbook all events come back
        /// </summary>
        public class localAddressEventArgs : EventArgs
        {
            /// <summary>
            /// Entry values in the dictionary's sorted key order; stays null when the constructor
            /// gets a null dictionary and is empty for an empty one.
            /// </summary>
            private DirEntry[] _dirEntries;

            /// <summary>
            /// Copies references to the entries, so later edits to an entry show through, but
            /// entries added to or removed from the dictionary afterwards do not.
            /// </summary>
            public localAddressEventArgs(SortedDictionary<string, DirEntry> entries)
            {
                if (entries != null)
                {
                    int i = 0;
                    _dirEntries = new DirEntry[entries.Count];
                    foreach (KeyValuePair<string, DirEntry> pair in entries)
                    {
                        _dirEntries[i++] = pair.Value;
                    }
                }
            }

            public DirEntry[] DirEntries
            {
                get
                {
                    return _dirEntries;
                }

            }

        }
        /// <summary>
        /// Event for delivering the addBookEntry() result to a listener
        /// </summary>
        public class localEntryAddressEventArgs : EventArgs
        {
            /// <summary>
            /// The same dictionary object the constructor received, not a copy.
            /// </summary>
            private SortedDictionary <string, DirEntry> dirEntries;

            public localEntryAddressEventArgs(SortedDictionary<string, DirEntry> _dirEntries)
            {
                this.dirEntries = _dirEntries;
            }

            public SortedDictionary <String,DirEntry> DirEntry
            {
                get
                {
                    return this.dirEntries;
                }
            }
        }


        /// <summary>
        /// Event fired when caller pushes Help/Help Desk
        /// </summary>
        public class HelpDeskAddressEventArgs : EventArgs
        {
            /// <summary>
            /// Help desk number with the surrounding characters already removed by
            /// parseHelpDeskNumber.
            /// </summary>
            private string number;

            public HelpDeskAddressEventArgs(string _number)
            {
                this.number = _number;
            }

            public string Number
            {
                get
                {
                    return this.number;
                }
            }
        }


        /// <summary>
        /// Event for delivering the Local Address Search result to a listener
        /// </summary>
        public class localEntrySearchEventArgs : EventArgs
        {
            private DirEntry[] _dirEntries;

            /// <summary>
            /// Built the same way as localAddressEventArgs: an array in sorted key order, or null
            /// for a null dictionary.
            /// </summary>
            public localEntrySearchEventArgs(SortedDictionary<string, DirEntry> entries)
            {
                if (entries != null)
                {
                    int i = 0;
                    _dirEntries = new DirEntry[entries.Count];
                    foreach (KeyValuePair<string, DirEntry> pair in entries)
                    {
                        _dirEntries[i++] = pair.Value;
                    }

                }
            }
            public DirEntry[] DirEntries
            {
                get
                {
                    return _dirEntries;
                }

            }
        }

        /// <summary>
        /// Each of the four events below is raised with this directory as sender.
        /// </summary>
        public delegate void localAddressEvent(object sender, localAddressEventArgs ev);
        public delegate void localEntryAddressEvent(object sender, localEntryAddressEventArgs ev);
        public delegate void HelpDeskAddressEvent(object sender, HelpDeskAddressEventArgs ev);
        public delegate void localEntrySearchEvent(object sender, localEntrySearchEventArgs ev);

        /// <summary>
        /// Raised by entriesDone when the full name listing has finished.
        /// </summary>
        public event localAddressEvent OnLocalAddressEvent;

        /// <summary>
        /// Raised by deviceDone when an address reply has finished.
        /// </summary>
        public event localEntryAddressEvent OnLocalEntryAddressEvent;

        /// <summary>
        /// Raised by parseHelpDeskNumber only when the reported value is not "none".
        /// </summary>
        public event HelpDeskAddressEvent OnHelpDeskAddressEvent;

        /// <summary>
        /// Raised by searchDone when a name search has finished.
        /// </summary>
        public event localEntrySearchEvent OnLocalEntrySearchEvent;
    }
}
