/*
 * Keeps a dock side for each child of a dock panel and carries it through copying and XML save and
 * load. The sides and the change listeners live in static dictionaries keyed by child object, so
 * every UDVDockPanel instance shares the same tables. SetDock is the single writer: it updates or
 * clears a child's entry, then notifies any listener registered for that child through
 * AddListener. Load copies sides by child position, while SaveAttached and LoadAttached persist
 * them as a per-child "UDVDockPanel.Dock" attribute.
 */
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    public class UDVDockPanel : UDVPanel, IUDVDockPanel
    {
        /// <summary>
        /// Static, so all panels share it; a child with no entry has no side, which GetDock reports
        /// as null.
        /// </summary>
        private static Dictionary<IUDVObject, Dock> docks = new Dictionary<IUDVObject, Dock>();
        /// <summary>
        /// One listener per child, created on the first AddListener and kept after RemoveListener;
        /// handlers for a child accumulate on it.
        /// </summary>
        private static Dictionary<IUDVObject, UDVPropertyChangedListener> dockhandlers = new Dictionary<IUDVObject, UDVPropertyChangedListener>();
        /// <inheritdoc />
        public static void AddListener(IUDVObject obj, System.ComponentModel.PropertyChangedEventHandler handler) {
            UDVPropertyChangedListener listener = null;
            if (!dockhandlers.TryGetValue(obj, out listener)) {
                listener = new UDVPropertyChangedListener();
                dockhandlers.Add(obj, listener);
            }
            listener.PropertyChanged += handler;
        }
        /// <inheritdoc />
        public static void RemoveListener(IUDVObject obj, System.ComponentModel.PropertyChangedEventHandler handler) {
            UDVPropertyChangedListener listener = null;
            if (!dockhandlers.TryGetValue(obj, out listener)) { return; }
            listener.PropertyChanged -= handler;
        }
        /// <inheritdoc />
        protected static void GlobalInvokeChanged(IUDVObject obj) {
            UDVPropertyChangedListener listener = null;
            // Children with no registered listener are skipped, so SetDock on them only changes
            // the table.
            if (!dockhandlers.TryGetValue(obj, out listener)) { return; }
            listener.Invoke(obj, new System.ComponentModel.PropertyChangedEventArgs("Dock"));
        }
        /// <inheritdoc />
        public override string ToString()
        {
            return "Dock布局版";
        }


        /// <inheritdoc />
        public Dock? GetDock(IUDVObject obj)
        {
            Dock d = Dock.Left;
            // Left only fills the out slot; a missing entry yields null, not Left.
            if (docks.TryGetValue(obj, out d)) { return d; }
            return null;
        }
        /// <inheritdoc />
        public void SetDock(IUDVObject obj, Dock? dock)
        {
            if (!dock.HasValue)
            {
                if (docks.ContainsKey(obj))
                {
                    docks.Remove(obj);
                }
            }
            else
            {
                if (docks.ContainsKey(obj))
                {
                    docks[obj] = dock.Value;
                }
                else
                {
                    docks.Add(obj, dock.Value);
                }
            }
            GlobalInvokeChanged(obj);
        }

        public override IUDVObject Create()
        {
            return new UDVDockPanel();
        }
        public override void Load(IUDVObject _that)
        {
            base.Load(_that);
            if (!(_that is UDVDockPanel)) { return; }
            UDVDockPanel that = (UDVDockPanel)_that;
            // Pairs children by index, so the source must hold at least this.Count children in
            // matching order; a null source side clears the copy's entry.
            for (int i = 0; i < this.Count; ++i)
            {
                UDVObject that1 = that.children[i];
                UDVObject this1 = this.children[i];
                SetDock(this1, that.GetDock(that1));
            }
        }


        /// <inheritdoc />
        protected override void SaveAttached(UDVObject child, XElement xe)
        {
            base.SaveAttached(child, xe);
            Dock? ido = GetDock(child);
            // Undocked children get no attribute, and LoadAttached then leaves their side
            // untouched.
            if (ido.HasValue) { xe.SetV("UDVDockPanel.Dock", ido.Value.ToString()); }
        }
        /// <inheritdoc />
        protected override void LoadAttached(UDVObject child, XElement xe)
        {
            base.LoadAttached(child, xe);
            Dock d = Dock.Left;
            if (Enum.TryParse<Dock>(xe.GetV("UDVDockPanel.Dock"), out d)) { SetDock(child, d); }
        }
    }
}
