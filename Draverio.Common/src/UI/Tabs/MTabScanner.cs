/*
 * Gives a virtual stack one row of the tab box's items, one column per item. GetItem returns null
 * outside that row. Views come from the tab box's ItemTemplate, or are a plain MTabLabel when the
 * template is missing or produces no UIElement. NotifyView passes each label its column and the
 * last index, and IvChanged raises a Reset so the stack reloads everything.
 */
namespace Draverio.Common.UI.Tabs
{
    using Draverio.Common.UI.VirStacks;
    using System.Linq;
    using System.Windows;


    /// <summary>
    /// Provides items shown in a single line.
    /// </summary>
    public class MTabScanner : IMVirStackItemProvider
    {
        //======== Attrbutes ========
        #region PublicAttributes
        private MTabBox parent;

        public MTabScanner(MTabBox _parent)
        {
            parent = _parent;
        }
        public MTabBox Parent { get => parent; }

        public int XCount => parent.Items.Count;
        public int YCount => 1;
        public bool IsItemWidthUniform => false;
        public bool IsItemHeightUniform => false;
        public double ItemWidth => 48;
        public double ItemHeight => 16;

        #endregion
        #region PrivateAttributes
        #endregion
        #region ProtectedAttributes
        #endregion

        //======== Function ========
        #region PublicFunctions
        public object GetItem(int x, int y)
        {
            // Anything outside the single row or the item range returns null instead of throwing.
            if (y != 0) { return null; }
            if (x < 0) { return null; }
            if (x >= this.parent.Items.Count) { return null; }

            return this.parent.Items[x];
        }

        public UIElement CreateView()
        {
            // A template whose content is not a UIElement, or a missing template, falls back to a
            // plain label.
            var t = this.parent?.ItemTemplate?.LoadContent();
            if (!(t is UIElement)) { t = new MTabLabel(); }
            return (UIElement)t;
        }
        public void DisposeView(UIElement ue)
        {
        }
        public void NotifyView(UIElement ue, int x, int y)
        {
            // Views from a custom template that are not MTabLabel receive no position.
            if (!(ue is MTabLabel)) { return; }
            var tab = (MTabLabel)ue;
            tab.ID = x;
            // For 3 items, IDMax is 2, so only the label in column 2 gets the last-tab margin.
            tab.IDMax = this.parent.Items.Count - 1;
        }
        #endregion

        #region PrivateFunctions
        #endregion
        #region ProtectedFunctions

        #endregion

        #region Events

        public event MVirStackEventHandler Changed;
        /// <summary>
        /// A Reset with index -1 tells listeners that the whole item set may have changed.
        /// </summary>
        internal void IvChanged() => this.Changed?.Invoke(this,
            new MVirStackEventArgs(Enum_MVirStackEvent.Reset, -1));
        #endregion

    }
}
