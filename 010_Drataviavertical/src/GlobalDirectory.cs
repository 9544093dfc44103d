using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Dratavia.vertical
{
	/// <summary>
	/// Represents a global directory on the codec: the contents of the Global Address Book.
    /// Through this class you can discover which groups are available and, for each group, display
    /// all the group members and their individual sites.
	/// </summary>
	public class GlobalDirectory : Directory
	{
		/// <summary>
		/// Class to carry the Event Arguments for the Group List Event.
		/// </summary>
		public class groupListEventArgs : EventArgs
		{
			/// <summary>
			/// Set once in the constructor and handed out as the same array, so a handler that
			/// edits it edits what every other handler sees.
			/// </summary>
			private string[] _groupNames;

			public groupListEventArgs(List<string> groups)
			{
				// The list is copied here, so later clearing or refilling of the group list does
				// not change what a handler was given.
				this._groupNames = groups.ToArray() ;
			}

            public string[] GroupNames
			{
				get
				{
					return _groupNames ;
				}
			}
		}
        /// <summary>
        /// Class to carry the Event Arguments for the Group Members Event.
        /// </summary>
        public class groupMembersEventArgs : EventArgs
        {
            private GlobalDirEntry[] _dirEntries;

            public groupMembersEventArgs(SortedDictionary<string, Directory.DirEntry> entries)
            {
                // With a null dictionary the array stays null, so handlers must check DirEntries
                // for null rather than for zero length.
                if (entries != null)
                {
                    int i = 0;
                    _dirEntries = new GlobalDirEntry[entries.Count];
                    foreach (KeyValuePair<string, Directory.DirEntry> kvp in entries)
                    {
                        // The array follows the dictionary's sorted key order. The cast fails if
                        // any entry in the dictionary is not a GlobalDirEntry.
                        _dirEntries[i++] = (GlobalDirEntry)kvp.Value;
                    }
                }
            }

            public GlobalDirEntry[] DirEntries
            {
                get
                {
                    return _dirEntries;
                }
            }
        }

        public class groupMembersSearchEventArgs : EventArgs
        {
            private GlobalDirEntry[] _dirEntries;

            public groupMembersSearchEventArgs(SortedDictionary<string, Directory.DirEntry> entries)
            {
                if (entries != null)
                {
                    int i = 0;
                    _dirEntries = new GlobalDirEntry[entries.Count];
                    foreach (KeyValuePair<string, Directory.DirEntry> kvp in entries)
                    {
                        // Same copy as the group-members arguments, so search results come out in
                        // sorted key order too.
                        _dirEntries[i++] = (GlobalDirEntry)kvp.Value;
                    }
                }
            }

            public GlobalDirEntry[] DirEntries
            {
                get
                {
                    return _dirEntries;
                }
            }
        }
        public class deviceAddressEventArgs : EventArgs
        {
            private SortedDictionary<string, Directory.DirEntry> _dirEntries;
            public deviceAddressEventArgs(SortedDictionary<string, Directory.DirEntry> dirEntries)
            {
                // The live dictionary is passed on rather than copied, so it keeps changing as
                // later messages arrive.
                this._dirEntries = dirEntries;
            }
            public SortedDictionary<string, Directory.DirEntry> DirEntries
            {
                get
                {
                    return _dirEntries;
                }
            }
        }

        public class entryAddressesEventArgs : EventArgs
        {
            private DirEntry _entry;
            public entryAddressesEventArgs(DirEntry entry)
            {
                this._entry = entry;
            }
            public DirEntry Entry
            {
                get
                {
                    return _entry;
                }
            }
        }

        public class GlobalDirDevice : Directory.DirDevice
        {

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

            public string Filter
            {
                get { return filter; }
                set { filter = value; }
            }

            public string H350BaseDN
            {
                get { return h350BaseDN; }
                set { h350BaseDN = value; }
            }

            public GlobalDirDevice(string name, string id)
            : base(name, id) { }

            private string sys_label = null;
            private string type = null;
            private string filter = null;
            private string h350BaseDN = null;

        }

        public class GlobalDirEntry : Directory.DirEntry
        {
            public GlobalDirEntry(string name)
            : base(name) { }

            /// <summary>
            /// Adds a device to this entry
            /// </summary>
            /// <param name="name">Device name</param>
            /// <param name="sys_label">System label</param>
            /// <param name="sys_id">Device ID</param>
            public GlobalDirDevice AddDevice(string name, string sys_label, string sys_id)
            {
                // An existing device with the same name is returned as is, so a repeated member
                // line never makes a duplicate device and does not update its label or id.
                GlobalDirDevice device = (GlobalDirDevice)FindDevice(name);
                if (device == null)
                {
                    device = new GlobalDirDevice(name, sys_id);
                    if (device != null)
                    {
                        device.Sys_label = sys_label;
                        device.Sys_id = sys_id;
                        device.Filter = "";
                        device.H350BaseDN = "";
                        AddDevice(device);
                        // The device id goes to the base constructor and is also set through
                        // Sys_id.
                        Trace.WriteLine("DEBUG: AddDevice()" + sys_label + " id is " + sys_id);
                    }
                }
                return device;
            }
        }

		/// <summary>
		/// Standard delegate for Events.
        /// Supplies the EventArgs above for the Group List, Group Members, and EntryAddresses Events. Allows
        /// your application to find out the result of queries for the Group List, Group Membership, and for
        /// what addresses correspond to an entry.
		/// </summary>
        public delegate void groupListEvent(object sender, groupListEventArgs ev);
        /// <summary>
        /// The event tells your function that the members of a group are available. It occurs in response
        /// to calling getGroupMembers and it includes the entries of the group.
        /// </summary>
        public delegate void groupMembersEvent(object sender, groupMembersEventArgs ev);
        public delegate void groupMembersSearchEvent(object sender, groupMembersSearchEventArgs ev);

        public delegate void deviceAddressEvent(object sender, deviceAddressEventArgs ev);
        /// <summary>
        /// The EntryAddresses event tells your application when it has the addresses associated with
        /// devices in an entry. Arrives in response to calling getEntryAddresses.
        /// </summary>
        public delegate void entryAddressesEvent(object sender, entryAddressesEventArgs ev);

        public event groupListEvent OnGroupListEvent;
        public event groupMembersEvent OnGroupMembersEvent;
        public event groupMembersSearchEvent OnGroupMembersSearchEvent;
        public event deviceAddressEvent OnDeviceAddressEvent;
        public event entryAddressesEvent OnEntryAddressesEvent;
		/// <summary>
		/// The group that getGroupMembers last asked for.
		/// </summary>
		private string activeGroup;
		protected List<string> groupNames;

		public string ActiveGroup
		{
			get
			{
				return activeGroup;
			}
		}

		public GlobalDirectory(VsxApi api)
        : base(api) { }

		/// <summary>
		/// Queries the codec for the complete group list. At the end of querying it will fire the
        /// OnGroupListEvent event to indicate that a list is available, with the names of the groups found.
        /// If no groups are found the list will be empty.
        /// If you are monitoring the event concurrently with calling this function
        /// you may receive partial group lists. Therefore you should only use this result in the
        /// event handler.
		/// </summary>
		public void getGroupList()
		{
			if(api != null)
			{
				// The list is emptied rather than replaced, so arguments from an earlier event
				// keep their own copy.
				if( groupNames != null )
				{
					groupNames.Clear() ;
				}
				api.SendAPICommand("gaddrbook grouplist") ;
			}
		}

		/// <summary>
		/// Queries the codec for the group members based upon a group name.
        /// This clears any existing group membership information, and then proceeds to discover the
        /// members of the group. While receiving messages about group members
        /// this does not fire an event: It fires the OnGroupMembersEvent event when the query is complete.
        /// Other than that it just updates whatever data is in the GlobalDirectory object wherever it was.
        /// Note that if you call getGroupMembers twice rapidly, or look at the GlobalDirectory's group data
        /// while receiving messages from a call, you may receive partial/incorrect information.
        /// </summary>
        /// <param name="groupName">Name of the group, obtained from getGroupList</param>
		public void getGroupMembers(string groupName)
		{
			if(api != null && groupName != null && groupName.Length > 0)
			{
				// Entries are only cleared once some exist. On the very first query
				// parseGroupMember creates the dictionary instead.
				if( dirEntries != null )
				{
					ClearEntries() ;
				}
				activeGroup = groupName ;
				// Line breaks are removed so the name cannot end the command early. The quotes
				// keep names with spaces as one argument.
				api.SendAPICommand("gaddrbook group \"" + StripLineBreaks(groupName) + "\"");
			}
		}

        public void getDeviceAddress(string deviceName,string sys_label, string sys_id)
        {
            if(api != null)
            {
                api.SendAPICommand("gaddrbook address \"" + StripLineBreaks(sys_id) + "\"");
            }
        }

        public void getEntryAddresses(Directory.DeviceGroup deviceGroup)
        {
            if (deviceGroup != null)
            {
                // The entry is looked up by the group's name, so a device group whose name matches
                // no parsed entry sends no query.
                GlobalDirEntry entry = (GlobalDirEntry)FindEntry(deviceGroup.Name);
                if (entry != null)
                {
                    getEntryAddresses(entry);
                }
            }
        }

        public void getEntryAddresses(GlobalDirEntry entry)
        {
            if (entry != null && entry.Devices.Count > 0)
            {
                // Only the first device is queried here. Any other device with a pending query is
                // handled later by CheckPendingEntryAddressesQuery.
                GlobalDirDevice device = (GlobalDirDevice)entry.Devices[0];
                if (device != null)
                {
                    // This flag lets CheckPendingEntryAddressesQuery tell that an entry-level
                    // request is in progress.
                    entry.PendingEntryAddressesQuery = true;
                    getDeviceAddress(device.DeviceName, device.Sys_label, device.Sys_id);
                }
            }
        }
        public void SearchGlobelDir(string strToSearch)
        {
            if (api != null)
            {
                // Search results share the member dictionary, so a search discards any group
                // membership loaded before it.
                ClearEntries();
                // The search text is quoted, so a term with spaces reaches the codec as one.
                api.SendAPICommand("gaddrbook names search \"" + StripLineBreaks(strToSearch) + "\"");
            }
        }
		/// <summary>
		/// This is called when the specific event is received indicating that a message
        /// regarding the Global Address Book was received by the program (by registering for
        /// inter-class communication through the VsxApi object). It is advised that once you create
        /// a GlobalDirectory object, you never call this method yourself unless you know what you are doing.
        /// </summary>
        /// <param name="abData">Message data from codec</param>
		public void globalAddrBookEvent(string abData)
		{
            // Order matters because the tests are plain substring checks. "group:" lines must be
            // caught before the looser "group ... done" test, and "name:" member lines before the
            // address and done tests.
            if (abData.Contains("group:"))
            {
                parseGroupName(abData);
            }
            else if ( abData.Contains("grouplist done") )
            {
                groupListDone();
            }
            else if (abData.Contains("name:") )
            {
                parseGroupMember(abData);
            }
            else if (abData.Contains("group ") && abData.Contains(" done"))
            {
                groupDone(abData);
            }
            else if (abData.Contains("h323_") || abData.Contains("sip_") || abData.Contains("phone_"))
            {
                Trace.WriteLine("DEBUG: Global dir address parsing start!");
                parseDeviceAddress(abData);
            }
            else if (abData.Contains("address ") && abData.Contains(" done"))
            {
                deviceDone(abData);
            }
            else if (abData.Contains("search ") && abData.Contains(" done"))
            {
                searchDone(abData);
            }
		}

        private void groupListDone()
        {
            if (groupNames != null)
            {
                // Sorting here means handlers get the names in alphabetical order whatever order
                // the codec sent them in.
                groupNames.TrimExcess();
                groupNames.Sort();
            }
            if (OnGroupListEvent != null)
            {
                // If no group line ever arrived, groupNames is still null and the list is empty.
                OnGroupListEvent(this, new groupListEventArgs(groupNames != null ? groupNames : new List<string>()));
            }
        }

        private void groupDone(string abData)
        {
            if (OnGroupMembersEvent != null)
            {
                // Fired for any message containing "group " and " done". The group name in the
                // message is not compared with activeGroup.
                OnGroupMembersEvent(this, new groupMembersEventArgs(dirEntries));
            }
        }

        private void searchDone(string abData)
        {
            Trace.WriteLine("DEBUG: globel dir search done");
            if (OnGroupMembersSearchEvent != null)
            {
                OnGroupMembersSearchEvent(this, new groupMembersSearchEventArgs(dirEntries));
            }
        }
        private void deviceDone(string abData)
        {
            string[] addressLabels = ParseMsgNoLabels(abData);
            if (addressLabels != null && addressLabels.Length >= 2 && OnDeviceAddressEvent != null)
            {
                Trace.WriteLine("DEBUG: (deviceDone)device label is " + addressLabels[0]);
                Trace.WriteLine("DEBUG: (deviceDone)device id is " + addressLabels[1]);
                Trace.WriteLine("DEBUG: OnDeviceAddressEvent received Msg");
                // The arguments carry the whole entry dictionary, not only the device that was
                // queried.
                OnDeviceAddressEvent(this, new deviceAddressEventArgs(dirEntries));
            }
            // An entry's device is answered: the entry queries its next device or raises
            // OnEntryAddressesEvent.
            DirDevice answered = addressLabels.Length > 2 ? FindPendingDevice(addressLabels[2]) : null;
            if (answered != null)
            {
                answered.PendingAddressQuery = false;
                foreach (DirEntry entry in dirEntries.Values)
                {
                    if (entry.Devices.Contains(answered))
                    {
                        CheckPendingEntryAddressesQuery((GlobalDirEntry)entry);
                        break;
                    }
                }
            }
        }

        private void CheckPendingEntryAddressesQuery(GlobalDirEntry entry)
        {
            if (entry != null && entry.PendingEntryAddressesQuery)
            {
                // Only one device is queried per call, so an entry with several pending devices
                // needs one call per reply before the entry event fires.
                bool pendingQuery = false;
                foreach (GlobalDirDevice device in entry.Devices)
                {
                    if (device.PendingAddressQuery)
                    {
                        pendingQuery = true;
                        getDeviceAddress(device.DeviceName, device.Sys_label, device.Sys_id);
                        break;
                    }
                }
                if (!pendingQuery)
                {
                    entry.PendingEntryAddressesQuery = false;
                    if (OnEntryAddressesEvent != null)
                    {
                        OnEntryAddressesEvent(this, new entryAddressesEventArgs(entry));
                    }
                }
            }
        }

        private void parseGroupName(string abData)
        {
            try
            {
                int groupTagPos = abData.IndexOf("group:");
                if (groupTagPos >= 0)
                {
                    // Six is the length of "group:", so this keeps only the text after the tag.
                    string groupName = abData.Remove(0, groupTagPos + 6);
                    // Quotes and line endings are trimmed, so a name like "Sales" is stored as
                    // Sales.
                    char[] tokensToTrim = { ' ', '\r', '\n', '"' };
                    groupName = groupName.Trim(tokensToTrim);
                    if (groupNames == null)
                    {
                        groupNames = new List<string>();
                    }
                    // Checking for duplicates keeps a group that is listed twice from appearing
                    // twice in the event.
                    if (groupNames != null && !isGroupNamePresent(groupName))
                    {
                        groupNames.Add(groupName);
                    }
                }
            }
            catch (Exception) { }
        }

        private void parseGroupMember(string abData)
        {
            // Labels that are not recognised are ignored. A field that is absent stays null.
            LabelValuePair[] pairs = ParseMsgWithLabels(abData);
            string fullName = null;
            string label = null;
            string sys_id = null;
            string type = null;
            for (int i = 0; i < pairs.Length; i++)
            {
                if (pairs[i].Label.Equals("name"))
                {
                    fullName = pairs[i].Value;
                }
                else if (pairs[i].Label.Equals("sys_label"))
                {
                    label = pairs[i].Value;
                }
                else if (pairs[i].Label.Equals("sys_id"))
                {
                    sys_id = pairs[i].Value;
                }
                else if (pairs[i].Label.Equals("type"))
                {
                    type = pairs[i].Value;
                }
            }
            if (fullName != null && fullName.Length > 0)
            {
                string baseName = ExtractBaseName(fullName);
                if (dirEntries == null)
                {
                    dirEntries = new SortedDictionary<string, DirEntry>();
                }
                if (dirEntries != null)
                {
                    GlobalDirEntry entry = null;
                    try
                    {
                        // Entries are stored under baseName, or baseName-label when there is a
                        // label; a missing key is only traced.
                        entry = (GlobalDirEntry)dirEntries[label == null ? baseName : baseName + "-" + label];
                        entry.SetType(type);
                    }
                    catch (KeyNotFoundException)
                    {
                        Trace.WriteLine("Debug:parseGroupMember(string abData)!!!!!Key not found");
                        Trace.WriteLine("Debug: Data is " + abData);
                        Trace.WriteLine("Debug: Name is " + fullName);
                        Trace.WriteLine("Debug: label is " + label);
                        Trace.WriteLine("Debug: dirEntries are " + dirEntries.ToString());
                        
                    }
                    if (entry == null)
                    {
                        // A new entry is keyed by baseName plus "-" plus label when a label
                        // exists. For example name Ann and label Office gives the key Ann-Office,
                        // so the same person with several labels gets several entries.
                        entry = new GlobalDirEntry(baseName);
                        entry.SetType(type);
                        Trace.WriteLine("DEBUG: entry created by name " + baseName);

                        try{
                            Trace.WriteLine("DEBUG: start to add entry to dirEntries");
                            if (label == null)
                            {
                                dirEntries.Add(baseName, entry);
                            }
                            else
                            {
                                dirEntries.Add(baseName+"-"+label, entry);
                            }
                            Trace.WriteLine("DEBUG: finishe adding entry to dirEntries");
                        }
                        catch (ArgumentException)
                        {
                            Trace.WriteLine("DEBUG: parseGroupMember() ArgumentException");
                            // A key that is already present drops this line, so the first entry
                            // under a key wins.
                            entry = null;
                        }
                        
                    }
                    if(entry != null) {
                        // The device name follows the same pattern as the entry key. With no label
                        // it ends in "-" because a null label joins as empty text.
                        entry.AddDevice(baseName+"-"+label,label,sys_id);
                        entry.SetType(type);
                    }
                }
            }
        }

        private bool isGroupNamePresent(string checkName)
        {
            bool isPresent = false;
            if (checkName != null && groupNames != null)
            {
                foreach (string name in groupNames)
                {
                    if (checkName.Equals(name))
                    {
                        isPresent = true;
                        break;
                    }
                }
            }
            return isPresent;
        }
    }
}
