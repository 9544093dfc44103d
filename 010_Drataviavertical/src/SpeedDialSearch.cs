/*
 * Requests video or phone speed-dial names, or the address of one speed-dial entry, and collects
 * the parsed replies in the inherited dirEntries map. The expected order is a Search call, then
 * one Parse call per reply, then the matching Done call, which raises an event from the map. Name
 * replies go to the inherited parseDeviceNames. Address replies are parsed here into a per-codec
 * LocalDirDevice under the entry's name. All three flows share one dirEntries, so starting a new
 * search discards or clears whatever an earlier one collected.
 */
using System;
using System.Collections.Generic;
using Dratavia.vertical;
using System.Diagnostics;

namespace Dratavia.vertical
{
	/// <summary>
	/// Reuses LocalDirectory's api field, dirEntries map and lookup helpers, and adds speed-dial
	/// requests and completion events.
	/// </summary>
	public class SpeedDialSearch : LocalDirectory
	{		
	    #region Event Handling
        /// <summary>
        /// Copies the map's values into an array in the SortedDictionary's key order, so handlers
        /// get entries sorted by key. A null map leaves DirEntries null rather than empty.
        /// </summary>
        public class SpeedDialEntrySearchEventArgs : EventArgs
        {
            private Directory.DirEntry[] _dirEntries;
            public SpeedDialEntrySearchEventArgs(SortedDictionary<String, Directory.DirEntry> entries)
            {
                if (entries != null)
                {
                    int i = 0; 
                    _dirEntries = new Directory.DirEntry[entries.Count];
                    foreach (KeyValuePair<string, Directory.DirEntry> kvp in entries)
                    {
                        _dirEntries[i++] = kvp.Value;
                    }
                }
               
            }
           
            public Directory.DirEntry[] DirEntries
            {
                get { return _dirEntries; }
            }
        }

        /// <summary>
        /// Same snapshot as the video args class; it is a separate type so phone results go to
        /// their own event.
        /// </summary>
        public class AudioSpeedDialEntrySearchEventArgs : EventArgs
        {
            private Directory.DirEntry[] _dirEntries;
            public AudioSpeedDialEntrySearchEventArgs(SortedDictionary<String, Directory.DirEntry> entries)
            {
                if (entries != null)
                {
                    int i = 0; 
                    _dirEntries = new Directory.DirEntry[entries.Count];
                    foreach (KeyValuePair<string, Directory.DirEntry> kvp in entries)
                    {
                        _dirEntries[i++] = kvp.Value;
                    }
                }                                
            }
           
            public Directory.DirEntry[] DirEntries
            {
                get { return _dirEntries; }
            }
        }

        /// <summary>
        /// Passes the live map itself rather than a copy, so a later SearchSpeedDialAddress, which
        /// clears that same instance, also empties what a handler holds.
        /// </summary>
        public class SpeedDialAddressEventArgs : EventArgs
        {
            private SortedDictionary<String, Directory.DirEntry> dirEntries;
            public SpeedDialAddressEventArgs(SortedDictionary<String, Directory.DirEntry> _dirEntries)
            {
                dirEntries = _dirEntries;
            }
            public SortedDictionary<String, Directory.DirEntry> DirEntry
            {
                get { return dirEntries; }
            }
        }

        public delegate void SpeedDialEntrySearchEvent(object sender, SpeedDialEntrySearchEventArgs ev);
        public delegate void AudioSpeedDialEntrySearchEvent(object sender, AudioSpeedDialEntrySearchEventArgs ev);
        public delegate void SpeedDialAddressEvent(object sender, SpeedDialAddressEventArgs ev);
        public event SpeedDialEntrySearchEvent OnSpeedDialEntrySearchEvent;
        public event AudioSpeedDialEntrySearchEvent OnAudioSpeedDialEntrySearchEvent;
        public event SpeedDialAddressEvent OnSpeedDialAddressEvent;
        #endregion
              
        public SpeedDialSearch(VsxApi api) : base(api)
        {
        }

        /// <summary>
        /// Drops the previous map before asking for video names, so entries from an earlier search
        /// are not reported again by SpeedDialEntriesDone.
        /// </summary>
        public void SearchSpeedDial()
        {
            if (api != null)
            {
                if (dirEntries != null)
                {
                    // Clearing before nulling also empties the old map for anyone still holding
                    // it, such as a handler that got it through SpeedDialAddressEventArgs.
                    dirEntries.Clear();
                    dirEntries = null;
                }
                api.SendAPICommand("Speeddial names video");
            }            
        }

        public void SearchAudioSpeedDial()
        {
            if (api != null)
            {
                if (dirEntries != null)
                {
                    dirEntries.Clear();
                    dirEntries = null;
                }
                api.SendAPICommand("Speeddial names phone");
            }            
        }

        /// <summary>
        /// Unlike the name searches, this keeps the same map instance and only clears it. Name and
        /// label are wrapped in double quotes so they may contain spaces; quotes inside them are
        /// not escaped.
        /// </summary>
        public void SearchSpeedDialAddress(string name, string label)
        {
            if (api != null)
            {
                if (dirEntries != null)
                {
                    dirEntries.Clear();
                }
                api.SendAPICommand("speeddial address \"" + name + "\" \"" + label + "\"");
            }        
        }

        /// <summary>
        /// Handles one name reply by passing the reply text to the inherited parseDeviceNames;
        /// video and phone replies share this parser.
        /// </summary>
        public void ParseSpeedDialNames(string evString)
        {
            Trace.WriteLine("DEBUG:ParseSpeedDialNames() ");
            parseDeviceNames(evString);
        }

        public void ParseAudioSpeedDialNames(string evString)
        {
            Trace.WriteLine("DEBUG:ParseAudioSpeedDialNames() ");
		    parseDeviceNames(evString);
        }

        /// <summary>
        /// Raises the video-list event with an array snapshot of dirEntries. If no reply recreated
        /// the map after SearchSpeedDial nulled it, handlers receive null DirEntries.
        /// </summary>
        public void SpeedDialEntriesDone()
        {
            Trace.WriteLine("DEBUG:SpeedDialEntriesDone() ");
            if (OnSpeedDialEntrySearchEvent != null)
            {
                OnSpeedDialEntrySearchEvent(this, new SpeedDialEntrySearchEventArgs(dirEntries));
            }
        }

        /// <summary>
        /// Same as SpeedDialEntriesDone but for the phone list; both read the one shared map.
        /// </summary>
        public void AudioSpeedDialEntriesDone()
        {
            Trace.WriteLine("DEBUG:AudioSpeedDialEntriesDone() ");
            if (OnAudioSpeedDialEntrySearchEvent != null)
            {
                OnAudioSpeedDialEntrySearchEvent(this, new AudioSpeedDialEntrySearchEventArgs(dirEntries));
            }
        }

        public void ParseSpeedDialAddress(String evString)
        {
            Trace.WriteLine("DEBUG:ParseSpeedDialAddress() ");
            parseSpeedDialDeviceAddress(evString);
        }

        /// <summary>
        /// Hands handlers the map itself; the entry named in the request carries the address fields
        /// set by parseSpeedDialDeviceAddress.
        /// </summary>
        public void ParseSpeedDialAddressDone()
        {
            Trace.WriteLine("DEBUG:ParseSpeedDialAddressDone() ");
            if (OnSpeedDialAddressEvent != null)
            {
                OnSpeedDialAddressEvent(this, new SpeedDialAddressEventArgs(dirEntries));
            }
        }

        /// <summary>
        /// Splits the reply into label/value pairs. The first value is taken as the entry name and
        /// later pairs are matched by exact, case-sensitive label; unknown labels are ignored and a
        /// repeated label keeps its last value. The entry is then found or created by name, the
        /// device for the reply's codec is found or created, and each non-empty field overwrites
        /// the stored one. A reply with fewer than two pairs changes nothing.
        /// </summary>
        protected void parseSpeedDialDeviceAddress(string abData)
        {
            Trace.WriteLine("DEBUG: Start parsing the replied address");
            Directory.LabelValuePair[] kvpArrays = Directory.ParseMsgMixed(abData);
            if (kvpArrays != null)
            {
                if (kvpArrays.Length > 1)
                {
                    String codec = null;
                    String label = null;
                    String strname = null;
                    String h323num = null;
                    String sip_h323 = null;
                    String spd_h323 = null;
                    String sip_sip = null;
                    String sip_spd = null;
                    String sys_id = null;
                    String h323alias = null;
                    String phone_num = null;

                    strname = kvpArrays[0].Value;
                    Trace.WriteLine("DEBUG: output entry name : " + strname);
                    // Variable names do not follow the labels. h323_ext goes through sip_h323 to
                    // H323e164, h323_spd through spd_h323 to H323Speed, sip_spd through sip_sip to
                    // SipSpeed, sip_num through sip_spd to SipAddr, and h323_num through h323num
                    // to IPAddress. Keep each pairing intact when editing.
                    for (int i = 1; i < kvpArrays.Length; ++i)
                    {
                        if (kvpArrays[i].Label.Equals("sys_id"))
                        {
                            sys_id = kvpArrays[i].Value;
                        }
                        else if (kvpArrays[i].Label.Equals("h323_spd"))
                        {
                            spd_h323 = kvpArrays[i].Value;
                        }
                        else if (kvpArrays[i].Label.Equals("h323_num"))
                        {
                            h323num = kvpArrays[i].Value;
                        }
                        else if (kvpArrays[i].Label.Equals("h323_ext"))
                        {
                            sip_h323 = kvpArrays[i].Value;
                        }
                        else if (kvpArrays[i].Label.Equals("sip_spd"))
                        {
                            sip_sip = kvpArrays[i].Value;
                        }
                        else if (kvpArrays[i].Label.Equals("sip_num"))
                        {
                            sip_spd = kvpArrays[i].Value;
                        }
                        else if (kvpArrays[i].Label.Equals("phone_num"))
                        {
                            phone_num = kvpArrays[i].Value;
                        }
                        else if (kvpArrays[i].Label.Equals("codec"))
                        {
                            codec = kvpArrays[i].Value;
                        }
                        else if (kvpArrays[i].Label.Equals("sys_label"))
                        {
                            label = kvpArrays[i].Value;
                        }
                    }

                    // A name search may have nulled the map, so it is recreated here before the
                    // entry is stored.
                    if (dirEntries == null)
                    {
                        Trace.WriteLine("DEBUG: create new SortedDictionary ");
                        dirEntries = new SortedDictionary<String, Directory.DirEntry>();
                    }
                    
                    if (dirEntries != null)
                    {
                        // Reusing an existing entry means a second reply for the same name updates
                        // or adds a device instead of creating a duplicate entry.
                        Directory.DirEntry entry = FindEntry(strname);

                        if (entry == null)
                        {
                            entry = new Directory.DirEntry(strname);
                            try
                            {
                                // Add throws ArgumentException for a key already present; a null
                                // name throws ArgumentNullException, which this catch also takes.
                                // Either way entry becomes null and the reply is dropped.
                                dirEntries.Add(strname, entry);
                            }
                            catch (System.ArgumentException)
                            {
                                Trace.WriteLine("DEBUG: parseLocalDeviceAddress() ArgumentException");
                                entry = null;
                            }
                        }
                        if (entry != null)
                        {
                            // Find Local Dir Device
                            LocalDirDevice device = (LocalDirDevice)FindLocalDevice(entry, codec);
                            // There is one device per codec: a reply for a codec not yet on the
                            // entry adds a new LocalDirDevice. The cast above requires the lookup
                            // to return that type.
                            if (device == null)
                            {
                                Trace.WriteLine("DEBUG: Create device for multicodec");
                                device = new LocalDirDevice(strname);
                                device.Codec = codec;
                                device.Label = label;
                                entry.AddDevice(device);
                            }
                            if (device != null)
                            {
                                Directory.DirDeviceAddress address = device.Address;
                                // The label is written when the device is created and again when
                                // its address is first created; an existing device that already
                                // has an address keeps its old label.
                                if (address == null)
                                {
                                    address = new Directory.DirDeviceAddress();
                                    device.Address = address;
                                    device.Label = label;
                                }
                                if (address != null)
                                {
                                    // Missing or empty values never clear a stored field, so
                                    // replies merge. For example, one reply with phone_num "100"
                                    // and a later one with only h323_num leave both Phone and
                                    // IPAddress set.
                                    if (sip_h323 != null && sip_h323.Length > 0)
                                    {
                                        address.H323e164 = sip_h323;//h323_ext
                                    }
                                    if (h323alias != null && h323alias.Length > 0)
                                    {
                                        address.H323Alias = h323alias;
                                    }

                                    if (spd_h323 != null && spd_h323.Length > 0)
                                    {
                                        address.H323Speed = spd_h323;//h323_spd
                                    }

                                    if (sip_spd != null && sip_spd.Length > 0)
                                    {
                                        address.SipAddr = sip_spd;//sip_num
                                    }

                                    if (sip_sip != null && sip_sip.Length > 0)
                                    {
                                        address.SipSpeed = sip_sip;//sip_spd
                                    }

                                    if (phone_num != null && phone_num.Length > 0)
                                    {
                                        address.Phone = phone_num;//phone_num
                                    }

                                    if (h323num != null && h323num.Length > 0)
                                    {
                                        address.IPAddress = h323num;
                                    }
                                }
                            }
                        }
                    }
                }
            }            
        }	
	}
}
