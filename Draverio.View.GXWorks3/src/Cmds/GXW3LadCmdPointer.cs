/*
 * Sets, changes or clears a label kept in the network just before the given one. Redo looks for an
 * LBL unit in that preceding network. If one is found, an empty pointer removes that whole network
 * and any other pointer rewrites the label's first argument. If none is found, a new network
 * holding the label is built and inserted. The label text is "K" joined to SafeSub(1) of the new
 * pointer.
 */
using System;
using System.Linq;

using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.SFCs;
using Draverio.Core;
using Draverio.Core.Programs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadUnits;
using Draverio.Core.Programs.Ladders.Cmds;

namespace Draverio.View.GXWorks3.Cmds
{
    /// <summary>
    /// パースGXWorks3のラダーコマンド　K1M0作成
    /// </summary>
    public class GXW3LadCmdPointer : LadCmd
    {
        private GXW3LadCore gxw_parent;
        private LadNet net;
        private string newpointer;

        /// <summary>
        /// 作成する。
        /// </summary>
        public GXW3LadCmdPointer(GXW3LadCore _gxw_parent, LadNet _net, string _newpointer) : base(_gxw_parent?.Lad as Lad)
        {
            this.gxw_parent = _gxw_parent;
            this.net = _net;
            this.newpointer = _newpointer;
        }

        /// <summary>
        /// 親に
        /// </summary>
        public GXW3LadCore GXW_Parent { get { return this.gxw_parent; } }

        /// <summary>
        /// ネットワーク
        /// </summary>
        public LadNet Net { get { return this.net; } }

        /// <summary>
        /// 新しいポインター
        /// </summary>
        public string NewPointer { get { return this.newpointer; } }

        public override ILadCmd Redo()
        {
            LadNet _net = null;
            LadUnit _unit_K = null;
            string _ptr;
            _ptr = "K" + this.newpointer.SafeSub(1);
            // The first network has no predecessor, so for it only the creation path or the
            // fallback can run.
            if (this.net.ID > 0)
            {
                _net = this.parent.Nets[this.net.ID - 1];
                _unit_K = _net.GetAll().FirstOrDefault((_unit) => _unit.Type.E == Enum_ILadUnitType.LBL) as LadUnit;
            }
            if (_unit_K != null)
            {
                // An empty pointer removes the whole preceding network, whatever else it holds
                // besides the label.
                if (string.IsNullOrEmpty(this.newpointer))
                {
                    LadCmdN _cmdn = new LadCmdN(this.parent);
                    _cmdn.Removes.Add(_net);
                    _cmdn.RemoveIDs.Add(_net.ID);
                    return _cmdn.Redo();
                }
                else
                {
                    LadCmdArg _cmda = new LadCmdArg(_unit_K, 0, _unit_K[0].Text, _ptr);
                    return _cmda.Redo();
                }
            }
            if (!string.IsNullOrEmpty(this.newpointer))
            {
                LadCmdN _cmdn = new LadCmdN(this.parent);
                _net = new LadNet(this.parent);
                _unit_K = LadUnit.Create(_net, LadUnitType.Get(Enum_ILadUnitType.LBL));
                _unit_K[0].Text = _ptr;
                // Row 0 gets horizontal lines in columns 0 to 6 and the label at column 7, so the
                // new network is one filled row.
                _unit_K.X = 7;
                _unit_K.Y = 0;
                /* スイッチヘッダを作る。 */
                for (int _x = 0; _x < 7; _x++)
                {
                    _net.Set(new LadH(_net) { X = _x, Y = 0 });
                }
                _net.Set(_unit_K);
                _cmdn.Adds.Add(_net);
                /* ネットワークを作る場所は特定のIDの前じゃない、前に下がる 対象となる先頭が全部下がる */
                _cmdn.AddIDs.Add(this.net.ID);
                return _cmdn.Redo();
            }
            // Reached only when no label was found and the pointer is empty, so there is nothing
            // to set or clear.
            return base.Redo();
        }
    }
}
