/*
 * Shows a JSON file or stream as an expandable tree. Load reads the text with JsonTextReader, and
 * CreateTree walks it recursively into MTreeCore nodes, each carrying a JsonTree with a header and
 * a value. The root is then wrapped in MDataGridTreeSupport and assigned to List for display. Load
 * errors are shown in a message box instead of reaching the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Draverio.Common.UI;
using Draverio.Common.UI.TreeViews;
using Draverio.Common.UI.DataGrids;
using System.ComponentModel;
namespace Draverio.Common.Files.Json
{
    /// <summary>
    /// Interaction logic for JsonViewer.xaml
    /// </summary>
    public partial class JsonViewer : UserControl
    {
        public JsonViewer()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The default list is one instance shared by every viewer that has not loaded anything
        /// yet.
        /// </summary>
        public static readonly DependencyProperty ListProperty = DependencyProperty.Register(
            nameof(List),
            typeof(System.Collections.IList),
            typeof(JsonViewer),
            new PropertyMetadata(new List<object>(), OnPropertyChanged_List));

        public System.Collections.IList List
        {
            get
            {
                return (System.Collections.IList)this.GetValue(ListProperty);
            }
            protected set
            {
                this.SetValue(ListProperty, value);
            }
        }
        /// <summary>
        /// Forwards changes to the virtual OnListChanged, which does nothing here; a subclass
        /// overrides it to react.
        /// </summary>
        private static void OnPropertyChanged_List(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is JsonViewer)
            {
                ((JsonViewer)d).OnListChanged(e);
            }
        }
        /// <summary>
        /// If the value of the property List was changed, this function will be called.
        /// </summary>
        protected virtual void OnListChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        /// <summary>
        /// Load a json file from disk
        /// </summary>
        public void Load(string filename)
        {
            try
            {
                // Exceptions from opening the file and from the stream overload both end in a
                // message box, and nothing is thrown to the caller.
                using (var stream = File.OpenRead(filename))
                {
                    this.Load(stream);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Load json text from a stream
        /// </summary>
        public void Load(Stream stream)
        {
            try
            {
                // Disposing the StreamReader also closes the caller's stream. The tree is built
                // inside this block because JsonObjects read the reader's text, which Dispose
                // clears; the finished nodes keep only the resulting strings.
                using (var reader = new StreamReader(stream, new UTF8Encoding(false)))
                using (var jtr = new JsonTextReader(reader))
                {
                    // If no value was matched, rootNode is null and CreateTree throws on it. The
                    // message box then reports that, and List keeps its previous value.
                    var rootNode = jtr.GetRootObject();
                    var source = new MDataGridTreeSupport(CreateTree(null, rootNode, "<ROOT>"));
                    this.List = source;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Builds one node and, for arrays and objects, its children depth first. The root gets a
        /// standalone MTreeCore, and every other node is the one parent.Add returns. An exception
        /// in one child is swallowed so its siblings still load, and a member the reader rejects
        /// ends that level early.
        /// </summary>
        protected MTreeCore CreateTree(MTreeCore parent, JsonTextReader.JsonObject jo, string header)
        {
            JsonTree tree = new JsonTree();
            MTreeCore new_tree = (parent == null) ? (new MTreeCore(null)) : (parent.Add(tree));
            tree.Header = header;
            new_tree.Data = tree;
            new_tree.IsExpand = true;
            switch (jo.StartBraceChar)
            {
                case '[':
                    {
                        JsonTextReader.JsonObject obj;
                        while (jo.NextArrayItem(out obj))
                        {
                            try
                            {
                                // The index is the number of children added so far, so items are
                                // numbered from 0 in order; the root's second item is <ROOT>[1].
                                CreateTree(new_tree, obj, string.Format("{0}[{1}]", header, new_tree.Children.Count));
                            }
                            catch
                            {
                            }
                        }
                        // Shows the item count, for example array[3].
                        tree.Value = string.Format("array[{0}]", new_tree.Children.Count);
                    }
                    break;
                case '{':
                    {
                        JsonTextReader.JsonObject obj;
                        string name;
                        while (jo.NextProperty(out name, out obj))
                        {
                            try
                            {
                                CreateTree(new_tree, obj, name);
                            }
                            catch
                            {
                            }
                        }
                        tree.Value = "{...}";
                    }
                    break;
                default:
                    // Strings appear unescaped and without quotes. Bare tokens such as numbers,
                    // true or null appear exactly as written.
                    tree.Value = jo.Value();
                    break;
            }
            return new_tree;

        }
        /// <summary>
        /// Data for one read-only tree row. Header and Value notify bindings when they change, and
        /// every edit, drag, drop, rename and context-menu hook does nothing or refuses.
        /// </summary>
        public class JsonTree : IMTreeCoreData, INotifyPropertyChanged, IComparable<IMTreeCoreData>
        {
            #region Common Functions
            public event PropertyChangedEventHandler PropertyChanged;
            protected void IvProp(string name)
            {
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
            #endregion
            #region Implements IMTreeCoreData
            public IList<ICommand> GetCommands()
            {
                return new List<ICommand>();
            }
            public void Drop(IMTreeCoreData that)
            {
                ;
            }

            public void IvDoubleClick()
            {
                ;
            }

            public void IvKeyEnter()
            {
                ;
            }

            public void IvRename(string newname)
            {
                ;
            }

            public void IvSelect()
            {
                ;
            }
            #endregion

            object header;
            object value;
            public object Header
            {
                get
                {
                    return this.header;
                }
                set
                {
                    this.header = value;
                    this.IvProp(nameof(Header));
                }
            }
            public object Value
            {
                get
                {
                    return this.value;
                }
                set
                {
                    this.value = value;
                    this.IvProp(nameof(Value));
                }
            }
            public System.Windows.Media.ImageSource Icon
            {
                get
                {
                    return null;
                }
            }
            public object ToolTipPreview
            {
                get
                {
                    return null;
                }
            }
            public object ToolTip
            {
                get
                {
                    return null;
                }
            }
            public bool CanContextMenu()
            {
                return false;
            }
            public bool CanDrag()
            {
                return false;
            }
            /// <summary>
            /// Can drop a file.
            /// </summary>
            public bool CanDrop(string filename)
            {
                return false;
            }
            /// <summary>
            /// Drop a file. Only called if CanDrop returns true.
            /// </summary>
            public void Drop(string filename)
            {
                ;
            }

            public bool CanDropRange(IEnumerable<IMTreeCoreData> thats)
            {
                return false;
            }

            public bool CanDrop(IMTreeCoreData that)
            {
                return false;
            }

            public bool CanSelectWith(IMTreeCoreData that)
            {
                return false;
            }

            /// <summary>
            /// Orders rows by header text, with null headers first and two null headers comparing
            /// equal. The text comparison uses String.CompareTo, which is culture-sensitive.
            /// </summary>
            public int CompareTo(IMTreeCoreData other)
            {
                bool ft = this.Header == null;
                bool ot = other.Header == null;
                if (ft && ot) return 0;
                if (ft) return -1;
                if (ot) return 1;
                return this.Header.ToString().CompareTo(other.Header.ToString());
            }

            public void DropRange(IEnumerable<IMTreeCoreData> thats)
            {
                ;
            }
        }
    }
}
