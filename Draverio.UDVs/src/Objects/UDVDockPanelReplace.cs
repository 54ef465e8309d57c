/*
 * Records a child's dock side before and after a change so the change can be undone or redone on a
 * dock panel. ApplyOld and ApplyNew first run the base replacement, then, only when the parent is
 * a UDVDockPanel, write OldDock or NewDock through SetDock, where null clears the child's side.
 */
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using System.Windows.Controls;

namespace Draverio.UDVs.Objects
{
    public class UDVDockPanelReplace : UDVPanelReplace, IUDVDockPanelReplace
    {
        private Dock? olddock;
        private Dock? newdock;
        public UDVDockPanelReplace(UDVObject _child) : base(_child) { }
        /// <inheritdoc />
        public Dock? OldDock
        {
            get { return olddock; }
            set { olddock = value; IvProp("OldDock"); }
        }
        /// <inheritdoc />
        public Dock? NewDock
        {
            get { return newdock; }
            set { newdock = value; IvProp("NewDock"); }
        }
        public override void ApplyOld(IUDVObject parent)
        {
            base.ApplyOld(parent);
            if (!(parent is UDVDockPanel)) { return; }
            ((UDVDockPanel)parent).SetDock(Child, OldDock);
        }
        public override void ApplyNew(IUDVObject parent)
        {
            base.ApplyNew(parent);
            if (!(parent is UDVDockPanel)) { return; }
            ((UDVDockPanel)parent).SetDock(Child, NewDock);
        }
    }
}
