using System;
using System.Collections.Generic;
using System.IO;

namespace SpeedDialDir
{
    /// <summary>
    /// Holds CSV helpers. Values in the form "address##extension" are split on the first '#'.
    /// </summary>
    public class Csvfile
    {
        private static string filer = "---";
        private static string comma = ",";

        private static string leftToken = "\"";
        private static string rightToken = "\"";


        SystemConfig_Parser parser;

        private string columnAlphabet = "";
        private string columnFields = "";

        private string[] entries;
        private WebLocalDirectory webLocalDir;
        public string[] SpeedDialName;        
        public string[] speedDialFileName;

        public Csvfile(SystemConfig_Parser _parser, WebLocalDirectory weblocalDir)
        {
            parser = _parser;
            if (weblocalDir != null)
            {
                webLocalDir = weblocalDir;
            }
            else
                webLocalDir = null;
        }

        /// <summary>
        /// Overwrites the file if it exists. The writer is closed whether or not Write throws.
        /// </summary>
        public void SaveCsvFile(string strToSave, string filename)
        {
            try
            {
                using (TextWriter tw = new StreamWriter(filename))
                    tw.Write(strToSave);
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        public string SplitIPAddress(string ipAndExt)
        {
            if (ipAndExt.Contains("##"))
            {
                int index = ipAndExt.IndexOf('#');
                return ipAndExt.Substring(0, index);
            }
            else
                return ipAndExt;
        }

        public string SplitIPExt(string ipAndExt)
        {
            if (ipAndExt.Contains("##"))
            {
                int index = ipAndExt.IndexOf('#');
                return ipAndExt.Substring(index + 2, ipAndExt.Length - (index + 2));
            }
            else
                return "---";
        }


        /// <summary>
        /// Builds the CSV of the ini file's entries: a line of column names, then one row per
        /// entry with each field in quotes, or the filler when it is empty. A speed dial with more
        /// than one codec gives one entry per codec ("Lab - HDX", "Lab - HDX2"); audio speed dials
        /// and the help desk give phone entries. The speed falls back as the log shows it: the
        /// entry's, the default call speed, then 4096 for "HDX 9004" or 6144 for "HDX 8000".
        /// SpeedDialName and speedDialFileName get the entries' names and file names in the same
        /// order; an entry already in the local directory keeps its file name. All rows go in one
        /// packet.
        /// </summary>
        public string[] GenerateCsvStr(string systemModel)
        {
            SystemConfig_Parser.System_Config config = parser.sys_config;
            List<string> rows = new List<string>();
            List<string> names = new List<string>();
            columnFields = "Name,IP Address,IP Extension,IP Speed,Phone Number";

            for (int i = 1; i <= Convert.ToInt32(config.SpeedDialInfo.SpeedDialNum); i++)
            {
                SystemConfig_Parser.SpeedDialEntry entry = config.SpeedDialInfo.SpeedDials[i];
                string speed = entry.speed;
                if (speed == null || speed.Length == 0)
                    speed = config.DefaultCallSpeed;
                if (speed == null || speed.Length == 0)
                    speed = systemModel == "HDX 9004" ? "4096" : systemModel == "HDX 8000" ? "6144" : "Auto";
                string name = entry.IP[2] != null && entry.IP[2].Length > 0 ? entry.Name + " - HDX" : entry.Name;
                for (int codec = 1; codec < SystemConfig_Parser.IPADDRS && entry.IP[codec] != null && entry.IP[codec].Length > 0; codec++)
                {
                    string codecName = codec == 1 ? name : name + codec;
                    names.Add(codecName);
                    rows.Add(CsvRow(codecName, SplitIPAddress(entry.IP[codec]), SplitIPExt(entry.IP[codec]), speed, null));
                }
            }
            for (int i = 1; i <= Convert.ToInt32(config.AudioSpeedDialInfo.AudioSDNum); i++)
            {
                names.Add(config.AudioSpeedDialInfo.name[i]);
                rows.Add(CsvRow(config.AudioSpeedDialInfo.name[i], null, null, null, config.AudioSpeedDialInfo.Tel[i]));
            }
            if (config.HelpDesk != null && config.HelpDesk.Length > 0)
            {
                names.Add("Help Desk");
                rows.Add(CsvRow("Help Desk", null, null, null, config.HelpDesk));
            }

            entries = rows.ToArray();
            SpeedDialName = names.ToArray();
            speedDialFileName = new string[SpeedDialName.Length];
            for (int i = 0; i < SpeedDialName.Length; i++)
            {
                int local = webLocalDir != null ? webLocalDir.entryExistInLocalDir(SpeedDialName[i]) : -1;
                speedDialFileName[i] = local >= 0 ? webLocalDir.contacts[local].entryID : EntryNameToFileName(SpeedDialName[i]) + ".abk";
            }
            return new string[] { columnFields + "\r\n" + String.Join("\r\n", entries) + "\r\n" };
        }

        private string CsvRow(params string[] fields)
        {
            for (int i = 0; i < fields.Length; i++)
                fields[i] = fields[i] == null || fields[i].Length == 0 ? filer : leftToken + fields[i] + rightToken;
            return String.Join(comma, fields);
        }

        // Replace any spaces with underscore
        public string EntryNameToFileName(string entryName)
        {
            string fileName = entryName.Replace(" ", "_");
            return fileName;
        }
    }
}
