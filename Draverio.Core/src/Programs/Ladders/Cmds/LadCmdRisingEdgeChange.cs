/*
 * Toggles the rising-edge setting of one ladder unit. Redo and Undo perform the same flip, so each
 * reverses the other. Both set the owning network's GMIdList to null after the flip. The report
 * raises the ladder, statement-list and function-block flags but names no network.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadUnits;

namespace Draverio.Core.Programs.Ladders.Cmds
{
    /// <summary>
    /// 在LAD视图中修改上升沿命令的类
    /// </summary>
    public class LadCmdRisingEdgeChange : LadCmd
    {
        private LadUnit unit;

        /// <summary>
        /// The parent is the unit's owner's owner, and it is null if the unit or its owner is null.
        /// </summary>
        public LadCmdRisingEdgeChange(LadUnit _unit) : base(_unit?.Parent?.Parent)
        {
            this.unit = _unit;
        }

        public LadUnit Unit => this.unit;

        /// <summary>
        /// 请求重做
        /// </summary>
        public override ILadCmd Redo()
        {
            this.unit.IsRisingEdge = !this.unit.IsRisingEdge;
            if (this.unit.Parent != null) this.unit.Parent.GMIdList = null;
            return base.Redo();
        }

        /// <summary>
        /// 请求撤销
        /// </summary>
        public override ILadCmd Undo()
        {
            this.unit.IsRisingEdge = !this.unit.IsRisingEdge;
            if (this.unit.Parent != null) this.unit.Parent.GMIdList = null;
            return base.Undo();
        }

        protected override void _GatherReport(LadCmdReport rep)
        {
            base._GatherReport(rep);
            rep.E |= Enum_ILadCmdReport.Lad;
            rep.E |= Enum_ILadCmdReport.Stl;
            rep.E |= Enum_ILadCmdReport.Fbd;
        }
    }
}
