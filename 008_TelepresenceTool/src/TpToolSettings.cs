using System;
using System.IO;
using System.Xml.Serialization;
using Dratavia.vertical;

namespace TelepresenceTool
{
    /// <summary>
    /// The room setup: model, displays and codec connections. Saved as XML in the user's data
    /// folder; the address book keeps copies of it.
    /// </summary>
    public class TpToolSettings
    {
        public const string DefaultFileName = "TpToolSettings.xml";

        public TpModel model = TpModel.Unknown;
        public Monitor people;
        public Monitor content;
        public string[] addresses = new string[0];
        public string[] passwords = new string[0];

        public static string DefaultPath
        {
            get { return Path.Combine(log.getUserDataPath(), DefaultFileName); }
        }

        /// <summary>
        /// The saved setup, or null when there is none.
        /// </summary>
        public static TpToolSettings Restore()
        {
            return Restore(DefaultPath);
        }

        /// <summary>
        /// The setup in path, or null when the file is missing or not a setup.
        /// </summary>
        public static TpToolSettings Restore(string path)
        {
            try
            {
                using (FileStream f = File.OpenRead(path))
                {
                    TpToolSettings s = (TpToolSettings)new XmlSerializer(typeof(TpToolSettings)).Deserialize(f);
                    if (s.addresses == null)
                        s.addresses = new string[0];
                    return s;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public void save()
        {
            save(DefaultPath);
        }

        public void save(string path)
        {
            using (FileStream f = File.Create(path))
                new XmlSerializer(typeof(TpToolSettings)).Serialize(f, this);
        }
    }
}
