/*
 * Keeps an in-memory directory of entries, each holding devices with dial addresses, built from
 * text replies. The static parsers split a reply into labelled and unlabelled tokens.
 * parseDeviceNames creates entries and devices keyed by name, and parseDeviceAddress files address
 * fields either into a pending device or into an entry and device it finds or creates by name. The
 * shared state is the dirEntries map, which the first parsed reply creates and RemoveEntries
 * drops. Setting an entry's PendingEntryAddressesQuery flags its devices, so that address replies
 * carrying a matching sys_id go straight to them. GetDeviceGroups then merges an entry's devices
 * into DeviceGroup objects, and GenerateDialAddress turns a group into dial strings from its type
 * and its devices' addresses.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.IO;
using System.Net;

namespace Dratavia.vertical
{
    public class Directory{

        /// <summary>
        /// Separates an entry's base name from a device label: in "Hall - RMX1" the base is "Hall"
        /// and the label is "RMX1". Only the last occurrence of the delimiter counts.
        /// </summary>
        public const string EntryLabelDelim = " - ";
        protected VsxApi api;

        /// <summary>
        /// Null until the first parsed reply creates it, and null again after RemoveEntries, so
        /// every reader checks for null. Keys are entry names ordered by the default string
        /// comparer, so iterating Values runs in name order.
        /// </summary>
        protected SortedDictionary<string, DirEntry> dirEntries;

        public Directory(VsxApi api)
        {
            
          this.api = api;
        }

        /// <summary>
        /// Removes every carriage return and line feed, not only trailing ones, so "a\r\nb" becomes
        /// "ab". Null passes through as null.
        /// </summary>
        protected static string StripLineBreaks(string value)
        {
            return value == null ? null : value.Replace("\r", "").Replace("\n", "");
        }



    /// <summary>
    /// Returns the text before the last " - ", so "Hall - Cam - 2" gives "Hall - Cam". A name
    /// without the delimiter, or with it only at position 0, comes back whole, and null returns
    /// null.
    /// </summary>
    static public String ExtractBaseName(String name) {
        string baseName=name;
        if (name != null) {
                int index = name.LastIndexOf(EntryLabelDelim);
            if (index > 0) 
                baseName = name.Substring(0, index);
            }
            return baseName;
        }

         /// <summary>
         /// Counterpart of ExtractBaseName: returns the text after the last " - ", so "Hall - Cam -
         /// 2" gives "2". If no delimiter occurs past position 0, the label is empty. The name must
         /// not be null, because LastIndexOf is called on it directly.
         /// </summary>
         static public string ExtractDeviceLabel(string name)
        {
            string label;

            int index = name.LastIndexOf(EntryLabelDelim);
            if (index > 0)
                label = name.Substring(index + EntryLabelDelim.Length);
            else
                label = "";
            return label;

        }



         // Supports unamed pairs in the form of <value1> <value2> ...
        static public String[] ParseMsgNoLabels(String msg)
        {
        // Returns an empty array for null or empty input.
        String[] tokens = new String[0];

            if (msg != null && msg.Length > 0)
            {
        List<string> listTokens = new List<string>(); 

        // Each match is either a whole double-quoted run or a run of non-space characters, and the
        // Trim below strips quotes and spaces from both ends. For the message dial "Room A" 5501
        // the tokens are dial, Room A and 5501.
        Regex regex = new Regex(@"""[^""]*""|\S+");
        MatchCollection mc = regex.Matches(msg);
        char[] delims = {' ', '"'};
        foreach (Match m in mc)
        {
            if (m.Value != null)
            {
                listTokens.Add(m.Value.Trim(delims));
            }
        }

        if (listTokens.Count > 0)
            tokens = listTokens.ToArray();
            }


        return tokens;
        }

    // get pairs in the form of <label1>:<value1> <label2>:<value2> ...
        static public LabelValuePair[] ParseMsgWithLabels(String msg)
        {
            // Returns an empty array for null or empty input, or when nothing matches the
            // label:value form.
            LabelValuePair[] pairs = new LabelValuePair[0];

            if((msg != null) && (msg.Length > 0))
            {
                List<LabelValuePair> listPairs = new List<LabelValuePair>(); 

                // The greedy \S+ label backtracks to the last colon that is followed by a value,
                // so a:b:c gives label a:b and value c. A value is one whitespace character, end
                // of input, a quoted run or a non-space run. So name: followed by a space gives an
                // empty value after trimming, and name:"Room A" gives Room A. Words without a
                // colon produce no pair.
                Regex regex = new Regex(@"(?<label>\S+):(?<value>\s|$|""[^""]*""|\S+)");
                MatchCollection mc = regex.Matches(msg);
                char[] delims = {' ', '"'};
                foreach (Match m in mc)
                {
                    string label = m.Groups["label"].Value;
                    string value = m.Groups["value"].Value;

                    if (label != null && value != null)
                    {
                        listPairs.Add(new LabelValuePair(label, value.Trim(delims)));
                    }
                }

                if (listPairs.Count > 0)
                    pairs = listPairs.ToArray();
            }

            return pairs;

        }

        // For parsing response data to address command
        // Supports amalgam of named and unnamed pairs in the form:
        //  <label1>:<value1> <label2>:<value2> ... <value3>
        // For token lists validating if a label is optional the first token must be a named pair.
        //  Optional labels must appear after mandetory labels.
        // returns an empty array if msg string is null or empty
        static public Directory.LabelValuePair[] ParseMsgMixed(String msg)
        {
        LabelValuePair[] pairs = new LabelValuePair[0];

        if ((msg != null) && (msg.Length > 0))
        {
        List<LabelValuePair> listPairs = new List<LabelValuePair>();

        // Uses the labelled form of ParseMsgWithLabels plus a second alternative that takes a
        // quoted or non-space run on its own. For such a match the label group does not take part,
        // so its Value is the empty string and the pair keeps Label "". Example: reply 3 sys_id:x7
        // name:"Room A" gives ("", reply), ("", 3), (sys_id, x7) and (name, Room A).
        Regex regex = new Regex(@"(?<label>\S+):(?<value>\s|$|""[^""]*""|\S+)|(?<value>""[^""]*""|\S+)");
        MatchCollection mc = regex.Matches(msg);
        char[] delims = { ' ', '"' };
        foreach (Match m in mc)
        {
            string label = m.Groups["label"].Value;
            string value = m.Groups["value"].Value;

            if (label != null && value != null)
            {
                listPairs.Add(new LabelValuePair(label, value.Trim(delims)));
            }
        }

        if(listPairs.Count > 0)
            pairs = listPairs.ToArray();
        }

         return pairs;

        }

         /// <summary>
         /// Immutable pair built by the parsers. Value has its surrounding quotes and spaces
         /// removed.
         /// </summary>
         public class LabelValuePair
        {

            private string _label;
            private string _value;

            public LabelValuePair(string label, string value)
            {
                _label = label;
                _value = value;
            }


            public string Label
            {
                get { return _label; }
            }

            public string Value
            {
                get { return _value; }
            }
        }

        /// <summary>
        /// Empties each entry's device list before emptying the map, so DirEntry objects still held
        /// elsewhere lose their devices too. The map itself stays allocated; RemoveEntries instead
        /// sets it to null, and the next parsed reply builds a new one.
        /// </summary>
        public void ClearEntries()
        {
        if (dirEntries != null)
        {
        DirEntry entry;
        foreach (KeyValuePair<string, DirEntry> myDirKeyVal in dirEntries)
        {
        entry = myDirKeyVal.Value;
        if (entry != null)
            entry.ClearDevices();
        }

        dirEntries.Clear();
        }

        }

        public void RemoveEntries()
        {
            if (dirEntries != null)
            {
                dirEntries.Clear();
                dirEntries = null;
            }
        }

        /// <summary>
        /// Files one address reply, which needs at least three tokens. A field that is absent or
        /// empty leaves the stored value unchanged, so several partial replies build up on one
        /// device.
        /// </summary>
        protected void parseDeviceAddress(String abData)
        {

            Trace.WriteLine("DEBUG: Start parsing the replied address");
            // Unlabelled tokens carry the label "" and so match none of the field names below.
            LabelValuePair[] label = ParseMsgMixed(abData);

            if (label != null && label.Length > 2)
            {
                string deviceSysId = null;
                string labelName = null;
                string h323e164 = null;
                string h323Alias = null;
                string h323speed = null;
                string sipAddr = null;
                string sipspeed = null;
                string phone = null;
                string ipAddress = null;

                
                // The entry name is taken from the third parsed token, whatever its label is; a
                // reply of fewer tokens is not parsed.
                labelName = label[2].Value;

                //this is the screen display wanted name
                Trace.WriteLine("DEBUG: output entry name : "+labelName);

            // Starts at 1, so the first token is never read as a field even if it is labelled.
            // Token 2 is scanned too, so it can set a field as well as the entry name. Labels
            // match case-sensitively, and a repeated label keeps its last value.
            for (int i = 1; i < label.Length; i++)
                {

                    if (label[i].Label.Equals("sys_id")) deviceSysId = label[i].Value;
                    else if (label[i].Label.Equals("h323_spd")) h323speed = label[i].Value;
                    else if (label[i].Label.Equals("h323_num")) ipAddress = label[i].Value;
                    else if (label[i].Label.Equals("h323_ext")) h323e164 = label[i].Value;
                    else if (label[i].Label.Equals("sip_spd")) sipspeed = label[i].Value;
                    else if (label[i].Label.Equals("sip_num")) sipAddr = label[i].Value;
                    else if (label[i].Label.Equals("phone_num")) phone = label[i].Value;
                }

                // Created lazily, so a reply that arrives after RemoveEntries starts a fresh map.
                if (dirEntries == null)
                {
                    Trace.WriteLine("DEBUG: create new SortedDictionary ");
                    dirEntries = new SortedDictionary<String, DirEntry>();
                }

                if (dirEntries != null)
                {
                    // The device whose address an entry's query waits for takes the reply; any
                    // other reply is filed as below.
                    DirDevice pending = FindPendingDevice(deviceSysId);
                    // A pending device bypasses entry lookup entirely: entry stays null, no entry
                    // is created, and dev below is the pending device itself. Otherwise the entry
                    // keyed by the third token's value is reused or created.
                    DirEntry entry = pending == null ? FindEntry(labelName) : null;

                    if (entry == null && pending == null)
                    {

                        entry = new DirEntry(labelName);

                        try
                        {

                            // Entries created here are keyed by the name FindEntry looks up. If the
                            // key already exists, Add throws ArgumentException. The catch nulls the
                            // entry, so no device or address is attached for this reply.
                            dirEntries.Add(labelName,entry);
                        }
                        catch (ArgumentException)
                        {
                            //This should not happen
                            Trace.WriteLine("DEBUG: parseDeviceAddress() ArgumentException");
                            entry = null;
                        }
                    }

                    if (entry != null || pending != null)
                    {

                        // Devices are found by their label, the part of the name after " - ".
                        DirDevice dev = pending != null ? pending : entry.FindDevice(Directory.ExtractDeviceLabel(labelName));

                        if (dev == null)
                        {
                            // Reached only on the entry path, because a pending device is never
                            // null here. The new device's label comes from labelName, so the next
                            // reply with the same name finds it through FindDevice.
                            dev = new DirDevice(labelName, deviceSysId);


                            entry.AddDevice(dev);
                        }

                        if (dev != null)
                        {
                            // Devices created by parseDeviceNames already carry an empty address.
                            // A device created above gets its address here, so every device filed
                            // by these two methods ends up with a non-null Address.
                            DirDeviceAddress addr = dev.Address;
                            if (addr == null)
                            {

                                addr = new DirDeviceAddress();
                                dev.Address = addr;
                            }
                            if (addr != null)
                            {
                                // Only non-empty values overwrite. A first reply with
                                // h323_ext:5501 followed by one with only sip_num:x leaves both
                                // fields set. The h323_num field goes into IPAddress.
                                if (h323e164 != null && h323e164.Length > 0) addr.H323e164 = h323e164;

                                if (h323Alias != null && h323Alias.Length > 0) addr.H323Alias = h323Alias;

                                if (h323speed != null && h323speed.Length > 0) addr.H323Speed = h323speed;

                                if (sipAddr != null && sipAddr.Length > 0) addr.SipAddr = sipAddr;

                                if (sipspeed != null && sipspeed.Length > 0) addr.SipSpeed = sipspeed;

                                if (phone != null && phone.Length > 0) addr.Phone = phone;

                                if (ipAddress != null && ipAddress.Length > 0) addr.IPAddress= ipAddress;

                            }


                        }
                    }
                }
            }
        }	


// This method parse multiple -devices responding DirDetail
        protected void parseDeviceNames(String abData){


            
            // Reads name, sys_label, type and sys_id from token 1 onward. The entry is keyed by
            // the name field, whereas parseDeviceAddress keys by the third token's value.
            LabelValuePair[] label=ParseMsgMixed(abData);

            if (label != null && label.Length > 2)
            {
                string deviceName = null;
                string labelName = null;
                string deviceSysId = null;
                string entryType = null;
                string label_tmp = null;

                label_tmp = label[2].Value;
                for (int i = 1; i < label.Length; i++)
                {

                    // Matching is case-sensitive. Unknown labels and unlabelled tokens are
                    // ignored, and a repeated label keeps its last value.
                    if (label[i].Label.Equals("name")) deviceName = label[i].Value;
                    else if (label[i].Label.Equals("sys_label")) labelName = label[i].Value;
                    else if (label[i].Label.Equals("type")) entryType = label[i].Value;
                    else if (label[i].Label.Equals("sys_id")) deviceSysId = label[i].Value;
                }

                if (dirEntries == null)
                {
                    dirEntries = new SortedDictionary<String, DirEntry>();
                }

                if (dirEntries != null)
                {
                    // A null name finds nothing here.
                    DirEntry entry = FindEntry(deviceName);

                    if (entry == null)
                    {
                        entry = new DirEntry(deviceName);
                        entry.SetType(entryType);
                        entry.SetLabel(labelName);

                        try
                        {
                            dirEntries.Add(deviceName, entry);
                        }
                        catch (ArgumentException)
                        {
                            //This should not happen
                            Trace.WriteLine("DEBUG: parseDeviceNames() ArgumentException");
                            entry = null;
                        }
                    }

                    if (entry != null)
                    {

                        // Searches by sys_label, compared case-insensitively with each device's
                        // Label, which is the part of the device name after " - ". For name Hall -
                        // main with sys_label main, the device created on the first reply is found
                        // on the next one.
                        DirDevice dev = entry.FindDevice(labelName);
                        // Written again for an existing entry, so the latest reply's type and
                        // label replace earlier ones, with null when the reply omits them.
                        entry.SetType(entryType);
                        entry.SetLabel(labelName);

                        if (dev == null)
                        {
                            dev = new DirDevice(deviceName, deviceSysId);


                            entry.AddDevice(dev);
                        }

                        if (dev != null)
                        {
                            DirDeviceAddress addr = dev.Address;

                            if (addr == null)
                            {
                                // An empty address is attached up front so later address replies
                                // and GenerateDialAddress find one. Its fields stay null until
                                // parseDeviceAddress fills them.
                                addr = new DirDeviceAddress();
                                dev.Address = addr;
                            }



                        }

                    }

                }

            }

        }		

// Find an Entry based on a name
        public DirEntry FindEntry(string name)
        {
            DirEntry entry = null;

            // Exact key lookup with the map's default comparer, so case matters. A null name, a
            // missing or empty map, or an unknown key all return null. An unknown key is caught as
            // KeyNotFoundException rather than tested for first.
            if (dirEntries != null && name != null && dirEntries.Count != 0)
            {
                try
                {
                    Trace.WriteLine("DEBUG: name to find is " + name);
                    Trace.WriteLine("DEBUG: direntries detail" + dirEntries.Count);
                    entry = dirEntries[name];
                }
                catch (KeyNotFoundException)
                {
                    Trace.WriteLine("DirEntry FindEntry!!!exception");
                }

            }

            return entry;
        }

        /// <summary>
        /// The device with this sys_id whose address an entry's query (getEntryAddresses) waits
        /// for, or null.
        /// </summary>
        protected DirDevice FindPendingDevice(string sys_id)
        {
            // Entries are visited in key order, and the first pending device with an equal sys_id
            // wins. Only entries whose own flag is set are searched, so a device flagged directly
            // under an unflagged entry is not found.
            if (dirEntries != null)
            {
                foreach (DirEntry entry in dirEntries.Values)
                {
                    if (entry.PendingEntryAddressesQuery)
                    {
                        // Sys_id is compared with ==, an ordinal, case-sensitive string
                        // comparison.
                        DirDevice device = entry.Devices.Find(delegate(DirDevice d) { return d.PendingAddressQuery && d.Sys_id == sys_id; });
                        if (device != null)
                            return device;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Uses one name for both steps, as the entry key and as the device label. Because device
        /// labels hold only the part after " - ", a match needs an entry whose key equals the label
        /// of one of its own devices, e.g. key main holding device Hall - main.
        /// </summary>
        protected DirDevice FindDevice(string name)
        {
            Trace.WriteLine("DEBUG: (FindDevice) protected method");
            DirDevice dev = null;

            if (dirEntries != null && name != null)
            {
                DirEntry entry = FindEntry(name);
                if (entry != null)
                    dev = entry.FindDevice(name);
            }

            return dev;
        }




// Device Address
        public class DirDeviceAddress
        {
            /// <summary>
            /// All fields are null until set. parseDeviceAddress sets only the fields a reply
            /// carries non-empty, and GenerateDialAddress reads IPAddress, H323e164 and Phone.
            /// </summary>
            private string h323e164;
            private string h323Alias;
            private string h323Speed;
            private string sipAddr;
            private string sipSpeed;
            private string phone;
            /// <summary>
            /// Holds the reply's h323_num field as parseDeviceAddress stores it.
            /// GenerateDialAddress tries it before H323e164.
            /// </summary>
            private string ipAddress;


            public string H323e164
            {
                get
                {
                    return h323e164;
                }
                set
                {
                    h323e164 = value;
                }
            }
            public string H323Alias
            {
                get
                {
                    return h323Alias;
                }
                set
                {
                    h323Alias = value;
                }
            }
            public string H323Speed
            {

                get
                {
                    return h323Speed;
                }
                set
                {
                    h323Speed = value;
                }
            }
            public string SipAddr
            {
                get
                {
                    return sipAddr;
                }
                set
                {
                    sipAddr = value;
                }
            }
            public string SipSpeed
            {
                get
                {
                    return sipSpeed;
                }
                set
                {
                    sipSpeed = value;
                }
            }

            public string Phone
            {
                get
                {
                    return phone;
                }
                set
                {
                    phone = value;
                }
            }
            public string IPAddress
            {
                get
                {
                    return ipAddress;
                }
                set
                {
                    ipAddress = value;
                }
            }
        }

        //DirectoryEntry

        public class DirEntry
        {
            private string entryName;
            private string sys_id;
            private string sys_label;
            private string type;
            /// <summary>
            /// Null until the first AddDevice. The PendingEntryAddressesQuery setter,
            /// GetDeviceGroups and ClearDevices use it without a null check, so they need at least
            /// one device added first. Callers can also change the list directly, because it is
            /// public and also exposed through Devices.
            /// </summary>
            public List<DirDevice> devices;
            private bool pendingEntryAddressesQuery;

            public string EntryName
            {
                get { return entryName; }
            }

            public string Sys_Label
            {
                get { return sys_label; }
            }

            public List<DirDevice> Devices
            {
                get { return devices; }
            }
            public bool PendingEntryAddressesQuery
            {
                get
                {
                    return pendingEntryAddressesQuery;
                }
                set
                {
                    pendingEntryAddressesQuery = value;
                    // Every device takes the entry's state. The entry must already hold a device
                    // list, or the loop throws.
                    foreach (DirDevice device in devices)
                    {
                        device.PendingAddressQuery = value;
                    }

                }
            }
            /// <summary>
            /// Only the name is set; type, label and device list stay null until set.
            /// </summary>
            public DirEntry(string name)
            {
                entryName = name;
            }

            public void SetSys_id(string _sys_id)
            {
                sys_id = _sys_id;
            }
            public void SetType(string _type)
            {
                type = _type;
            }
            public void SetLabel(string _label)
            {
                sys_label = _label;
            }
            /// <summary>
            /// Returns the value set through SetType, which parseDeviceNames takes from the reply's
            /// type field.
            /// </summary>
            public string GetCodecType
            {
                get { return type; }
            }

            public override string ToString()
            {
                return entryName;
            }

            /// <summary>
            /// Appends without checking for duplicates, so callers look up with FindDevice first.
            /// The list starts with capacity 1.
            /// </summary>
            public void AddDevice(DirDevice device)
            {
                if (devices == null)
                {
                    devices = new List<DirDevice>(1);
                }

                if (devices != null)
                {
                    devices.Add(device);
                }
            }

            /// <summary>
            /// Returns the first device in list order whose Label equals the given label
            /// case-insensitively, or null when the list is null or nothing matches.
            /// GetDeviceGroups sorts the list, so which match comes first can change after it runs.
            /// </summary>
            public DirDevice FindDevice(string label)
            {
                DirDevice dev = null;
                Trace.WriteLine("DEBUG: device codec to find is " + label);
                Trace.WriteLine("DEBUG: devices is null " + (devices == null));
                if (devices != null)
                {
                    foreach (DirDevice device in devices)
                    {
                        Trace.WriteLine("(FindDevice)DEBUG: device label is " + device.Label);
                        if (device != null && string.Compare(device.Label, label, true) == 0)
                        {
                            dev = device;
                            break;

                        }

                    }
                }

                return dev;
            }

            //Group device by name assuming:
            // 1. Named devices with the same base name separated by "/" are considered one multi-codec system
            // 2. Named devices with the same base name that end in an integer are also considered one multi-codec 
            //    or multi-address system. e.g. RMX0, RMX1... RMXX
            // 3. All other devices are separate entries

            public DeviceGroup[] GetDeviceGroups()
            {

                // Make sure the devices are sorted
                devices.Sort();
                // Sort uses DirDevice.CompareTo, which puts devices in device-name order, and only
                // neighbours in that order with the same non-empty LabelBase share a group.
                // Example: Hall - cam1, Hall - cam2 and Hall - main have bases cam, cam and main,
                // giving two groups, [cam1, cam2] and [main].
                List<List<DirDevice>> listofList = new List<List<DirDevice>>();
                // One more than the index of the group being filled; it grows by one each time a
                // group opens.
                int outerIndex = 0;
                string priorLabelBase = "";
                foreach (DirDevice device in devices)
                {
                    // A device with a null or empty base always opens its own group, so such
                    // devices are never merged.
                    if ((device.LabelBase == null)
                        || (device.LabelBase.Length == 0)
                        || (device.LabelBase != priorLabelBase))
                    {
                        outerIndex = outerIndex + 1;
                        listofList.Add(new List<DirDevice>());
                        if (device.LabelBase == null)
                        {
                            priorLabelBase = "";
                        }
                        else
                        {
                            priorLabelBase = device.LabelBase;
                        }
                    }

                    listofList[outerIndex - 1].Add(device);
                }

                DeviceGroup[] deviceGroups = null;

                // An entry with no devices leaves no groups, and the method then returns null
                // rather than an empty array.
                if (listofList.Count > 0)
                {

                    int deviceGroupIndex = 0;
                    deviceGroups = new DeviceGroup[listofList.Count];
                    foreach (List<DirDevice> group in listofList)
                    {
                        if (group.Count > 0)
                        {
                            string deviceGroupName;
                            // With several groups, each name keeps the bare label to tell the
                            // groups apart, as in Hall - cam and Hall - main. With a single group
                            // the name is the base alone, Hall.
                            if (listofList.Count > 1)
                            {
                                deviceGroupName = group[0].GetDeviceNameAndBareLabel();
                            }
                            else
                            {
                                // We don't need the labels in the group name
                                // if these devices are not in groups  
                                deviceGroupName = ExtractBaseName(group[0].DeviceName);

                            }
                            deviceGroups[deviceGroupIndex] =
                                new DeviceGroup(deviceGroupName, group.ToArray());

                            // Type is set only here. A group of one device keeps a null Type,
                            // which GenerateDialAddress needs set before it can choose a branch.
                            if (group.Count > 1)
                            {
                                deviceGroups[deviceGroupIndex].Type = "multicodec";
                            }
                        }

                        deviceGroupIndex++;
                    }
                }

                return deviceGroups;
            }

            /// <summary>
            /// Empties the list but keeps the entry and its name in the directory map. The list
            /// must exist.
            /// </summary>
            public void ClearDevices()
            {
                devices.Clear();
            }

        }

        /// <summary>
        /// Ordered by DeviceName for GetDeviceGroups. Label, LabelBase and LabelIndex are derived
        /// from the part of the name after " - ".
        /// </summary>
        public class DirDevice : IComparable<DirDevice>
        {
            private string deviceName;
            private string label;
            private string labelBase;
            private string sys_id;

            private string codec;

            private int labelIndex;
            private DirDeviceAddress address;
            private bool pendingAddressQuery;

            public string DeviceName
            {
                get { return deviceName; }
                set { deviceName = value; }
            }
            public string Label
            {
                get { return label; }
                // Setting Label recomputes LabelBase and LabelIndex, so the three stay consistent.
                // Setting DeviceName updates none of them.
                set { label = value; SplitLabel(); }
            }

            public string Codec
            {
                get { return codec; }
                set { codec = value; }
            }

            public string LabelBase
            {
                get
                {
                    return labelBase;
                }
            }

            public int LabelIndex
            {
                get
                {
                    return labelIndex;
                }
            }

            public string Sys_id
            {
                get { return sys_id; }
                set { sys_id = value; }
            }

            public DirDeviceAddress Address
            {
                get { return address; }
                set { address = value; }
            }

            public bool PendingAddressQuery
            {
                get
                {
                    return pendingAddressQuery;
                }

                set
                {
                    pendingAddressQuery = value;
                }
            }
            /// <summary>
            /// Label is derived from the name here, so the name must not be null. For example, Hall
            /// - RMX2 gives label RMX2, base RMX and index 2.
            /// </summary>
            public DirDevice(string name, string _id)
            {
                this.deviceName = name;
                Sys_id = _id;
                this.Label = Directory.ExtractDeviceLabel(name);

            }
            public override string ToString()
            {

                if (label != null && label.Length > 0)
                {
                    return label;
                }
                else
                    return deviceName;
            }

            /// <summary>
            /// Compares device names with String.CompareTo, which is culture-sensitive. Both names
            /// must be non-null.
            /// </summary>
            public int CompareTo(DirDevice rhs)
            {
                return deviceName.CompareTo(rhs.DeviceName);
            }

            private void SplitLabel()
            {
                // Get the label name less any trailing digits. Choosing to make no distinction
                // between the different digits. e.g. RMX0, RMX1,... are treated as similarly 
                // indexed devices. Saving the index in case we need it later.

                string pattern = @"^(?<labelBase>(.*[^\d]))(?<labelIndex>(\d+))$";
                // The base must end in a non-digit, so a label of digits only, such as 42, does
                // not match and becomes its own base with index 0. An empty label also gets index
                // 0. For cam1x2 the greedy base is cam1x and the index is 2.
                Match m = Regex.Match(label, pattern);
                if (m.Success)
                {
                    labelBase = m.Groups["labelBase"].ToString();
                    try
                    {
                        // Digits beyond Int32 range, as in cam99999999999, throw OverflowException
                        // here. The base is still cam and the index falls back to 0.
                        labelIndex = Convert.ToInt32(m.Groups["labelIndex"].ToString());
                    }
                    catch (Exception)
                    {
                        labelIndex = 0;
                    }
                }
                else
                {
                    labelBase = label;
                    labelIndex = 0;
                }
            }

            /// <summary>
            /// Returns the device's base name plus " - " and the label without its trailing digits,
            /// so Hall - RMX1 gives Hall - RMX. With an empty label only the base name is returned.
            /// </summary>
            public String GetDeviceNameAndBareLabel()
            {
                StringBuilder sb = new StringBuilder(Directory.ExtractBaseName(deviceName));
                if (label != null && label.Length > 0)
                {
                    sb.Append(EntryLabelDelim);
                    sb.Append(labelBase);
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// A named set of devices dialled together. Clone is shallow, so the copy shares the same
        /// Devices array and device objects.
        /// </summary>
        public class DeviceGroup : ICloneable
        {
            private string name;
            private String sys_id;
            private String sys_label;
            private String type;
            private DirDevice[] devices;



            object ICloneable.Clone()
            {
                return this.Clone();
            }

            public DeviceGroup Clone()
            {
                return (DeviceGroup)this.MemberwiseClone();
            }

            public string Name
            {
                get { return name; }
                set { name = value; }
            }

            public string Sys_id
            {
                get { return sys_id; }
                set { sys_id = value; }
            }

            public string Sys_label
            {
                get { return sys_label; }
                set { sys_label = value; }
            }

            public string Type
            {
                get { return type; }
                set { type = value; }
            }

            public string BareName
            {
                get
                {
                    // Name without its last " - " part, so Hall - cam gives Hall.
                    return ExtractBaseName(name);
                }
            }

            public DirDevice[] Devices
            {
                get { return this.devices; }
                set { devices = value; }
            }

            /// <summary>
            /// Gives 0 when no array is set, so callers can test Length without a null check.
            /// </summary>
            public int Length
            {
                get {
                    if (devices == null)
                      return 0;
                    else  
                      return devices.Length;
                }
            }

            /// <summary>
            /// deviceList must hold at least one device, because the group's Sys_id is copied from
            /// the first. The array is stored as given, not copied.
            /// </summary>
            public DeviceGroup(string deviceGroupName, DirDevice[] deviceList)
            {
                this.name = deviceGroupName;
                this.devices = deviceList;

                this.Sys_id = deviceList[0].Sys_id;

                Trace.WriteLine("DEBUG: DeviceGroup Constructor");
                Trace.WriteLine("DEBUG: system id is " + this.Sys_id);
                Trace.WriteLine("DEBUG: devices length is " + deviceList.Length);

            }

            public override string ToString()
            {
                // Falls back to the first device's text, its label or else its name, when Name is
                // null or empty. With no devices the result stays null or empty.
                string friendlyName = name;
                if (friendlyName == null || friendlyName.Length == 0)
                {
                    if (devices != null && devices.Length > 0)
                    {
                        friendlyName = devices[0].ToString();
                    }

                }
                return friendlyName;
            }

            public bool IsTelepresenceSystem()
            {
                // True for any group with at least one device, which covers every group
                // GetDeviceGroups builds.
                return Length > 0;
            }

            public string[] GenerateDialAddress()
            {
                Trace.WriteLine("DEBUG: enter string[] GenerateDialAddress() ");
                Trace.WriteLine("DEBUG: entry name is " + this.Name);

                // Branches are tried in this order: group, multicodec, more than one device of any
                // other type, video, phone; any other type returns null. So a video or phone group
                // with two devices takes the multi-device branch. Type must be set, and every
                // device read must have an Address.
                string[] address;

                if (Type.Equals("group"))
                {

                    address = new string[1];
                    // No separator is inserted, so Name Sales gives groupSales.
                    address[0] = "group" + Name;
                }
                else if (Type.Equals("multicodec"))
                {
                    Trace.WriteLine("DEBUG: multicodec site codecs number is " + this.Devices.Length);
                    int numOfCodecs = Devices.Length;
                    address = new string[numOfCodecs];

                    for (int i = 0; i < numOfCodecs; i++)
                    {
                        // IPAddress (the reply's h323_num) is tried before H323e164 (h323_ext).
                        // Each string reads h323, the address, the quoted Name and Sys_label; for
                        // example, 5501 with Name Hall - cam and Sys_label main gives h323 5501
                        // "Hall - cam" main. A null Sys_label leaves a trailing space.
                        if (Devices[i].Address.IPAddress != null)
                        {
                            string addressContent = "h323 " + Devices[i].Address.IPAddress + " \"" + Name + "\" " + Sys_label;
                            address[i] = addressContent;
                        }
                        else if (Devices[i].Address.H323e164 != null)
                        {
                            string addressContent = "h323 " + Devices[i].Address.H323e164 + " \"" + Name + "\" " + Sys_label;
                            address[i] = addressContent;
                        }
                        else
                        {
                            // A codec without an address leaves the whole site without one.
                            address = null;
                            break;
                        }

                    }

                }
                else if (Devices.Length > 1)
                {
                    // Uses the same per-device rule as the multicodec branch. Any device without
                    // either address makes the result null, even when earlier devices had one.
                    int i = Devices.Length;
                    address = new string[i];

                    for (int count = 0; count < i; count++)
                    {
                        if (Devices[count].Address.IPAddress != null)
                        {
                            string addressContent = "h323 " + Devices[count].Address.IPAddress + " \"" + Name + "\" " + Sys_label;
                            address[count] = addressContent;
                        }
                        else if (Devices[count].Address.H323e164 != null)
                        {
                            string addressContent = "h323 " + Devices[count].Address.H323e164 + " \"" + Name + "\" " + Sys_label;
                            address[count] = addressContent;
                        }
                        else
                        {
                            address = null;
                            break;
                        }

                    }
                }
                else if (Type.Equals("video"))
                {
                    // Reads only the first device, with the same order of preference as above.
                    if (Devices[0].Address.IPAddress != null)
                    {
                        address = new string[1];
                        address[0] = "h323 " + Devices[0].Address.IPAddress + " \"" + Name + "\" " + Sys_label;

                    }
                    else if (Devices[0].Address.H323e164 != null)
                    {
                        address = new string[1];
                        address[0] = "h323 " + Devices[0].Address.H323e164 + " \"" + Name + "\" " + Sys_label;

                    }
                    else
                    {
                        address = null;


                    }

                }
                else if (Type.Equals("phone"))
                {
                    address = new string[1];
                    // Uses the first device's Phone, taken from phone_num in the reply. A null
                    // Phone yields just phone followed by a space.
                    address[0] = "phone " + Devices[0].Address.Phone;
                }
                else
                {
                    address = null;

                }

                if (address != null)
                {
                    foreach (string i in address)
                    {
                        Trace.WriteLine("DEBUG: address to Dial or to Add is " + i);
                    }
                }

                return address;





            }





        }












    }



}
