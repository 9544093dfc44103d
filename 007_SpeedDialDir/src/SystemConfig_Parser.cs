/*
 * Reads a line-based system configuration file into the public sys_config struct while the object
 * is constructed. InitiateComponents first sizes the speed dial, IP and audio arrays, then the
 * read loop matches each non-empty line against fixed prefixes. Colon keys such as SystemName: set
 * global values, and SpeedDial and AudioSD header lines pick the slot that later Name=, IP1= to
 * IP4=, Speed= and Tel= lines fill, so line order decides where each value lands. A missing file
 * throws FileNotFoundException, and a read or parse exception propagates after the reader is
 * closed.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace SpeedDialDir
{
    public class SystemConfig_Parser
    {
        /// <summary>
        /// These are array sizes, and slots are addressed by the number in the file. Readers use
        /// indexes 1 up to size minus one: IPADDRS 5 allows IP1 to IP4, SDENTRIES 19 allows speed
        /// dials 1 to 18, and MAXAUDIONUMS 5 allows audio entries 1 to 4.
        /// </summary>
        public static int IPADDRS = 5;
        public static int SDENTRIES = 19;
        public static int MAXAUDIONUMS = 5;

        public struct System_Config
        {
            public string SystemName;
            public string SystemModel;
            public string DefaultCallSpeed;

            public SpeedDialEntries SpeedDialInfo;
            public AudioSDEntries AudioSpeedDialInfo;

            public string HelpDesk;

        }

        public struct AudioSDEntries
        {

            public string AudioSDNum;
            public string[] name;
            public string[] Tel;
        }

        public struct SpeedDialEntries
        {
            /// <summary>
            /// SpeedDialNum stays as the raw text after its key and is not checked against the
            /// headers actually read; GenerateCsvStr converts it with Convert.ToInt32 and walks
            /// slots 1 to that count.
            /// </summary>
            public string SpeedDialNum;
            public SpeedDialEntry[] SpeedDials;
        }

        public struct SpeedDialEntry
        {
            public string SpeedDialIndex;
            public string Name;
            /// <summary>
            /// IP is indexed by the codec number in the IPn= key, and the parser leaves index 0
            /// unset; type reflects whichever of IP1 or IP2 was last read non-empty.
            /// </summary>
            public string[] IP;
            public string type;
            public string speed;
        }

        // Local Speed Dial - File Contents
        public System_Config sys_config;
        private string iniFilePath;

        public SystemConfig_Parser(string iniPath)
        {
            TextReader file = null;
            String line = null;

            // The Speed Dial Entry to operate on
            int speedDial = 0;
            int audioSd = 0;


            iniFilePath = iniPath;

            // The arrays must be built before the loop, since every slot write below indexes into
            // them.
            InitiateComponents();

            // Read Config File
            if (File.Exists(iniPath))
            {
                try
                {
                    file = new StreamReader(iniPath);
                    line = file.ReadLine();

                    while (line != null)
                    {
                        if (line != "")
                        {
                            // Each Substring skips exactly the key's length, so the value is
                            // everything after the key; SystemName: is 11 characters, hence 11.
                            // The order of tests matters because SpeedDialNum: must be checked
                            // before the SpeedDial header and AudioSDNum: before AudioSD, as each
                            // longer key also starts with the shorter one.
                            if (line.StartsWith("SystemName:"))
                                sys_config.SystemName = line.Substring(11, line.Length - 11);
                            else
                                if (line.StartsWith("SystemModel:"))
                                    sys_config.SystemModel = line.Substring(12, line.Length - 12);
                                else
                                    if (line.StartsWith("DefaultCallSpeed:"))
                                        sys_config.DefaultCallSpeed = line.Substring(17, line.Length - 17);
                                    else
                                        if (line.StartsWith("SpeedDialNum:"))
                                            sys_config.SpeedDialInfo.SpeedDialNum = line.Substring(13, line.Length - 13);
                                        else
                                            if (line.StartsWith("SpeedDial"))
                                            {
                                                // Drops the nine-character prefix and the last
                                                // character. A twelve-character header of SpeedDial,
                                                // then 12, then one closing character selects slot
                                                // 12. A non-numeric index throws FormatException,
                                                // and an index of 19 or more throws
                                                // IndexOutOfRangeException.
                                                speedDial = Convert.ToInt32(line.Substring(9, line.Length - 10));
                                                sys_config.SpeedDialInfo.SpeedDials[speedDial].SpeedDialIndex = line.Substring(9, line.Length - 10);
                                                // Until the next AudioSD header, names belong to this speed dial.
                                                audioSd = 0;
                                            }
                                            else
                                                if (line.StartsWith("Name="))
                                                    if (audioSd == 0 && sys_config.SpeedDialInfo.SpeedDials[speedDial].Name == null)
                                                        sys_config.SpeedDialInfo.SpeedDials[speedDial].Name = line.Substring(5, line.Length - 5);
                                                    else
                                                        sys_config.AudioSpeedDialInfo.name[audioSd] = line.Substring(5, line.Length - 5);
                                                else
                                                    if (line.StartsWith("IP1="))
                                                    {
                                                        // IP1 holds the first codec's address, possibly
                                                        // followed by ## and an extension that Csvfile
                                                        // splits off; a non-empty value marks the entry
                                                        // SINGLESITE.
                                                        sys_config.SpeedDialInfo.SpeedDials[speedDial].IP[1] = line.Substring(4, line.Length - 4);
                                                        if (sys_config.SpeedDialInfo.SpeedDials[speedDial].IP[1].Length > 0)
                                                            sys_config.SpeedDialInfo.SpeedDials[speedDial].type = "SINGLESITE";
                                                    }
                                                    else
                                                        if (line.StartsWith("IP2="))
                                                        {
                                                            // A non-empty IP2 marks the entry MULTISITEORCODEC;
                                                            // since type is simply overwritten, an IP1 line read
                                                            // after IP2 sets it back to SINGLESITE.
                                                            sys_config.SpeedDialInfo.SpeedDials[speedDial].IP[2] = line.Substring(4, line.Length - 4);
                                                            if (sys_config.SpeedDialInfo.SpeedDials[speedDial].IP[2].Length > 0)
                                                                sys_config.SpeedDialInfo.SpeedDials[speedDial].type = "MULTISITEORCODEC";
                                                        }
                                                        else
                                                            if (line.StartsWith("IP3="))
                                                                sys_config.SpeedDialInfo.SpeedDials[speedDial].IP[3] = line.Substring(4, line.Length - 4);
                                                            else
                                                                if (line.StartsWith("IP4="))
                                                                    sys_config.SpeedDialInfo.SpeedDials[speedDial].IP[4] = line.Substring(4, line.Length - 4);
                                                                else
                                                                    if (line.StartsWith("Speed="))
                                                                        sys_config.SpeedDialInfo.SpeedDials[speedDial].speed = line.Substring(6, line.Length - 6);
                                                                    else
                                                                        if (line.StartsWith("AudioSDNum:"))
                                                                            sys_config.AudioSpeedDialInfo.AudioSDNum = line.Substring(11, line.Length - 11);
                                                                        else
                                                                            if (line.StartsWith("AudioSD"))
                                                                            {
                                                                                // Uses the same pattern as the speed dial header,
                                                                                // dropping the seven-character prefix and the last
                                                                                // character. After this header, Name= lines go to
                                                                                // audio slot audioSd. A second Name= under a speed
                                                                                // dial whose name is already set also goes to the
                                                                                // audio array, into slot 0.
                                                                                audioSd = Convert.ToInt32(line.Substring(7, line.Length - 8));
                                                                            }
                                                                            else
                                                                                if (line.StartsWith("Tel="))
                                                                                    sys_config.AudioSpeedDialInfo.Tel[audioSd] = line.Substring(4, line.Length - 4);
                                                                                else
                                                                                    if (line.StartsWith("HelpDesk:"))
                                                                                        sys_config.HelpDesk = line.Substring(9, line.Length - 9);
                                                                                    else
                                                                                        if (line.StartsWith("*"))
                                                                                        { /* Ignore comment */ }
                        }
                        // Lines matching no prefix, including those starting with *, fall through
                        // and are ignored.
                        line = file.ReadLine();
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    // The reader is closed whether parsing ends normally or by an exception.
                    if (file != null)
                        file.Close();
                }
            }
            else
                throw new FileNotFoundException("Unable to locate " + iniPath);
        }

        /// <summary>
        /// This module initiates the main components used. 
        /// THese consists of building the arrays depending on max entries and number of IP address, 
        /// Tel numbers per each ate.
        /// </summary>
        private void InitiateComponents()
        {
            //Build site info
            sys_config.SpeedDialInfo.SpeedDials = new SpeedDialEntry[SDENTRIES];
            // Struct array elements are changed in place through their index, so each slot gets
            // its own IP array here; a struct copy of sys_config taken later shares these arrays.
            for (int i = 0; i < SDENTRIES; i++)
                sys_config.SpeedDialInfo.SpeedDials[i].IP = new string[IPADDRS];

            // The audio name and Tel arrays are parallel, so the same index holds one audio
            // entry's name and number.
            sys_config.AudioSpeedDialInfo.name = new string[MAXAUDIONUMS];
            sys_config.AudioSpeedDialInfo.Tel = new string[MAXAUDIONUMS];
        }


        /// <summary>
        /// Traces the parsed values only when SystemModel was read. It walks every slot from 1 to
        /// 18, empty ones included, regardless of SpeedDialNum, and prints IP1 to IP4.
        /// </summary>
        public void PrintSys_Config()
        {
            if (sys_config.SystemModel != null)
            {
                Trace.WriteLine("SystemModel: " + sys_config.SystemModel);
                Trace.WriteLine("SystemName: " + sys_config.SystemName);
                Trace.WriteLine("HelpDesk: " + sys_config.HelpDesk);
                for (int i = 1; i < SDENTRIES; i++)
                {
                    Trace.WriteLine("Video Entry " + sys_config.SpeedDialInfo.SpeedDials[i].SpeedDialIndex + " - Name:" + sys_config.SpeedDialInfo.SpeedDials[i].Name);
                    string Indx = sys_config.SpeedDialInfo.SpeedDials[i].SpeedDialIndex;
                    Trace.WriteLine("Video Entry " + Indx + " - Codec 1:" + sys_config.SpeedDialInfo.SpeedDials[i].IP[1]);
                    Trace.WriteLine("Video Entry " + Indx + " - Codec 2:" + sys_config.SpeedDialInfo.SpeedDials[i].IP[2]);
                    Trace.WriteLine("Video Entry " + Indx + " - Codec 3:" + sys_config.SpeedDialInfo.SpeedDials[i].IP[3]);
                    Trace.WriteLine("Video Entry " + Indx + " - Codec 4:" + sys_config.SpeedDialInfo.SpeedDials[i].IP[4]);
                }
            }
        }
    }
}
