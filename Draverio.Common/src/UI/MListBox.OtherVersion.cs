/*
 * Defines event arguments that carry a command value with a start index and a count, plus a
 * variant with a settable CanExecute flag, and two list box types. MListBox applies a named style
 * and exposes the MVirStackWpf panel that hosts its items. The panel registers itself with the
 * nearest enclosing MListBox when it loads and clears that link when it unloads, so Panel is null
 * outside that window. FixedListBox uses an automation peer that reports an empty child list
 * whenever the base child enumeration throws.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Xaml;

namespace Draverio.Common.UI
{
    public class MDataGridCommandEventArgs : EventArgs
    {
        /// <summary>
        /// Values are fixed at construction; the properties below only read them.
        /// </summary>
        Enum_MUICommand e;
        int start;
        int count;

        public Enum_MUICommand E
        {
            get
            {
                return this.e;
            }
        }

        public int Start
        {
            get
            {
                return this.start;
            }
        }

        public int Count
        {
            get
            {
                return this.count;
            }
        }

        public MDataGridCommandEventArgs(Enum_MUICommand _e, int _start, int _count)
        {
            this.e = _e;
            this.start = _start;
            this.count = _count;
        }
    }

    public class MDataGridCommandCanExecuteEventArgs : MDataGridCommandEventArgs
    {
        bool canexecute;

        public MDataGridCommandCanExecuteEventArgs(Enum_MUICommand _e,int _start,int _count):base(_e,_start,_count)
        {
            // CanExecute starts as true, so it reads false only if a handler clears it.
            this.canexecute = true;
        }

        public bool CanExecute
        {
            get
            {
                return this.canexecute;
            }
            set
            {
                this.canexecute = value;
            }
        }
    }

    public class MListBox : ListBox
    {
        MVirStackWpf panel;

        public MListBox()
        {
            // FindResource throws when the key is in no reachable resource dictionary, so the
            // style must be defined before the control is built.
            this.Style = (Style)this.FindResource("Style_MListBox");
        }

        public MVirStackWpf Panel
        {
            get
            {
                return this.panel;
            }
            internal set
            {
                this.panel = value;
            }
        }
    }

    public class MVirStackWpf : VirtualizingStackPanel
    {
        MListBox listbox;

        public MVirStackWpf()
        {
            this.Loaded += OnLoaded;
            this.Unloaded += OnUnloaded;
        }

        void OnLoaded(object sender,RoutedEventArgs e)
        {
            // A null result means the panel sits outside an MListBox, and the link is skipped.
            this.listbox = this.FindAncestor<MListBox>();
            if (this.listbox!=null)
            {
                this.listbox.Panel = this;
            }
        }

        void OnUnloaded(object sender,RoutedEventArgs e)
        {
            if (this.listbox!=null)
            {
                this.listbox.Panel = null;
            }
            this.listbox = null;
        }
    }

    public class FixedListBox : ListBox
    {
        protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
        {
            return new FixedListBoxAutomationPeer(this);
        }
    }

    public class FixedListBoxAutomationPeer : System.Windows.Automation.Peers.ListBoxAutomationPeer
    {
        public FixedListBoxAutomationPeer(ListBox owner) : base(owner) { }

        protected override List<System.Windows.Automation.Peers.AutomationPeer> GetChildrenCore()
        {
            // Any exception from the base enumeration is swallowed and reported as no children.
            try
            {
                return base.GetChildrenCore();
            }
            catch (Exception)
            {
                return new List<System.Windows.Automation.Peers.AutomationPeer>();
            }
        }
    }
}
