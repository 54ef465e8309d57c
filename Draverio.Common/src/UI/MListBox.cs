/*
 * Links a list box to its virtualizing items panel and changes how list box UI Automation reports
 * children. MListBox applies a named style when constructed and exposes a Panel property.
 * MVirStackWpf, when loaded, searches upward for an MListBox, registers itself as that list box's
 * Panel, and clears the registration when unloaded. FixedListBox supplies an automation peer whose
 * child listing returns an empty list instead of letting an exception from the base peer
 * propagate.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Draverio.Common.UI
{
    /// <summary>
    /// Draverio Wpf用MListBoxクラスです。
    /// </summary>
    public class MListBox : ListBox
    {

        
        /// <summary>
        /// Set only by an MVirStackWpf placed inside this list box; null until that panel loads and
        /// null again after it unloads.
        /// </summary>
        private MVirStackWpf panel;

        public MListBox()
        {

            // FindResource throws if the style key cannot be found in any reachable resource
            // dictionary, so construction fails without it.
            Style = (Style)FindResource("Style_MListBox");
            
        }


        /// <summary>
        /// 取得または参照先Panelを設定します。
        /// </summary>
        public MVirStackWpf Panel { get { return panel; } internal set { panel = value; } }
        

    }


    public class MVirStackWpf : VirtualizingStackPanel
    {


        /// <summary>
        /// Kept after OnLoaded so OnUnloaded can clear the same list box's Panel even once this
        /// panel has left the tree.
        /// </summary>
        private MListBox listbox;


        /// <summary>
        /// 新しいインスタンスを生成します。
        /// </summary>
        public MVirStackWpf()
        {
            
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;

        }


        /// <summary>
        /// Loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnLoaded(object sender, RoutedEventArgs e)
        {
            
            listbox = this.FindAncestor<MListBox>();
            // A panel used outside an MListBox finds nothing and simply registers nowhere.
            if (listbox != null)
            {
                listbox.Panel = this;
            }

        }
        /// <summary>
        /// Unloaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnUnloaded(object sender, RoutedEventArgs e)
        {

            if (listbox != null)
            {
                listbox.Panel = null;
            }

            listbox = null;

        }


    }


    /// <summary>
    /// 改善済みリストボックスです．
    /// </summary>
    public class FixedListBox : ListBox
    {

        
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new FixedListBoxAutomationPeer(this);
        }


    }


    /// <summary>
    /// 改善済みリストボックスのオートメーションピアです。
    /// </summary>
    public class FixedListBoxAutomationPeer : ListBoxAutomationPeer
    {


        public FixedListBoxAutomationPeer(ListBox owner) : base(owner) { }
        
        protected override List<AutomationPeer> GetChildrenCore()
        {

            try
            {
                return base.GetChildrenCore();
            }
            catch (Exception)
            {
                // Any exception from the base peer yields an empty child list, so automation
                // clients see no items rather than a failure.
                return new List<AutomationPeer>();
            }

        }
        
        
    }


}
