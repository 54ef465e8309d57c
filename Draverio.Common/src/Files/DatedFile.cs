using System;
using System.Globalization;
using System.Xml.Linq;

namespace Draverio.Common.Files
{
    /// <summary>
    /// A file of the recent or backup list: its name, the project's name and when it was put in
    /// the list. It is kept as a File element with these attributes.
    /// </summary>
    public class DatedFile
    {
        public DatedFile()
        {
            Filename = string.Empty;
            Name = string.Empty;
            Date = DateTime.Now;
        }

        public DatedFile(string filename, string name)
        {
            Filename = filename;
            Name = name;
            Date = DateTime.Now;
        }

        public string Filename { get; set; }
        public string Name { get; set; }
        public DateTime Date { get; set; }
        // 010 MainCore: a backup's project file and the instance that wrote it
        public string OldFileName { get; set; }
        public uint? AppId { get; set; }

        public void Load(XElement xe)
        {
            Filename = (string)xe.Attribute("Filename") ?? string.Empty;
            Name = (string)xe.Attribute("Name") ?? string.Empty;
            DateTime date;
            if (DateTime.TryParse((string)xe.Attribute("Date"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date))
                Date = date;
            OldFileName = (string)xe.Attribute("OldFileName");
            AppId = (uint?)xe.Attribute("AppId");
        }

        public void Save(XElement xe)
        {
            xe.SetAttributeValue("Filename", Filename);
            xe.SetAttributeValue("Name", Name);
            xe.SetAttributeValue("Date", Date.ToString("o", CultureInfo.InvariantCulture));
            xe.SetAttributeValue("OldFileName", OldFileName);
            xe.SetAttributeValue("AppId", AppId);
        }

        public override string ToString()
        {
            return Filename;
        }
    }
}
