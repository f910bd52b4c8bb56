using System.IO;
using System.Xml.Serialization;

namespace SmartAudio.Core.Client
{
    /// <summary>
    /// The user's settings, kept in an XML file.
    /// </summary>
    public class Settings
    {
        private string _path;

        public bool RunInSystemTray { get; set; }

        /// <summary>
        /// Reads the settings from the file, or gives the defaults when there is no file.
        /// </summary>
        public static Settings Load(string path)
        {
            Settings settings = new Settings();
            if (File.Exists(path))
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    settings = (Settings)new XmlSerializer(typeof(Settings)).Deserialize(stream);
                }
            }

            settings._path = path;
            return settings;
        }

        public void Save()
        {
            using (FileStream stream = File.Create(this._path))
            {
                new XmlSerializer(typeof(Settings)).Serialize(stream, this);
            }
        }
    }
}
