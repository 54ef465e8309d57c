/*
 * Switches the IsUsed state of a set of ladder networks as one command. Redo and Undo run the same
 * switch. Each run clears every net's GMIdList and the used ids of all its units, and the report
 * marks the ladder for saving while clearing undo and redo availability.
 */
using System.Collections.Generic;
using System.Linq;

using App = Draverio.Common.App;
using Enum_ILadCmdReport = Draverio.Common.Programs.Ladders.Enum_ILadCmdReport;
using ILadCmd = Draverio.Common.Programs.Ladders.ILadCmd;
using LadCmdReport = Draverio.Core.Programs.Ladders.Cmds.LadCmdReport;
using Lad = Draverio.Core.Programs.Ladders.Lad;
using LadCmd = Draverio.Core.Programs.Ladders.Cmds.LadCmd;

namespace Draverio.Core.Programs.Ladders.Cmds
{
    /// <summary>
    /// ラダーの命令。一部を非表示にするほう
    /// </summary>
    public class LadCmdUse : LadCmd
    {

        // [準備]
        List<LadNet> nets;

        /// <summary>
        /// 新しく作る
        /// </summary>
        public LadCmdUse(Lad _parent)
            : base(_parent)
        {
            // Nets starts empty and is filled by the caller before the command runs.
            this.nets = new List<LadNet>();
        }

        /// <summary>
        /// 変更するネットワーク一覧
        /// </summary>
        public IList<LadNet> Nets { get { return this.nets; } }

        /// <summary>
        /// やり直しは同じ
        /// </summary>
        public override ILadCmd Redo()
        {
            // Redo performs exactly the same switch as Undo.
            return Undo();
        }

        /// <summary>
        /// もとに戻す
        /// </summary>
        public override ILadCmd Undo()
        {
            
            // [使うか使わないかの割合で変える]
            if(nets.Any(net => !net.IsUsed)) {

                // [変更する]
                foreach(LadNet _net in this.nets) {
                    // If any net is unused, all are set used. Example: three nets with one unused
                    // all end up used.
                    _net.IsUsed = true;
                    _net.GMIdList = null;
                    LadUnit.ClearUsedIds(_net.GetAll());
                }
            }
            else {

                // [反転する]
                foreach(LadNet _net in this.nets) {
                    // Reached only when every net is already used, or the list is empty, so
                    // flipping sets each one to unused.
                    _net.IsUsed = !_net.IsUsed;
                    _net.GMIdList = null;
                    LadUnit.ClearUsedIds(_net.GetAll());
                }
            }

            // [方針は反対に]
            return this;
        }

        /// <summary>
        /// 一覧を作成する
        /// </summary>
        protected override void _GatherReport(LadCmdReport rep)
        {
            // On top of the base flags, the report asks for the ladder to be saved and clears both
            // undo and redo availability.
            base._GatherReport(rep);

            // [取った]
            rep.E |= Enum_ILadCmdReport.SAVE_LADDER; // 項目情報を含むので
            rep.E |= Enum_ILadCmdReport.CLEAR_CAN_UNDO;
            rep.E |= Enum_ILadCmdReport.CLEAR_CAN_REDO;
        }
    }
}
