using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace Fast_Timecard_Entry.Configuration
{
    /// <summary>
    /// The program's settings, kept in one file beside the executable.
    /// </summary>
    public class AppConfig
    {
        public static AppConfig Config { get; set; }

        /// <summary>
        /// The earnings/deductions that get a column in the entry grid.
        /// </summary>
        public List<global::Model.EarnDedModel> EarningCodes { get; set; } = new List<global::Model.EarnDedModel>();

        /// <summary>
        /// A new, empty configuration when there is no settings file yet.
        /// </summary>
        public static AppConfig LoadAppConfig()
        {
            if (!File.Exists(FileName)) return new AppConfig();

            using (var stream = new FileStream(FileName, FileMode.Open))
            {
                return (AppConfig)new XmlSerializer(typeof(AppConfig)).Deserialize(stream);
            }
        }

        /// <summary>
        /// Overwrites the settings file.
        /// </summary>
        public void Save()
        {
            using (var writer = new StreamWriter(FileName))
            {
                new XmlSerializer(typeof(AppConfig)).Serialize(writer, this);
            }
        }

        /// <summary>
        /// The copy has its own list, so a dialog can change it without touching this one.
        /// </summary>
        public AppConfig Clone()
        {
            return new AppConfig { EarningCodes = EarningCodes.ToList() };
        }

        private static string FileName
        {
            get { return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "AppConfig.xml"); }
        }
    }
}
