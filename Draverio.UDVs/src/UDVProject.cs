/*
 * Keeps a project of screens, windows, histories, alerts, resources and object templates, and
 * raises the project's own change events when any of the four lists or a property changes. Setting
 * Status to Running gives every PLC value the project and starts a runtime made on first use;
 * leaving Running aborts and disposes that runtime. A reflection walk reaches every object and
 * value under a screen's root panel. Save first runs a Counter pass that fills a UDVFileStored
 * with common values, writes them as DefaultProperties, then writes each part. Load reverses this
 * between BeginLoading and EndLoading, then calls LoadInstance on every panel; templates use the
 * same scheme.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Alerts;
using Draverio.Common.UDVs.Executes;
using Draverio.Common.UDVs.Histories;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Alerts;
using Draverio.UDVs.Executes;
using Draverio.UDVs.Files;
using Draverio.UDVs.Histories;
using Draverio.UDVs.Objects;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace Draverio.UDVs
{
    /// <summary>
    /// 画面工程：画面、窗口、历史数据、报警与素材。保存为一个 XML 文件：各属性的常用值（Stored）
    /// 与 Datas/UDVProject 下的工程数据；运行由 Execution 执行。
    /// </summary>
    public class UDVProject : IUDVProject
    {
        /// <summary>The icon's location when it is packed beside the project in an SR3 file.</summary>
        public const string IconUrlLocalSR3 = "LOCAL_SR3::";

        /// <summary>
        /// Default name; Load keeps whatever name is set when the file has no Name element.
        /// </summary>
        private string name = "画面工程";
        private string comment = string.Empty;
        private BitmapSource icon;
        private string iconurl = string.Empty;
        private bool independent;
        private Enum_UDVProjectStatus status = Enum_UDVProjectStatus.Editing;
        private Enum_UDVShowStatus showstatus = Enum_UDVShowStatus.Local;
        private Size fullscreensize = new Size(800, 600);
        private ObservableCollection<IUDVScreen> screens = new ObservableCollection<IUDVScreen>();
        private ObservableCollection<IUDVWindow> windows = new ObservableCollection<IUDVWindow>();
        private ObservableCollection<IUDVHistory> histories = new ObservableCollection<IUDVHistory>();
        private ObservableCollection<IUDVAlertBase> alerts = new ObservableCollection<IUDVAlertBase>();
        private UDVImageResources imageresources = new UDVImageResources();
        private UDVTextResources textresources = new UDVTextResources();
        private UDVXamlResources xamlresources = new UDVXamlResources();
        /// <summary>
        /// Templates by tool name: LoadTemplates fills it and SaveTemplates writes only its
        /// UDVObject values.
        /// </summary>
        private Dictionary<string, IUDVObject> previoustemplates = new Dictionary<string, IUDVObject>();
        /// <summary>
        /// Null until Execution is first read; set back to null when Status leaves Running and in
        /// Dispose.
        /// </summary>
        private UDVExecutionCore execution;

        public UDVProject()
        {
            // Each list's change is raised again with the project as sender, so Clear in Load
            // reaches listeners as a Reset.
            screens.CollectionChanged += (s, e) => ScreensChanged?.Invoke(this, e);
            windows.CollectionChanged += (s, e) => WindowsChanged?.Invoke(this, e);
            histories.CollectionChanged += (s, e) => HistoriesChanged?.Invoke(this, e);
            alerts.CollectionChanged += (s, e) => AlertsChanged?.Invoke(this, e);
        }

        public override string ToString()
        {
            return Name;
        }

        public string Name { get { return name; } set { name = value; IvProp(nameof(Name)); } }
        public string Comment { get { return comment; } set { comment = value; IvProp(nameof(Comment)); } }
        public BitmapSource Icon { get { return icon; } set { icon = value; IvProp(nameof(Icon)); } }
        public string IconUrl { get { return iconurl; } set { iconurl = value; IvProp(nameof(IconUrl)); } }
        public bool Independent { get { return independent; } set { independent = value; IvProp(nameof(Independent)); } }
        /// <summary>
        /// Running marks the register values of its screens, histories and alerts as its own (they
        /// write to the PLC while it runs) and starts the execution on the start screen
        /// (UDVExecutionCore.Start); back to editing it is aborted and dropped, so the next run
        /// installs its clocks and watchers afresh.
        /// </summary>
        public Enum_UDVProjectStatus Status
        {
            get { return status; }
            set
            {
                status = value;
                if (value == Enum_UDVProjectStatus.Running)
                {
                    // Only UDVPlcValue instances are touched; other value kinds are left as they
                    // are.
                    Action<IUDVValue> own = v => { if (v is UDVPlcValue plc) plc.Project = this; };
                    ForEachValue(own);
                    // Histories and alerts are not under any screen panel, so they are walked
                    // here. Each gets its own seen set, so an object shared by two of them is
                    // visited again.
                    foreach (object o in histories.Concat<object>(alerts)) Walk(o, null, own, new HashSet<object>());
                    ((UDVExecutionCore)Execution).Start();
                }
                else if (execution != null)
                {
                    // Abort runs before Dispose.
                    execution.Abort();
                    execution.Dispose();
                    // With the field null, the next Running builds a new core through Execution.
                    execution = null;
                }
                // Raised after the runtime has been started or dropped, so listeners see the
                // matching Execution.
                IvProp(nameof(Status));
            }
        }
        public Enum_UDVShowStatus ShowStatus { get { return showstatus; } set { showstatus = value; IvProp(nameof(ShowStatus)); } }
        public Size FullScreenSize { get { return fullscreensize; } set { fullscreensize = value; IvProp(nameof(FullScreenSize)); } }
        public IList<IUDVScreen> Screens { get { return screens; } }
        public IList<IUDVWindow> Windows { get { return windows; } }
        public IList<IUDVHistory> Histories { get { return histories; } }
        public IList<IUDVAlertBase> Alerts { get { return alerts; } }
        public UDVImageResources ImageResources { get { return imageresources; } }
        IUDVImageResources IUDVProject.ImageResources { get { return imageresources; } }
        public IUDVTextResources TextResources { get { return textresources; } }
        public IUDVXamlResources XamlResources { get { return xamlresources; } }
        public IDictionary<string, IUDVObject> PreviousTemplates { get { return previoustemplates; } }

        /// <summary>No code of the program builds or reads the virtual network; it needs the ladder part's network.</summary>
        public ILadNet VirtualNetwork { get { return null; } }

        /// <summary>The runtime of this project, made on first use.</summary>
        public IUDVExecutionCore Execution
        {
            get
            {
                // Reading Execution while editing also creates a core; a later Status set to
                // anything but Running disposes it.
                if (execution == null) execution = new UDVExecutionCore(this);
                return execution;
            }
        }

        #region walk

        /// <summary>Properties that lead up or out of an object, not to what it holds.</summary>
        private static readonly HashSet<string> walkskipped = new HashSet<string>()
        {
            "Parent", "Screen", "Project", "Selector", "Root", "ReplaceCollection", "Execution",
        };

        /// <summary>
        /// Visits an object and everything it holds: child objects (panel children, content,
        /// trigger objects, layouts), text items, styles, selector items, actions, and the values
        /// inside them (the sources of converters and the operands of expressions included).
        /// </summary>
        private static void Walk(object o, Action<IUDVObject> onobject, Action<IUDVValue> onvalue, HashSet<object> seen)
        {
            // Value types and strings hold no objects to visit. seen stops cycles, and stops an
            // object shared by two owners from being visited twice in one walk.
            if (o == null || o is string || o.GetType().IsValueType || !seen.Add(o)) return;
            string ns = o.GetType().Namespace ?? string.Empty;
            // Only types from these namespaces are entered, so framework objects such as brushes
            // are not walked into.
            if (!ns.StartsWith("Draverio.UDVs") && !ns.StartsWith("Draverio.Common.UDVs")) return;
            // An object that is both an IUDVObject and an IUDVValue reaches both callbacks.
            if (o is IUDVObject obj) onobject?.Invoke(obj);
            if (o is IUDVValue val) onvalue?.Invoke(val);
            foreach (PropertyInfo p in o.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Back-references in walkskipped, indexers and write-only properties are skipped.
                // Without the names, the walk would climb from a child to its screen and project.
                if (walkskipped.Contains(p.Name) || p.GetIndexParameters().Length > 0 || !p.CanRead) continue;
                if (p.PropertyType.IsValueType || p.PropertyType == typeof(string)) continue;
                object v;
                // A getter that throws skips only that property.
                try { v = p.GetValue(o); } catch (Exception) { continue; }
                // Collections are walked item by item. The collection object itself never reaches
                // Walk, so its own properties and callbacks are skipped.
                if (v is IEnumerable e && !(v is string))
                    foreach (object i in e) Walk(i, onobject, onvalue, seen);
                else
                    Walk(v, onobject, onvalue, seen);
            }
            // Lists that only index their items (panels, texts, selectors, alerts ...).
            Type qlist = o.GetType().GetInterfaces().FirstOrDefault(_i => _i.IsGenericType && _i.GetGenericTypeDefinition() == typeof(IQList<>));
            // Items behind an IQList indexer are missed by the property loop, since indexers are
            // skipped above. They are read by index 0..Count-1 through reflection, unless the list
            // is also enumerable and so already walked as a collection.
            if (qlist != null && !(o is IEnumerable))
            {
                int count = (int)qlist.GetProperty("Count").GetValue(o);
                PropertyInfo indexer = qlist.GetProperty("Item");
                for (int i = 0; i < count; i++) Walk(indexer.GetValue(o, new object[] { i }), onobject, onvalue, seen);
            }
        }

        public void ForEachObject(Action<IUDVObject> action)
        {
            // Windows follow screens. ToList snapshots both, so the action may add or remove
            // screens without breaking the loop.
            foreach (IUDVScreen screen in screens.Concat(windows).ToList()) ForEachObject(screen, action);
        }

        public void ForEachValue(Action<IUDVValue> action)
        {
            foreach (IUDVScreen screen in screens.Concat(windows).ToList()) ForEachValue(screen, action);
        }

        public void ForEachObject(IUDVScreen screen, Action<IUDVObject> action)
        {
            // A null screen or panel ends at Walk's null check. Each screen gets a fresh seen set,
            // so an object reached from two screens is visited once per screen.
            Walk(screen?.Panel, action, null, new HashSet<object>());
        }

        public void ForEachValue(IUDVScreen screen, Action<IUDVValue> action)
        {
            Walk(screen?.Panel, null, action, new HashSet<object>());
        }

        #endregion

        #region file

        /// <summary>Saves the whole project; see the class for the layout.</summary>
        public void Save(string filename)
        {
            // The Counter pass over all screens and windows must finish before fs.Save, because
            // DefaultProperties is written ahead of the screens that refer to it. Histories and
            // alerts are neither counted nor saved through fs.
            UDVFileStored fs = new UDVFileStored();
            foreach (UDVScreen screen in screens.Concat(windows).OfType<UDVScreen>()) screen.Counter(fs);
            XElement xroot = new XElement("UDVFile");
            fs.Save(xroot.AddC("DefaultProperties"));
            XElement xproj = xroot.AddC("Datas").AddC("UDVProject");
            xproj.Add(new XElement(nameof(Name), Name));
            xproj.Add(new XElement(nameof(Comment), Comment));
            xproj.Add(new XElement(nameof(IconUrl), IconUrl));
            xproj.Add(new XElement(nameof(Independent), Independent));
            // An independent project carries the PLC project's version, which opening it restores.
            string version = App.MC?.Pro?.Version?.ToString();
            // The element is written only when the version chain has a value.
            if (version != null) xproj.Add(new XElement("Version", version));
            xproj.Add(new XElement(nameof(ShowStatus), ShowStatus));
            // Invariant culture gives "800,600" for the default size, the form Size.Parse reads
            // back in Load.
            xproj.Add(new XElement(nameof(FullScreenSize), FullScreenSize.ToString(CultureInfo.InvariantCulture)));
            XElement xscreens = xproj.AddC(nameof(Screens));
            // Only UDVScreen instances are written, each under its own XName.
            foreach (UDVScreen screen in screens.OfType<UDVScreen>()) screen.Save(fs, xscreens.AddC(screen.XName));
            XElement xwindows = xproj.AddC(nameof(Windows));
            foreach (UDVWindow window in windows.OfType<UDVWindow>()) window.Save(fs, xwindows.AddC(window.XName));
            XElement xhistories = xproj.AddC(nameof(Histories));
            foreach (UDVHistory history in histories.OfType<UDVHistory>()) history.Save(xhistories.AddC(history.XName));
            XElement xalerts = xproj.AddC(nameof(Alerts));
            // The element name is the alert's XName; Load turns only three names back into alerts.
            foreach (IUDVAlertBase alert in alerts) alert.Save(xalerts.AddC(alert.XName));
            new XDocument(xroot).Save(filename);
        }

        /// <summary>Replaces the project's content with the file's.</summary>
        public void Load(string filename)
        {
            XElement xroot = XDocument.Load(filename).Root;
            XElement xproj = xroot?.Element("Datas")?.Element("UDVProject");
            // A file without Datas/UDVProject leaves the project unchanged.
            if (xproj == null) return;
            UDVFileStored fs = new UDVFileStored(this, xroot.Element("DefaultProperties"));
            // EndLoading is in finally, so fs leaves loading state even when a part throws. Lists
            // cleared or half filled by then stay so.
            fs.BeginLoading();
            try
            {
                // A missing Name keeps the current one; missing Comment and IconUrl become empty.
                Name = (string)xproj.Element(nameof(Name)) ?? Name;
                Comment = (string)xproj.Element(nameof(Comment)) ?? string.Empty;
                IconUrl = (string)xproj.Element(nameof(IconUrl)) ?? string.Empty;
                bool b;
                // Missing or unparsable Independent and ShowStatus keep their current values.
                if (bool.TryParse((string)xproj.Element(nameof(Independent)), out b)) Independent = b;
                Enum_UDVShowStatus ss;
                if (Enum.TryParse((string)xproj.Element(nameof(ShowStatus)), out ss)) ShowStatus = ss;
                string fss = (string)xproj.Element(nameof(FullScreenSize));
                // A malformed size throws; EndLoading still runs.
                if (!string.IsNullOrEmpty(fss)) FullScreenSize = Size.Parse(fss);
                screens.Clear();
                foreach (XElement xs in xproj.Element(nameof(Screens))?.Elements() ?? Enumerable.Empty<XElement>())
                {
                    // Each screen gets this project as parent before loading its content.
                    UDVScreen screen = new UDVScreen(this);
                    screen.Load(fs, xs);
                    screens.Add(screen);
                }
                windows.Clear();
                foreach (XElement xw in xproj.Element(nameof(Windows))?.Elements() ?? Enumerable.Empty<XElement>())
                {
                    UDVWindow window = new UDVWindow(this);
                    window.Load(fs, xw);
                    windows.Add(window);
                }
                histories.Clear();
                foreach (XElement xh in xproj.Element(nameof(Histories))?.Elements() ?? Enumerable.Empty<XElement>())
                {
                    // Histories load without fs.
                    UDVHistory history = new UDVHistory();
                    history.Load(xh);
                    histories.Add(history);
                }
                alerts.Clear();
                foreach (XElement xa in xproj.Element(nameof(Alerts))?.Elements() ?? Enumerable.Empty<XElement>())
                {
                    IUDVAlertBase alert;
                    switch (xa.Name.LocalName)
                    {
                        case "UDVBitAlert": alert = new UDVBitAlert(); break;
                        case "UDVCmpAlert": alert = new UDVCmpAlert(); break;
                        case "UDVDisAlert": alert = new UDVDisAlert(); break;
                        // Alert elements with any other name are skipped.
                        default: continue;
                    }
                    alert.Load(xa);
                    alerts.Add(alert);
                }
            }
            finally
            {
                fs.EndLoading();
            }
            // Runs after EndLoading and after every screen and window exists.
            foreach (UDVScreen screen in screens.Concat(windows).OfType<UDVScreen>()) screen.Panel.LoadInstance();
        }

        /// <summary>The templates new objects start from, by tool name ("Text", "Button" ...).</summary>
        public void LoadTemplates(string filename)
        {
            XElement xroot = XDocument.Load(filename).Root;
            if (xroot == null) return;
            UDVFileStored fs = new UDVFileStored(this, xroot.Element("DefaultProperties"));
            // Cleared first, so a file with no Template elements leaves the dictionary empty.
            previoustemplates.Clear();
            foreach (XElement xt in xroot.Elements("Template"))
            {
                string key = xt.GetV("Key");
                // The first child that LoadXml turns into an object is used; later children are
                // ignored.
                UDVObject obj = xt.Elements().Select(_x => UDVObject.LoadXml(fs, _x)).FirstOrDefault(_o => _o != null);
                // Entries without a key or object are dropped; a repeated key keeps the last one.
                if (!string.IsNullOrEmpty(key) && obj != null) previoustemplates[key] = obj;
            }
        }

        public void SaveTemplates(string filename)
        {
            UDVFileStored fs = new UDVFileStored();
            // ToList fixes one set for both the Counter pass and the save pass.
            var templates = previoustemplates.Where(_p => _p.Value is UDVObject).ToList();
            foreach (var pair in templates) ((UDVObject)pair.Value).Counter(fs);
            XElement xroot = new XElement("UDVTemplates");
            fs.Save(xroot.AddC("DefaultProperties"));
            foreach (var pair in templates)
            {
                XElement xt = xroot.AddC("Template");
                xt.SetV("Key", pair.Key);
                UDVObject obj = (UDVObject)pair.Value;
                obj.Save(fs, xt.AddC(obj.XName));
            }
            new XDocument(xroot).Save(filename);
        }

        /// <summary>Writes the icon as PNG; false when there is none or it cannot be written.</summary>
        public bool SaveIcon(string iconfile)
        {
            // Nothing is written when there is no icon.
            if (icon == null) return false;
            try
            {
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(icon));
                using (FileStream stream = File.Create(iconfile)) encoder.Save(stream);
                return true;
            }
            catch (Exception)
            {
                // Any failure while encoding or creating the file becomes false.
                return false;
            }
        }

        /// <summary>Reads the icon from IconUrl; a "LOCAL_SR3::" url names a file in the given folder.</summary>
        public void LoadIconFromUrl(string sr3dir)
        {
            // When the url is empty or its file is missing, the current Icon stays.
            Icon = LoadIconFromUrl(iconurl, sr3dir) ?? Icon;
        }

        /// <summary>The image an icon url names (see the instance method); null when there is none.</summary>
        public static BitmapSource LoadIconFromUrl(string url, string sr3dir)
        {
            if (string.IsNullOrEmpty(url)) return null;
            // "LOCAL_SR3::icon.png" with sr3dir "dir" gives "dir\icon.png"; any other url is used
            // as a path.
            string path = url.StartsWith(IconUrlLocalSR3) ? Path.Combine(sr3dir, url.Substring(IconUrlLocalSR3.Length)) : url;
            if (!File.Exists(path)) return null;
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            // OnLoad reads the whole file during EndInit, so the file is not held open after.
            image.CacheOption = BitmapCacheOption.OnLoad;
            // GetFullPath turns a relative path into an absolute one against the current
            // directory.
            image.UriSource = new Uri(Path.GetFullPath(path));
            image.EndInit();
            return image;
        }

        #endregion

        public void Dispose()
        {
            // The runtime is disposed and dropped, then each screen's and window's panel, then the
            // image and text resources are emptied.
            execution?.Dispose();
            execution = null;
            foreach (UDVScreen screen in screens.Concat(windows).OfType<UDVScreen>()) screen.Panel.Dispose();
            imageresources.Clear();
            textresources.Clear();
        }

        public event NotifyCollectionChangedEventHandler ScreensChanged;
        public event NotifyCollectionChangedEventHandler WindowsChanged;
        public event NotifyCollectionChangedEventHandler HistoriesChanged;
        public event NotifyCollectionChangedEventHandler AlertsChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
