/*
 * Three commands delete everything inside a range of one network, one command each for the ladder,
 * statement-list and function-block views. Each Redo only gathers the doomed units into the
 * matching unit command (LadCmdUnit, StlCmdU, FbdCmdUnit) and returns that command's Redo result,
 * so undo goes through the returned command. The ladder and function-block versions keep vertical
 * lines that lie in the right-hand column x1.
 */
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.FBDs.FbdUnits;
using Draverio.Core.Programs.STLs;

namespace Draverio.Core.Programs.Ladders.Cmds
{
    /// <summary>
    /// LAD 的区域删除命令
    /// </summary>
    public class LadCmdRemoveRange : LadCmd
    {
        private LadNet net;

        private int x0;

        private int x1;

        private int y0;

        private int y1;

        /// <summary>
        /// 创建一个删除区域内元素的命令
        /// </summary>
        /// <param name="_net">梯形图程序段对象</param>
        /// <param name="_x0">左X坐标</param>
        /// <param name="_x1">右X坐标</param>
        /// <param name="_y0">上Y坐标</param>
        /// <param name="_y1">下Y坐标</param>
        public LadCmdRemoveRange(LadNet _net, int _x0, int _x1, int _y0, int _y1) : base(_net.Parent)
        {
            this.net = _net;
            this.x0 = _x0;
            this.x1 = _x1;
            this.y0 = _y0;
            this.y1 = _y1;
        }

        /// <summary>
        /// 请求重做
        /// </summary>
        /// <returns>命令对象</returns>
        public override ILadCmd Redo()
        {
            LadCmdUnit cmd = new LadCmdUnit(this.net);

            // Every unit that GetR returns for the rectangle is removed, except vertical lines in
            // column x1.
            foreach (var unit in this.net.GetR(this.x0, this.x1, this.y0, this.y1))
            {
                if (unit.IsVLine && unit.X == this.x1) continue;
                cmd.LadRemoves.Add((LadUnit)unit);
            }

            return cmd.Redo();
        }
    }

    /// <summary>
    /// 语句表的区域删除命令
    /// </summary>
    public class StlCmdRemoveRange : LadCmd
    {
        private Core.Programs.STLs.StlNet net;

        private int y0;

        private int y1;

        /// <summary>
        /// 创建一个删除区域内元素的命令
        /// </summary>
        /// <param name="_net">语句表程序段对象</param>
        /// <param name="_y0">上Y坐标</param>
        /// <param name="_y1">下Y坐标</param>
        public StlCmdRemoveRange(Core.Programs.STLs.StlNet _net, int _y0, int _y1) : base(_net.LadNet.Parent)
        {
            this.net = _net;
            this.y0 = _y0;
            this.y1 = _y1;
        }

        /// <summary>
        /// 请求重做
        /// </summary>
        /// <returns>命令对象</returns>
        public override ILadCmd Redo()
        {
            StlCmdU cmd = new StlCmdU(this.net);

            // Visits rows y0 through y1 inclusive, skipping empty rows; the ascending order
            // matters because StlCmdU matches removals against network positions in increasing ID
            // order.
            for (int y = this.y0; y <= this.y1; y++)
            {
                var unit = this.net[y];
                if (unit == null) continue;
                cmd.StlRemoves.Add((Core.Programs.STLs.StlUnit)unit);
            }

            return cmd.Redo();
        }
    }

    /// <summary>
    /// 功能块的区域删除命令
    /// </summary>
    public class FbdCmdRemoveRange : LadCmd
    {
        private Core.Programs.FBDs.FbdNet net;

        private int x0;

        private int x1;

        private int y0;

        private int y1;

        /// <summary>
        /// 创建一个删除区域内元素的命令
        /// </summary>
        /// <param name="_net">功能块程序段对象</param>
        /// <param name="_x0">左X坐标</param>
        /// <param name="_x1">右X坐标</param>
        /// <param name="_y0">上Y坐标</param>
        /// <param name="_y1">下Y坐标</param>
        public FbdCmdRemoveRange(Core.Programs.FBDs.FbdNet _net, int _x0, int _x1, int _y0, int _y1) : base(_net.LadNet.Parent)
        {
            this.net = _net;
            this.x0 = _x0;
            this.x1 = _x1;
            this.y0 = _y0;
            this.y1 = _y1;
        }

        /// <summary>
        /// 请求重做
        /// </summary>
        /// <returns>命令对象</returns>
        public override ILadCmd Redo()
        {
            FbdCmdUnit cmd = new FbdCmdUnit(this.net);

            // The query starts one row above y0 so that units beginning above the range but
            // reaching into it are found. The filters then keep only those that actually overlap
            // it. For example, with y0=2, a block at Y=1 with Height 2 ends at 3 > 2 and is
            // removed, while one with Height 1 ends at 2 and is kept. Vertical lines that start
            // above y0 are always kept.
            foreach (var unit in this.net.GetR(this.x0, this.x1, this.y0-1, this.y1))
            {
                if (!unit.IsVLine && unit.Y+unit.Height <= this.y0)
                    continue;
                if (unit.IsVLine && unit.Y < this.y0) continue;
                if (unit.IsVLine && unit.X == this.x1) continue;
                cmd.FbdRemoves.Add((FbdUnit)unit);
            }

            return cmd.Redo();
        }
    }
}
