/*
 * Keeps a navigation list of help tree items and a selected position, starting with the given item
 * at index 0. Setting Index raises change notifications for both Index and Current, so bound views
 * refresh the shown item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Mains.HelpTrees;
using System.ComponentModel;

namespace Draverio.View.Mains.HelpTrees
{
    public class HelpPage : IHelpPage, INotifyPropertyChanged
    {
        private List<HelpTreeItem> items;
        private int index;

        public HelpPage(HelpTreeItem item)
        {
            this.items = new List<HelpTreeItem>();

            this.index = 0;
            this.items.Add(item);
        }
        public override string ToString()
        {
            return Common.Properties.Resources.HelpDocument;
        }

        public List<HelpTreeItem> Items => items;
        /// <summary>
        /// No range check is made here; any value is stored and Current handles out-of-range
        /// positions.
        /// </summary>
        public int Index
        {
            get => index;
            set
            {
                this.index = value;
                IvProp("Index");
                IvProp("Current");
            }
        }
        public HelpTreeItem Current
        {
            get
            {
                // An out-of-range position, negative included, yields null instead of throwing;
                // with one item, Index 1 gives null.
                if (index < 0 || index >= items.Count()) return null;
                return items[index];
            }
        }
        IHelpTreeItem IHelpPage.Current => Current;

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
