/*
 * Holds the program's licence in the static License, written to and read from License.xml in the
 * executable's folder with XmlSerializer. A licence is valid when its activation code matches the
 * one that ActivationCodeLibrary computes from its version, licensee, serial number and expiry
 * day, and that day is still ahead. InitEvaluationLicense sets License in memory only and saves
 * nothing. The static checks all read License, so it must be loaded or initialised before they
 * run.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace Helpers
{
    /// <summary>
    /// The program's licence, kept in one XML file beside the executable. It is valid only with
    /// the activation code that the business partner issues for its values.
    /// </summary>
    [Serializable]
    public class LicenseConfig
    {
        public static LicenseConfig License { get; set; }

        public string Version { get; set; }
        public string LicensedTo { get; set; }
        public string SerialNo { get; set; }
        public DateTime ExpirationDate { get; set; }
        public string ActivationCode { get; set; }

        public LicenseConfig Clone()
        {
            // This is a shallow copy, which is enough here because every member is a string or a
            // DateTime, so the copy shares nothing that can change.
            return (LicenseConfig)MemberwiseClone();
        }

        public void Save()
        {
            using (var writer = new StreamWriter(GetFileName()))
            {
                new XmlSerializer(typeof(LicenseConfig)).Serialize(writer, this);
            }
        }

        public static bool LicenseFileExists()
        {
            return File.Exists(GetFileName());
        }

        public static LicenseConfig LoadLicense()
        {
            using (var stream = new FileStream(GetFileName(), FileMode.Open))
            {
                return (LicenseConfig)new XmlSerializer(typeof(LicenseConfig)).Deserialize(stream);
            }
        }

        /// <summary>
        /// An evaluation licence expires 30 days from today and carries no activation code.
        /// </summary>
        public static void InitEvaluationLicense()
        {
            License = new LicenseConfig
            {
                Version = Assembly.GetExecutingAssembly().GetName().Version.ToString(),
                LicensedTo = "",
                SerialNo = "",
                ExpirationDate = DateTime.Today.AddDays(30),
                ActivationCode = ""
            };
        }

        public static bool IsActivationCodeValid()
        {
            var license = new ActivationCodeLibrary.License();
            license.Components.Add(new ActivationCodeLibrary.LicenseComponent("Version", License.Version));
            license.Components.Add(new ActivationCodeLibrary.LicenseComponent("LicensedTo", License.LicensedTo));
            license.Components.Add(new ActivationCodeLibrary.LicenseComponent("SerialNo", License.SerialNo));
            // The date goes in as yyyyMMdd text, so only the day counts toward the code and the
            // time of day cannot change it.
            license.Components.Add(new ActivationCodeLibrary.LicenseComponent("ExpirationDate", License.ExpirationDate.ToString("yyyyMMdd")));
            // Letter case is ignored, so a code entered in lower case still matches.
            return string.Equals(License.ActivationCode, license.GetActivationCode(), StringComparison.OrdinalIgnoreCase);
        }

        public static int EvaluationDaysLeft()
        {
            // This counts whole days from today to the expiry day: a licence that expires in 3
            // days gives 3, and one that expires today gives 0, which IsLicenseValid treats as
            // expired.
            return (int)(License.ExpirationDate.Date - DateTime.Today).TotalDays;
        }

        public static bool IsLicenseValid()
        {
            return IsActivationCodeValid() && EvaluationDaysLeft() > 0;
        }

        private static string GetFileName()
        {
            // The file is found beside the executing assembly, not in the working directory.
            return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "License.xml");
        }
    }
}
