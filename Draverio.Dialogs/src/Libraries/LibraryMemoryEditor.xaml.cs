/*
 * Keeps the memory ranges of the library held in Core for display, filtered into MemoriesList.
 * Setting Core rebuilds the list from Core.Ranges, and assigning MemoriesList runs a virtual hook
 * that subclasses can override. LibraryPackDialog looks up ranges in this list to select grid
 * rows, so a range left out here can't be selected there.
 */
using Draverio.Common;
using Draverio.Common.Libraries.Values;
using Draverio.Common.Programs.Values;
using Draverio.Common.UI;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Draverio.Dialogs.Libraries
{
    /// <summary>
    /// LibraryMemoryEditor.xaml 的交互逻辑
    /// </summary>
    public partial class LibraryMemoryEditor : UserControl
    {
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register
            ("Core", typeof(ILibrary), typeof(LibraryMemoryEditor), new PropertyMetadata(null, OnPropertyChanged_Core));
        public static readonly DependencyProperty MemoriesListProperty = DependencyProperty.Register
            ("MemoriesList", typeof(IList<ILibValRange>), typeof(LibraryMemoryEditor), new PropertyMetadata(null, OnPropertyChanged_MemoriesList));

        public LibraryMemoryEditor()
        {
            InitializeComponent();
        }

        public ILibrary Core
        {
            get { return (ILibrary)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LibraryMemoryEditor)
            {
                ((LibraryMemoryEditor)d).OnCoreChanged(e);
            }
        }
        /// <summary>
        /// A new list is built on every call, so MemoriesList always gets a new reference and its
        /// change callback runs. A null Core yields an empty list rather than null.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            List<ILibValRange> Lst = new List<ILibValRange>();
            if (Core != null)
            {
                foreach (ILibValRange Ran in Core.Ranges)
                {
                    // A range is dropped only when Bas is non-null, Bas.E is Lib or Env, and Block
                    // is 2. For example, from [Lib/2, Lib/1, Env/2, null Bas/2] only Lib/1 and the
                    // null-Bas range are kept.
                    if (!(Ran.Bas != null && Ran.Bas.E == Enum_IValBaseType.Lib && Ran.Block == 2) &&
                        !(Ran.Bas != null && Ran.Bas.E == Enum_IValBaseType.Env && Ran.Block == 2))
                    {
                        Lst.Add(Ran);
                    }
                }
            }
            MemoriesList = Lst;
        }
        public IList<ILibValRange> MemoriesList
        {
            get { return (IList<ILibValRange>)GetValue(MemoriesListProperty); }
            set { SetValue(MemoriesListProperty, value);  }
        }
        private static void OnPropertyChanged_MemoriesList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LibraryMemoryEditor)
            {
                ((LibraryMemoryEditor)d).OnMemoriesListChanged(e);
            }
        }
        /// <summary>
        /// Empty here, so a change of MemoriesList has no side effect unless a subclass overrides
        /// this.
        /// </summary>
        protected virtual void OnMemoriesListChanged(DependencyPropertyChangedEventArgs e)
        {

        }
    }
}
