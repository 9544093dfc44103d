/*
 * Each test starts a CodecStandIn codec on 127.0.0.1. Its directory XML is built from
 * data/speeddial.ini and its global address book is read from data/global.txt. A VsxApi connects
 * to it, and its raw event lines are routed by prefix to the local, global, speed-dial and RMX
 * clients. Queries go through Await, which subscribes to a client's result event, issues the query
 * and waits for the result. The tests check listings, searches, addresses and the order of
 * multisite events, and Dispose disconnects and stops the codec.
 */
using System;
using System.Collections.Generic;
using Path = System.IO.Path;
using System.Linq;
using Dratavia.vertical;
using SpeedDialDir;
using Xunit;

namespace Telepresence.Tests
{
    /// <summary>
    /// The library's directory searches and multisite control against a stand-in whose directory
    /// is what SpeedDialDir imports from data/speeddial.ini, with the global address book of
    /// data/global.txt; the replies are handed on from OnRawEvent as the README shows.
    /// </summary>
    public class DirectoryTests : IDisposable
    {
        /// <summary>
        /// The data folder is looked up beside the test assembly, wherever the tests run from.
        /// </summary>
        static readonly string Data = Path.Combine(Path.GetDirectoryName(typeof(DirectoryTests).Assembly.Location), "data");
        CodecStandIn.Codec codec = Util.Codec("127.0.0.1", 0, "--data", Path.Combine(Data, "global.txt"));
        VsxApi api = new VsxApi();
        LocalDirectory local;
        GlobalDirectory global;
        SpeedDialSearch speedDial;
        RmxControl rmx;

        public DirectoryTests()
        {
            // The ini file is parsed into a system config, converted to directory XML for the
            // given release, and handed to the codec as the directory it serves.
            codec.DirectoryXml = new XmlImportDirectory().CreateDirXml(new SystemConfig_Parser(Path.Combine(Data, "speeddial.ini")).sys_config,
                SpeedDialDirUtil.SpeeddialDir_HDXRelease.SpeedDialDirConst_Dir_CanyonOrUpperRelease).OuterXml;
            local = new LocalDirectory(api);
            global = new GlobalDirectory(api);
            speedDial = new SpeedDialSearch(api);
            rmx = new RmxControl(api);
            // Each raw line goes to the client that parses it. Speed-dial name lists end with a
            // line ending in " done", which closes the list instead of being parsed as a name. For
            // address lines, only the text after the 18-character "speeddial address " prefix is
            // passed on.
            api.OnRawEvent += (s, e) =>
            {
                string l = e.String_event;
                if (l.StartsWith("addrbook ") || l.StartsWith("helpdesk ")) local.localAddrBookEvent(l);
                else if (l.StartsWith("gaddrbook ")) global.globalAddrBookEvent(l);
                else if (l.StartsWith("speeddial names video")) { if (l.EndsWith(" done")) speedDial.SpeedDialEntriesDone(); else speedDial.ParseSpeedDialNames(l); }
                else if (l.StartsWith("speeddial names phone")) { if (l.EndsWith(" done")) speedDial.AudioSpeedDialEntriesDone(); else speedDial.ParseAudioSpeedDialNames(l); }
                else if (l.StartsWith("speeddial address ")) { if (l.EndsWith(" done")) speedDial.ParseSpeedDialAddressDone(); else speedDial.ParseSpeedDialAddress(l.Substring(18)); }
                else if (l.StartsWith("notification:multisitestatus:")) rmx.rmxResponseEvent(l);
            };
            // The API port is set in the address itself, while the debug telnet port is set
            // separately.
            api.setAddr("127.0.0.1:" + codec.ApiPort);
            api.TelnetPortNumberDebug = codec.DebugPort;
            api.allowAutoReconnect(false);
            api.connect();
            // Polls every 50 ms, for up to 20 s by default, until the API reports it is connected.
            Util.WaitFor(() => api.isConnected);
        }

        public void Dispose()
        {
            api.disconnect();
            codec.Stop();
        }

        /// <summary>Runs the query and waits for the event that hands its result on.</summary>
        static T Await<T>(Action<Action<T>> subscribe, Action query) where T : class
        {
            T result = null;
            // The handler is attached before the query is sent, so a reply that arrives at once is
            // not missed.
            subscribe(r => result = r);
            query();
            // result is set from the event, and this polls every 50 ms for up to 5000 ms.
            Assert.True(Util.WaitFor(() => result != null, 5000));
            return result;
        }

        static string[] Ips(Directory.DirEntry entry)
        {
            // Gives the IP address of each device, in device order.
            return entry.Devices.Select(d => d.Address.IPAddress).ToArray();
        }

        [Fact]
        public void LocalDirectoryListsSearchesGivesAnEntrysCodecsAndTheHelpDesk()
        {
            var all = Await<LocalDirectory.localAddressEventArgs>(f => local.OnLocalAddressEvent += (s, e) => f(e), local.getEntries);
            // Entries come back in name order. Index 3, Reception, is a phone entry.
            Assert.Equal(new[] { "Desk", "Help Desk", "Lab", "Reception", "Room A" }, all.DirEntries.Select(e => e.EntryName));
            Assert.Equal("phone", all.DirEntries[3].GetCodecType);

            // "roo" matches only Room A.
            var found = Await<LocalDirectory.localEntrySearchEventArgs>(f => local.OnLocalEntrySearchEvent += (s, e) => f(e), () => local.SearchLocalDir("roo"));
            Assert.Equal(new[] { "Room A" }, found.DirEntries.Select(e => e.EntryName));

            Directory.DeviceGroup room = found.DirEntries[0].GetDeviceGroups()[0];
            // The query takes the entry's first device group. The reply is keyed by entry name and
            // holds two devices.
            var address = Await<LocalDirectory.localEntryAddressEventArgs>(f => local.OnLocalEntryAddressEvent += (s, e) => f(e), () => local.getEntryAddress(room));
            Assert.Equal(new[] { "10.0.0.1", "10.0.0.2" }, Ips(address.DirEntry["Room A"]));

            var help = Await<LocalDirectory.HelpDeskAddressEventArgs>(f => local.OnHelpDeskAddressEvent += (s, e) => f(e), local.SearchHelpDeskAddress);
            Assert.Equal("5550100", help.Number);
        }

        [Fact]
        public void SpeedDialSearchListsVideoAndPhoneSpeedDialsAndGivesAnAddress()
        {
            // The video list leaves out Reception, which comes back as the only phone speed dial.
            var video = Await<SpeedDialSearch.SpeedDialEntrySearchEventArgs>(f => speedDial.OnSpeedDialEntrySearchEvent += (s, e) => f(e), speedDial.SearchSpeedDial);
            Assert.Equal(new[] { "Desk", "Lab", "Room A" }, video.DirEntries.Select(e => e.EntryName));
            var phone = Await<SpeedDialSearch.AudioSpeedDialEntrySearchEventArgs>(f => speedDial.OnAudioSpeedDialEntrySearchEvent += (s, e) => f(e), speedDial.SearchAudioSpeedDial);
            Assert.Equal(new[] { "Reception" }, phone.DirEntries.Select(e => e.EntryName));

            // The second argument is an empty string. Room A's two addresses come back along with
            // the H.323 speed of its first device.
            var address = Await<SpeedDialSearch.SpeedDialAddressEventArgs>(f => speedDial.OnSpeedDialAddressEvent += (s, e) => f(e), () => speedDial.SearchSpeedDialAddress("Room A", ""));
            Assert.Equal(new[] { "10.0.0.1", "10.0.0.2" }, Ips(address.DirEntry["Room A"]));
            Assert.Equal("1920", address.DirEntry["Room A"].Devices[0].Address.H323Speed);
        }

        [Fact]
        public void GlobalDirectoryListsGroupsMembersSearchesAndGivesADevicesAddress()
        {
            // With no groups on the codec the list comes back empty.
            var devices = codec.GlobalDevices.ToList();
            // The device list is saved, cleared to check that an empty codec gives an empty group
            // list, and then restored for the queries that follow.
            codec.GlobalDevices.Clear();
            var none = Await<GlobalDirectory.groupListEventArgs>(f => global.OnGroupListEvent += (s, e) => f(e), global.getGroupList);
            Assert.Empty(none.GroupNames);
            codec.GlobalDevices.AddRange(devices);

            var groups = Await<GlobalDirectory.groupListEventArgs>(f => global.OnGroupListEvent += (s, e) => f(e), global.getGroupList);
            Assert.Equal(new[] { "Labs", "Sales" }, groups.GroupNames);

            var members = Await<GlobalDirectory.groupMembersEventArgs>(f => global.OnGroupMembersEvent += (s, e) => f(e), () => global.getGroupMembers("Sales"));
            // Sales members come back as ann2 then ann1, with the labels Mobile and Office in the
            // same order.
            Assert.Equal(new[] { "ann2", "ann1" }, members.DirEntries.Select(e => e.Devices.Single().Sys_id));
            Assert.Equal(new[] { "Mobile", "Office" }, members.DirEntries.Select(e => ((GlobalDirectory.GlobalDirDevice)e.Devices.Single()).Sys_label));

            var found = Await<GlobalDirectory.groupMembersSearchEventArgs>(f => global.OnGroupMembersSearchEvent += (s, e) => f(e), () => global.SearchGlobelDir("lab"));
            // "lab" finds two entries, both named Lab Room.
            Assert.Equal(new[] { "Lab Room", "Lab Room" }, found.DirEntries.Select(e => e.EntryName));

            // The query takes the entry name, the device name and the id, and the codec log shows
            // the id in quotes.
            var address = Await<GlobalDirectory.deviceAddressEventArgs>(f => global.OnDeviceAddressEvent += (s, e) => f(e), () => global.getDeviceAddress("Lab Room - RMX1", "RMX1", "rmx1"));
            Assert.Contains("gaddrbook address \"rmx1\"", codec.Log);
            // A second reply for the device fills the same entry and device, filed under its name.
            address = Await<GlobalDirectory.deviceAddressEventArgs>(f => global.OnDeviceAddressEvent += (s, e) => f(e), () => global.getDeviceAddress("Lab Room - RMX1", "RMX1", "rmx1"));
            Assert.Equal("10.2.0.2", address.DirEntries["Lab Room - RMX1"].Devices.Single().Address.IPAddress);
        }

        [Fact]
        public void AnEntrysAddressesAreQueriedDeviceByDeviceAndComeBackOnce()
        {
            // Board Room from the Labs group is used for a whole-entry query.
            var members = Await<GlobalDirectory.groupMembersEventArgs>(f => global.OnGroupMembersEvent += (s, e) => f(e), () => global.getGroupMembers("Labs"));
            GlobalDirectory.GlobalDirEntry board = members.DirEntries.Single(e => e.EntryName == "Board Room");
            int replies = 0, events = 0;
            global.OnDeviceAddressEvent += (s, e) => replies++;
            // replies counts per-device address events and events counts completion events. After
            // the 500 ms pause, 2 and 1 are expected: one reply per device, then a single
            // completion.
            var done = Await<GlobalDirectory.entryAddressesEventArgs>(f => global.OnEntryAddressesEvent += (s, e) => { events++; f(e); }, () => global.getEntryAddresses(board));
            System.Threading.Thread.Sleep(500);
            // The completion hands back the same entry object, now holding both addresses, with no
            // device still waiting on a query.
            Assert.Same(board, done.Entry);
            Assert.Equal(new[] { 2, 1 }, new[] { replies, events });
            Assert.Equal(new[] { "10.3.0.1", "10.3.0.2" }, Ips(board));
            Assert.All(board.Devices, d => Assert.False(d.PendingAddressQuery));
        }

        [Fact]
        public void MultisiteDialDropAndHangupComeBackAsEvents()
        {
            List<string> events = new List<string>();
            rmx.OnConferenceEstablishedEvent += (s, e) => events.Add("created");
            // The site id is read as the fourth colon-separated field of each multisite response.
            rmx.OnSiteAddedEvent += (s, e) => events.Add("added " + e.Resp.Split(':')[3]);
            rmx.OnSiteConnectedEvent += (s, e) => events.Add("connected " + e.Resp.Split(':')[3]);
            rmx.OnSiteDroppedEvent += (s, e) => events.Add("dropped " + e.Resp.Split(':')[3]);
            rmx.OnSiteDisconnectedEvent += (s, e) => events.Add("disconnected " + e.Resp.Split(':')[3]);
            rmx.OnConferenceHangupEvent += (s, e) => events.Add("hangup");

            // Dialing two addresses should give five events: created, then added and connected for
            // each site in turn. The site ids are taken from those events.
            rmx.Dail(new[] { "10.0.0.1", "10.0.0.2" });
            Assert.True(Util.WaitFor(() => events.Count == 5, 5000));
            string first = events[1].Split(' ')[1], second = events[3].Split(' ')[1];
            Assert.Equal(new[] { "created", "added " + first, "connected " + first, "added " + second, "connected " + second }, events);
            // The codec holds the two sites with the dialed addresses, in dial order.
            Assert.Equal(new[] { "10.0.0.1", "10.0.0.2" }, codec.Sites.Values);

            // Dropping the first site and then hanging up gives dropped for the first,
            // disconnected for the second, and hangup.
            rmx.DropSite(first);
            rmx.Hangup();
            Assert.True(Util.WaitFor(() => events.Count == 8, 5000));
            Assert.Equal(new[] { "dropped " + first, "disconnected " + second, "hangup" }, events.Skip(5));
        }
    }
}
