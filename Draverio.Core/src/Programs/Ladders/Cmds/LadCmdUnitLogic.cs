/*
 * Inserts a ladder unit into a network beside a region bounded by columns x0..x1 and rows y0..y1,
 * either as an Or branch one row below it or as an And placed at column x1+1. Redo does not edit
 * the network directly. It composes LadCmdRow, LadCmdMove and LadCmdUnit commands into a
 * LadCmdGroup and returns that group's Redo result. The Or case also lays the vertical and
 * horizontal pieces that connect the new unit. Other logic values fall through to the base Redo.
 */
using System;

using App = Draverio.Common.App;
using Enum_ILadCmdReport = Draverio.Common.Programs.Ladders.Enum_ILadCmdReport;
using Enum_ILadDirect =  Draverio.Common.Programs.Ladders.Enum_ILadDirect;
using Enum_LogicalRelation = Draverio.Common.Programs.Ladders.Enum_LogicalRelation;
using ILadCmd = Draverio.Common.Programs.Ladders.ILadCmd;
using ILad = Draverio.Common.Programs.Ladders.ILad;
using LadCmdReport = Draverio.Core.Programs.Ladders.Cmds.LadCmdReport;
using Lad = Draverio.Core.Programs.Ladders.Lad;
using LadCmd = Draverio.Core.Programs.Ladders.Cmds.LadCmd;
using LadCmdMove = Draverio.Core.Programs.Ladders.Cmds.LadCmdMove;
using LadCmdGroup = Draverio.Core.Programs.Ladders.Cmds.LadCmdGroup;
using LadCmdRow = Draverio.Core.Programs.Ladders.Cmds.LadCmdRow;
using LadCmdUnit = Draverio.Core.Programs.Ladders.Cmds.LadCmdUnit;
using LadUnit = Draverio.Core.Programs.Ladders.LadUnit;
using LadH = Draverio.Core.Programs.Ladders.LadUnits.LadH;
using LadV = Draverio.Core.Programs.Ladders.LadUnits.LadV;

namespace Draverio.Core.Programs.Ladders.Cmds
{
    /// <summary>
    /// ラダーの命令。項目挿入
    /// </summary>
    public class LadCmdUnitLogic : LadCmd
    {

        // [準備]
        private LadUnit unit;
        private LadNet net;
        private Enum_LogicalRelation logic;
        /// <summary>
        /// Redo may decrement y0 and y1 in place, so Y0 and Y1 can differ from the values passed
        /// in.
        /// </summary>
        private int x0, x1, y0, y1;

        /// <summary>
        /// 新しく作る
        /// </summary>
        public LadCmdUnitLogic(LadUnit _unit, LadNet _net, Enum_LogicalRelation _logic, int _x0, int _x1, int _y0, int _y1)
            : base(_net.Parent)
        {
            this.unit = _unit;
            this.net = _net;
            this.logic = _logic;
            this.x0 = _x0;
            this.x1 = _x1;
            this.y0 = _y0;
            this.y1 = _y1;
        }

        /// <summary>
        /// ラダー項目
        /// </summary>
        public LadUnit Unit { get { return unit; } }

        /// <summary>
        /// 所属するネットワーク
        /// </summary>
        public LadNet Net { get { return net; } }

        /// <summary>
        /// 論理演算の方法
        /// </summary>
        public Enum_LogicalRelation Logic { get { return logic; } }
        
        /// <summary>
        /// 左回路
        /// </summary>
        public int X0 { get { return x0; } }

        /// <summary>
        /// 右回路
        /// </summary>
        public int X1 { get { return x1; } }

        /// <summary>
        /// 上回路
        /// </summary>
        public int Y0 { get { return y0; } }

        /// <summary>
        /// 下回路
        /// </summary>
        public int Y1 { get { return y1; } }
        
        /// <summary>
        /// 実行する
        /// </summary>
        public override ILadCmd Redo()
        {
            if(this.logic == Enum_LogicalRelation.Or) {

                // [常識]
                for(int _x = this.x0; _x < this.x1; _x++) {
                    // Any existing vertical element on row y1 between columns x0 and x1-1 blocks
                    // the Or. The warning is shown on the UI thread through the dispatcher, and
                    // nothing is inserted.
                    if(this.net.GetV(_x, this.y1) != null) {
                        App.MW.Dispatcher.Invoke(new Action(() => {
                            App.MW.ShowUnder(Draverio.Common.Properties.Resources.Error_CannotLogicOr, Draverio.Common.MessageBoxs.Enum_MessageBoxIcon.Warning);
                        }));
                        return base.Redo();
                    }
                }

                // [根回し]
                LadCmdGroup _group = new LadCmdGroup(this.parent);
                LadCmdRow _cmd_row = null;
                LadCmdUnit _cmd_unit = new LadCmdUnit(net);

                // [根回し1行増やす判定]
                bool _is_add_row = false;
                // Any unit inside the rectangle x0..x1, y0..y1 forces a new row below y1.
                // Otherwise the bounds shift up one row, so the unit lands on the original row y1.
                for(int _i = this.x0; _i <= this.x1; _i++) {
                    for(int _j = this.y0; _j <= this.y1; _j++) {
                        if(this.net.GetU(_i, _j) != null) {
                            _is_add_row = true;
                            break;
                        }
                    }
                    if(_is_add_row) {
                        break;
                    }
                }

                // [行を増やすか、項目を一つ外側に追加するか]
                if(_is_add_row) {
                    _cmd_row = new LadCmdRow(this.net, this.y1 + 1, 1);
                }
                else {
                    // Example: y0 2 and y1 3 over an empty rectangle become 1 and 2, and the unit
                    // is placed at row 3.
                    this.y0--;
                    this.y1--;
                }

                // [根回し項]
                this.unit.X = this.x0;
                this.unit.Y = this.y1 + 1;
                
                // [項目の手前]
                if(this.x0 > 0) {
                    // Left connector: vertical pieces go up column x0-1 from the unit row. It
                    // stops before an existing vertical, or just after placing a piece on a row
                    // with a unit at x0-1 or x0.
                    for(int _j = this.y1; _j >= 0; _j--) {

                        // [上が回路なら中断]
                        if(this.net.GetV(this.x0 - 1, _j) != null) {
                            break;
                        }
                        _cmd_unit.LadAdds.Add(new LadV() { X = this.x0 - 1, Y = _j });
                        
                        // [横回路横線または左回路下線があったら中断]
                        if(net.GetU(this.x0 - 1, _j) != null || net.GetU(this.x0, _j) != null) {
                            break;
                        }
                    }
                }
                
                // [項目の奥]
                for(int _j = this.y1; _j >= 0; _j--) {

                    // [上が回路なら中断]
                    if(this.net.GetV(this.x1, _j) != null) {
                        break;
                    }
                    // Right connector: the same rule on column x1, stopping after a row with a
                    // unit at x1 or x1+1.
                    _cmd_unit.LadAdds.Add(new LadV() { X = this.x1, Y = _j });
                    
                    // [他回路横線か右横線任意で中断]
                    if(net.GetU(this.x1, _j) != null || net.GetU(this.x1 + 1, _j) != null) {
                        break;
                    }
                }
                // [項目]
                _cmd_unit.LadAdds.Add(this.unit);
                
                // [項目の横線]
                for(int _i = this.x0 + this.unit.Width; _i <= this.x1; _i++) {
                    // Example: x0 2, x1 5 and unit width 1 add horizontal pieces at columns 3, 4
                    // and 5 on the unit's row.
                    _cmd_unit.LadAdds.Add(new LadH() { X = _i, Y = this.y1 + 1 });
                }
                
                // [行を増やして足す]
                if(_cmd_row != null) {
                    // The row command is queued before the unit command so the new row exists
                    // before pieces are placed on it.
                    _group.Cmds.Add(_cmd_row);
                }
                _group.Cmds.Add(_cmd_unit);

                // [実行]
                return _group.Redo();
            }
            
            // [並置の場合]
            if(this.logic == Enum_LogicalRelation.And) {

                // [命令]
                LadCmdMove _cmd0, _cmd1;
                LadCmdUnit _cmd_unit;

                // On a single row, the element at x1 is moved left and the one at x1+1 moved right
                // before the unit goes to column x1+1 on row y0.
                if(this.y0 == this.y1) {

                    // [左詰めなので並んでる要素を左に全てずらす]
                    LadCmdGroup _group = new LadCmdGroup(this.parent);
                    _cmd0 = new LadCmdMove(net, x1, y0, Enum_ILadDirect.Left);
                    _cmd1 = new LadCmdMove(net, x1 + 1, y0, Enum_ILadDirect.Right);
                    _cmd_unit = new LadCmdUnit(net);

                    // [解単体項目]
                    this.unit.X = x1 + 1;
                    this.unit.Y = y0;
                    _cmd_unit.LadAdds.Add(this.unit);
                    
                    // [実行]
                    _group.Cmds.Add(_cmd0);
                    _group.Cmds.Add(_cmd1);
                    _group.Cmds.Add(_cmd_unit);
                    return _group.Redo();
                }
                else {
                    // [単純にずらしてイレル]
                    LadCmdGroup _group = new LadCmdGroup(this.parent);
                    // Across several rows, one leftward move at x1+1 precedes placing the unit at
                    // column x1+1 on row y0.
                    _cmd0 = new LadCmdMove(net, x1 + 1, y0, Enum_ILadDirect.Left);
                    _cmd_unit = new LadCmdUnit(net);

                    // [解単体項目]
                    unit.X = x1 + 1;
                    unit.Y = y0;
                    _cmd_unit.LadAdds.Add(this.unit);
                    
                    // [実行]
                    _group.Cmds.Add(_cmd0);
                    _group.Cmds.Add(_cmd_unit);
                    return _group.Redo();
                }
            }
                        
            // [それ以外]
            return base.Redo();
        }

        /// <summary>
        /// 戻す
        /// </summary>
        public override ILadCmd Undo()
        {
            // Undo only defers to the base class and keeps no reference to the group that Redo
            // built.
            return base.Undo();
        }
    }
}
