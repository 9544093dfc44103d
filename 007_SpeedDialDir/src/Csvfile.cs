using System;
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
        /// Overwrites the file if it exists. If Write throws, the writer is not closed.
        /// </summary>
        public void SaveCsvFile(string strToSave, string filename)
        {
            try
            {
                TextWriter tw = new StreamWriter(filename);
                tw.Write(strToSave);
                tw.Close();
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


        // Replace any spaces with underscore
        public string EntryNameToFileName(string entryName)
        {
            string fileName = entryName.Replace(" ", "_");
            return fileName;
        }
    }
}
