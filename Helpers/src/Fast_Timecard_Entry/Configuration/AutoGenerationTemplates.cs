/*
 * Keeps a shared, in-memory list of auto-generation templates and stores it as XML in a file next
 * to the running assembly, with one file per company ID of the current session. Load replaces the
 * list with the file's contents, or with an empty list when no file exists. Save sorts the
 * templates, and each template's details, by code before it overwrites the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using Fast_Timecard_Entry.Model;

namespace Fast_Timecard_Entry.Configuration
{
    [Serializable]
    public static class AutoGenerationTemplates
    {
        public static List<AutoGenerationTemplate> Templates { get; set; } = new List<AutoGenerationTemplate>();

        public static void Save()
        {
            // First sort.
            var serializer = GetSerializer();
            var filePath = GetFileName();

            // This assigns a new sorted list, so code still holding the old list instance does not
            // see the new order.
            Templates = Templates.OrderBy(t => t.Code).ToList();
            foreach (var template in Templates)
            {
                template.Details = template.Details.OrderBy(d => d.Code).ToList();
            }

            // Then save
            using (var writer = new StreamWriter(filePath))
            {
                serializer.Serialize(writer, Templates);
                writer.Close();
            }
        }

        public static void Load()
        {
            // The list is reset first, so a missing file leaves it empty instead of keeping
            // templates from the previous company.
            Templates = new List<AutoGenerationTemplate>();
            var serializer = GetSerializer();
            var filePath = GetFileName();

            if (File.Exists(filePath))
            {
                using (var stream = new FileStream(filePath, FileMode.Open))
                {
                    Templates = (List<AutoGenerationTemplate>)serializer.Deserialize(stream);
                    stream.Close();
                }
            }
        }
        
        private static XmlSerializer GetSerializer()
        {
            return new XmlSerializer(typeof(List<AutoGenerationTemplate>));
        }
        
        private static string GetFileName()
        {
            // For example, company ID "ABC" gives "ABC - AutoGenerationTemplates.xml" in the
            // assembly's directory.
            return Path.Combine(
                Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                Helpers.General.Accpac.Session.CompanyID + " - AutoGenerationTemplates.xml"
            );
        }
    }
}
