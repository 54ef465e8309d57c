/*
 * Describes one extension folder and loads it in two stages. The constructor stores the folder
 * path and uses its last segment as EntryName. Preload scans the folder for DllEntries.txt,
 * Descriptions.txt and an icon file, and marks the info preloaded only if the entries file was
 * found. LoadAssembly does nothing until Preload has succeeded; it then loads each listed DLL and
 * collects the IExtensionCreator objects returned by methods marked with
 * ExtensionCreatorCreatorAttribute. Failures in either stage are not thrown to the caller; they
 * are shown to the user and logged through the main window's dispatcher.
 */
using Draverio.Common;
using Draverio.Common.MessageBoxs;
using Draverio.Extensions.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Draverio.Extensions
{
    public class ExtensionPreloadInfo : IExtensionPreloadInfo
    {
        private string filepath;
        public ExtensionPreloadInfo(string _filepath)
        {
            this.filepath = _filepath;
            // GetFileNameWithoutExtension on a folder path gives its last segment, e.g.
            // "C:\Exts\Foo" gives "Foo" and "C:\Exts\Foo.Bar" gives "Foo".
            this.entryname = Path.GetFileNameWithoutExtension(this.filepath);
        }

        public string FilePath
        {
            get { return this.filepath; }
        }
        private string entryname;
        public string EntryName
        {
            get { return this.entryname; }
        }
        private bool ispreloaded;
        public bool IsPreloaded
        {
            get { return this.ispreloaded; }
        }
        private bool isloaded;
        public bool IsLoaded
        {
            get { return this.isloaded; }
        }
        private ImageSource icon;
        public ImageSource Icon
        {
            get { return this.icon; }
        }
        private List<string> nameoflangs = new List<string>();
        public string Name
        {
            get
            {
                // App.LS.Lang is used as an index into the per-language names; a negative or
                // too-large index returns an empty string instead of throwing.
                int lang = App.LS.Lang;
                if (lang < 0)
                    return string.Empty;
                if (lang >= this.nameoflangs.Count())
                    return string.Empty;
                return this.nameoflangs[lang];
            }
        }
        private List<List<string>> descoflangs = new List<List<string>>();
        public string Description
        {
            get
            {
                int lang = App.LS.Lang;
                if (lang < 0)
                    return string.Empty;
                if (lang >= this.descoflangs.Count())
                    return string.Empty;
                // The language's lines are joined with "\n" only between them, e.g. lines "A" and
                // "B" give "A\nB"; a language with no lines gives an empty string.
                StringBuilder sb = new StringBuilder();
                foreach (var line in this.descoflangs[lang])
                {
                    if (sb.Length > 0)
                        sb.Append("\n");
                    sb.Append(line);
                }
                return sb.ToString();
            }
        }
        private List<string> dllentries = new List<string>();
        public IList<string> DllEntries
        {
            get { return this.dllentries; }
        }
        private List<IExtensionCreator> creators = new List<IExtensionCreator>();
        public IList<IExtensionCreator> Creators
        {
            get { return this.creators; }
        }


        public void Preload()
        {
            // After a successful run, later calls return at once; after a failure the flag stays
            // false, so a later call scans again.
            if (this.ispreloaded)
                return;
            try
            {
                bool dllentriesfile = false;
                foreach (var filename in Directory.GetFiles(this.FilePath))
                {
                    // Names are matched without regard to case by upper-casing them. Files are
                    // handled in the order Directory.GetFiles returns them, so if several icon
                    // files exist, the last one handled sets Icon.
                    switch (Path.GetFileName(filename).ToUpper())
                    {
                        case "DLLENTRIES.TXT":
                            this.LoadDllEntries(filename);
                            dllentriesfile = true;
                            break;
                        case "DESCRIPTIONS.TXT":
                            this.LoadDescriptions(filename);
                            break;
                        case "ICON.BMP":
                        case "ICON.PNG":
                        case "ICON.ICO":
                            this.LoadIcon(filename);
                            break;
                    }
                }
                if (dllentriesfile)
                {
                    this.ispreloaded = true;
                }
                else
                {
                    // A missing entries file is raised as an exception so it goes through the same
                    // reporting path as I/O errors.
                    throw new FileNotFoundException(string.Format("{0} : 找不到DllEntries.txt。", this.filepath));
                }
            }
            catch (Exception exce)
            {
                // The message box and the log writes are passed through the main window's
                // DispatcherInvoke rather than run directly on the calling thread.
                App.MW.DispatcherInvoke(new Action(() =>
                {
                    App.MW.ShowUnder(exce.Message, Enum_MessageBoxIcon.Error);
                    App.Log.WriteLine(exce.Message);
                    App.Log.WriteLine(exce.StackTrace);
                }));
            }
        }
        public void LoadAssembly()
        {
            if (!this.ispreloaded)
                return;
            if (this.isloaded)
                return;
            try
            {
                foreach (var dllentry in this.dllentries)
                {
                    if (string.IsNullOrEmpty(dllentry))
                        continue;
                    // An entry that is not an existing file as written, such as a bare "Ext.dll"
                    // that is absent from the working directory, is combined with the extension
                    // folder; an existing path is loaded as is.
                    if (!File.Exists(dllentry))
                    {
                        this.LoadDll(Path.Combine(this.FilePath, dllentry));
                    }
                    else
                    {
                        this.LoadDll(dllentry);
                    }
                }
                // This is reached only if every DLL loaded. If one throws, the creators from
                // earlier DLLs stay in Creators, and a later call starts again from the first
                // entry.
                this.isloaded = true;
            }
            catch (Exception exce)
            {
                App.MW.DispatcherInvoke(new Action(() =>
                {
                    App.MW.ShowUnder(exce.Message, Enum_MessageBoxIcon.Error);
                    App.Log.WriteLine(exce.Message);
                    App.Log.WriteLine(exce.StackTrace);
                }));
            }
        }

        protected void LoadDllEntries(string filename)
        {
            using (StreamReader sr = new StreamReader(filename))
            {
                while (!sr.EndOfStream)
                {
                    // Each line is trimmed; blank lines are kept as empty entries, which
                    // LoadAssembly skips.
                    string line = sr.ReadLine().Trim();
                    this.dllentries.Add(line);
                }
            }
        }
        protected void LoadDescriptions(string filename)
        {
            using (StreamReader sr = new StreamReader(filename))
            {
                // The file is read in blocks of 8 lines, and line j of each block belongs to
                // language j. The first block holds the names, and each later block adds one
                // description line per language; e.g. with lines N0..N7 then D0..D7, language 2
                // gets name N2 and description D2. At end of file the inner loop breaks at once,
                // and the outer loop caps reading at 10000 blocks.
                for (int i = 0; i < 10000; i++)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        if (sr.EndOfStream)
                            break;
                        string line = sr.ReadLine();
                        if (i == 0)
                        {
                            // The lists grow with empty entries until index j exists. A file
                            // shorter than 8 lines leaves the later languages without an entry,
                            // which Name and Description treat as empty.
                            while (j >= this.nameoflangs.Count())
                            {
                                this.nameoflangs.Add(string.Empty);
                            }
                            this.nameoflangs[j] = line;
                            continue;
                        }
                        while (j >= this.descoflangs.Count())
                        {
                            this.descoflangs.Add(new List<string>());
                        }
                        this.descoflangs[j].Add(line);
                    }
                }
            }
        }
        protected void LoadIcon(string filename)
        {
            using (var bmpsr = File.OpenRead(filename))
            {
                // The file's bytes are copied into a MemoryStream, so the bitmap is created from
                // memory and not from the file stream that the using block closes.
                byte[] bytes = new byte[bmpsr.Length];
                bmpsr.Read(bytes, 0, bytes.Length);
                MemoryStream bmpms = new MemoryStream(bytes);
                this.icon = BitmapFrame.Create(bmpms);
                bmpsr.Close();
            }
        }
        protected void LoadDll(string filename)
        {
            Assembly a = Assembly.LoadFrom(filename);
            // Every type's runtime methods are scanned. A method carrying the attribute is invoked
            // with a null target and no arguments, so it must be a static method with no
            // parameters; otherwise Invoke throws and LoadAssembly reports the error. A result
            // that is not an IExtensionCreator is dropped.
            foreach (var type in a.DefinedTypes)
            {
                foreach (var m in type.GetRuntimeMethods())
                {
                    bool iscreator = false;
                    foreach (var attr in m.CustomAttributes)
                    {
                        if (attr.AttributeType == typeof(ExtensionCreatorCreatorAttribute))
                        {
                            iscreator = true;
                        }
                        if (iscreator) break;
                    }
                    if (iscreator)
                    {
                        var creator = m.Invoke(null, new object[] { }) as IExtensionCreator;
                        if (creator != null)
                            this.creators.Add(creator);
                    }
                }
            }
        }
    }
}
