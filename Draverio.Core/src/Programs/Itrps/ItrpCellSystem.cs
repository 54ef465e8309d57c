/*
 * Keeps a fixed set of four cell slots for a Project, each holding a ladder program or null when
 * empty. GetCell and SetCell ignore ids outside the slots, returning null or doing nothing, while
 * Cells exposes the underlying list itself.
 */
using System.Collections.Generic;
using System.Linq;
using IItrpCellSystem = Draverio.Common.Programs.Itrps.IItrpCellSystem;
using IProject = Draverio.Common.IProject;


namespace Draverio.Core.Programs.Itrps
{

    /// <summary>
    /// プロジェクトのデータ
    /// </summary>
    public class ItrpCellSystem : IItrpCellSystem
    {

        // [準備]
        Project parent;

        /// <summary>
        /// セル。要素数が固定で、空いている部分が null
        /// </summary>
        List<Common.Programs.Ladders.ILad> cells;

        /// <summary>
        /// 新しく作る
        /// </summary>
        public ItrpCellSystem( Project _parent)
        {

            // [親を指定]
            this.parent = _parent;
            
            // [各リストを用意]
            this.cells = new List<Common.Programs.Ladders.ILad>();

            // [足す]
            for(int _i = 0; _i < 4; _i++) {
                // Slots are pre-filled with null so that ids 0 to 3 are valid from the start;
                // CellCount stays 4 unless the list from Cells is resized.
                this.cells.Add(null);
            }
        }

        /// <summary>
        /// 親
        /// </summary>
        public Project Parent { get { return this.parent; } }

        /// <summary>
        /// 親
        /// </summary>
        IProject IItrpCellSystem.Parent { get { return this.parent; } }
        
        /// <summary>
        /// セルの内容一覧
        /// </summary>
        public IList<Common.Programs.Ladders.ILad> Cells { get { return this.cells; } }

        /// <summary>
        /// セルの数
        /// </summary>
        public int CellCount { get { return this.cells.Count(); } }

        /// <summary>
        /// セルの内容を取得する
        /// </summary>
        public Common.Programs.Ladders.ILad GetCell(int id)
        {
            // [不正な数値は null扱い]
            if(id < 0) {
                // Example: GetCell(-1) or GetCell(4) returns null, the same result as an empty
                // slot.
                return null;
            }
            if(id >= this.CellCount) {
                return null;
            }

            // [数は合ってる]
            return this.cells[id];
        }

        /// <summary>
        /// セルの内容を設定する
        /// </summary>
        public void SetCell(int id, Common.Programs.Ladders.ILad prog)
        {
            // [不正な数値は無視]
            if(id < 0) {
                // Setting null empties a slot; out-of-range ids are dropped without error.
                return;
            }
            if(id >= this.CellCount) {
                return;
            }

            // [セル]
            this.cells[id] = prog;
        }




    }
}
