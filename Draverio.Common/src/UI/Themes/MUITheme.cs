/*
 * Keeps the application's theme list and the current theme as static state, and reads and writes
 * that list to XML. Load rebuilds ThemeList from "Theme" elements and picks the current theme from
 * a "Now" element by either name. Save writes the list back in the same shape. SetNow loads the
 * chosen theme's color and font XML into App.RS and App.FS and then raises the static Changed
 * event. ApplyColors and ApplyFonts overwrite the current theme's files on disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.Common.UI.Themes
{
    public class MUITheme
    {
        /// <summary>
        /// The current theme is set only by Load and SetNow and starts as null.
        /// </summary>
        static MUITheme now;
        public static readonly List<MUITheme> ThemeList = new List<MUITheme>();
        /// <summary>
        /// Relative color and font file names are resolved against this folder under the
        /// application path.
        /// </summary>
        public static string ThemeStoreDirectory { get { return Path.Combine(App.Path, "Xmls", "Themes"); } }
        public static MUITheme Now { get { return MUITheme.now; } }
        public static event EventHandler Changed;
        public static void Load(XElement xe)
        {
            // Load replaces the whole list, so themes added before the call are dropped.
            ThemeList.Clear();
            foreach (var item in xe.Elements("Theme"))
            {
                string basename= item.GetV("BaseOn");
                Enum_MUITheme basetheme=Enum_MUITheme.User;
                // The parsed base theme is read only through E and written back as BaseOn by Save.
                Enum.TryParse<Enum_MUITheme>(basename,out basetheme);

                // The constructor gives default names, so a Theme element without name children
                // still ends up with both names set.
                MUITheme theme = new MUITheme(basetheme);
                foreach (var xi in item.Elements())
                {
                    switch (xi.Name.LocalName)
                    {
                        case "ChineseName": theme.ChineseName = xi.Value; break;
                        case "EnglishName": theme.EnglishName = xi.Value; break;
                        case "FontXmlFile": theme.FontXmlFile = xi.Value; break;
                        case "ColorXmlFile": theme.ColorXmlFile = xi.Value; break;
                        case "IsBackgroundDark":
                            // A missing or unparsable value leaves the field false, because
                            // TryParse writes false on failure.
                            bool.TryParse(xi.Value, out theme.isbackgrounddark);
                            break;
                    }
                }
                ThemeList.Add(theme);
            }
            var xthemename = xe.Element("Now");
            if (xthemename != null)
            {
                // The current theme is matched against ChineseName first and then EnglishName,
                // because Save writes Name, which is either one depending on the UI language.
                now= ThemeList.Where(theme => theme.ChineseName.Equals(xthemename.Value)).FirstOrDefault()
                    ?? ThemeList.Where(theme => theme.EnglishName.Equals(xthemename.Value)).FirstOrDefault();
            }
        }
        /// <summary>
        /// Appends to xe without clearing it, so the caller should pass an empty element to avoid
        /// duplicate Theme entries.
        /// </summary>
        public static void Save(XElement xe)
        {
            foreach (var item in ThemeList)
            {
                XElement xtheme = xe.AddC("Theme");
                xtheme.SetV("BaseOn",item.E.ToString());
                xtheme.AddC("ChineseName").SetValue(item.ChineseName);
                xtheme.AddC("EnglishName").SetValue(item.EnglishName);
                xtheme.AddC("FontXmlFile").SetValue(item.FontXmlFile);
                xtheme.AddC("ColorXmlFile").SetValue(item.ColorXmlFile);
                xtheme.AddC("IsBackgroundDark").SetValue(item.IsBackgroundDark);
            }
            if (now != null) xe.AddC("Now").SetValue(now.Name);
        }

        /// <summary>
        /// Loads resources before setting now, so Changed handlers see the new colors and fonts
        /// together with the new theme.
        /// </summary>
        public static void SetNow(MUITheme theme)
        {
            string colorpath = theme.ColorXmlFile;
            string fontpath = theme.FontXmlFile;

            // A path that does not exist as given is retried under ThemeStoreDirectory. An
            // absolute path is returned unchanged by Path.Combine, and a null path is skipped
            // because File.Exists(null) is false.
            if (colorpath != null && !File.Exists(colorpath)) colorpath = Path.Combine(ThemeStoreDirectory, colorpath);
            if (fontpath != null && !File.Exists(fontpath)) fontpath = Path.Combine(ThemeStoreDirectory, fontpath);

            // A file that still cannot be found is skipped and the current resources stay, yet the
            // theme still becomes current.
            if (File.Exists(colorpath))
            {
                var xcolor = XDocument.Load(colorpath);
                App.RS.Load(xcolor.Root);
            }
            if (File.Exists(fontpath))
            {
                var xfont = XDocument.Load(fontpath);
                App.FS.Load(xfont.Root);
            }

            now = theme;
            // The theme itself is passed as the event sender.
            Changed?.Invoke(now, new EventArgs());
        }
        /// <summary>
        /// Overwrites the current theme's color file with the given file. The new colors take
        /// effect on the next SetNow, which reads that file.
        /// </summary>
        public static void ApplyColors(string xmlfile)
        {
            if (now == null) return;
            string f = now.ColorXmlFile;
            if (string.IsNullOrEmpty(f)) return;
            if (!File.Exists(f)) f = Path.Combine(ThemeStoreDirectory, f);
            File.Copy(xmlfile, f, true);
        }
        /// <summary>
        /// Same as ApplyColors, for the current theme's font file.
        /// </summary>
        public static void ApplyFonts(string xmlfile)
        {
            if (now == null) return;
            string f = now.FontXmlFile;
            if (string.IsNullOrEmpty(f)) return;
            if (!File.Exists(f)) f = Path.Combine(ThemeStoreDirectory, f);
            File.Copy(xmlfile, f, true);
        }

        public MUITheme(Enum_MUITheme _e)
        {
            e = _e;
            chinesename = "新主题"; englishname = "New theme";
        }
        Enum_MUITheme e;
        public Enum_MUITheme E { get { return this.e; } }
        public override string ToString() { return Name; }
        /// <summary>
        /// Only Chinese selects ChineseName; English and every other language fall back to
        /// EnglishName.
        /// </summary>
        public string Name
        {
            get
            {
                if (App.LS.Lang == Enum_Language.English) return EnglishName;
                if (App.LS.Lang == Enum_Language.Chinese) return ChineseName;
                return EnglishName;
            }
        }
        string chinesename;
        public string ChineseName { get { return this.chinesename; } set { this.chinesename = value; } }
        string englishname;
        public string EnglishName { get { return this.englishname; } set { this.englishname = value; } }
        string fontxmlfile;
        public string FontXmlFile { get { return this.fontxmlfile; } set { this.fontxmlfile = value; } }
        string colorxmlfile;
        public string ColorXmlFile { get { return this.colorxmlfile; } set { this.colorxmlfile = value; } }
        bool isbackgrounddark;
        public bool IsBackgroundDark { get { return this.isbackgrounddark; } set { this.isbackgrounddark = value; } }
    }
}
