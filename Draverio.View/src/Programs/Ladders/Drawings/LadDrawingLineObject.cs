using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using System;
using System.ComponentModel;

namespace Draverio.View.Programs.Ladders.Drawings
{
    /// <summary>
    /// 梯图 画线：从网络中的一点 (SX, SY) 拉到 (TX, TY)。
    /// The kind follows the target: no line while it stands on the start, a horizontal-first line
    /// when it runs further across than down, else a vertical-first one.
    /// </summary>
    public class LadDrawingLineObject : ILadDrawingLineObject
    {
        public LadDrawingLineObject(ILadNet _net, int _sx, int _sy)
        {
            net = _net;
            sx = tx = _sx;
            sy = ty = _sy;
            // The views divide by DashTickMax for the dash offset, so it must stay nonzero.
            dashtickmax = 64;
        }

        public LadDrawingLineObject(IFbdNet _fbdnet, int _sx, int _sy)
        {
            fbdnet = _fbdnet;
            sx = tx = _sx;
            sy = ty = _sy;
            dashtickmax = 64;
        }

        private Enum_LadDrawingLineObject e = Enum_LadDrawingLineObject.None;
        private readonly ILadNet net;
        private readonly IFbdNet fbdnet;
        private readonly int sx, sy;
        private int tx, ty, dashtick, dashtickmax;

        /// <summary>
        /// 线的种类
        /// </summary>
        public Enum_LadDrawingLineObject E => e;
        public ILad Lad => net?.Parent;
        public ILadNet Net => net;
        public IFbd Fbd => fbdnet?.Parent;
        public IFbdNet FbdNet => fbdnet;
        public int SX => sx;
        public int SY => sy;
        public int TX { get => tx; set { tx = value; IvProp(nameof(TX)); } }
        public int TY { get => ty; set { ty = value; IvProp(nameof(TY)); } }
        public int DashTick { get => dashtick; set { dashtick = value; IvProp(nameof(DashTick)); } }
        public int DashTickMax { get => dashtickmax; set { dashtickmax = value; IvProp(nameof(DashTickMax)); } }

        /// <summary>
        /// 设置终点
        /// </summary>
        public void Target(int _tx, int _ty)
        {
            TX = _tx;
            TY = _ty;
            Enum_LadDrawingLineObject ne;
            if (tx == sx && ty == sy) ne = Enum_LadDrawingLineObject.None;
            else if (Math.Abs(tx - sx) >= Math.Abs(ty - sy)) ne = Enum_LadDrawingLineObject.HorizontalFirst;
            else ne = Enum_LadDrawingLineObject.VerticalFirst;
            if (ne != e) { e = ne; IvProp(nameof(E)); }
        }

        /// <summary>
        /// 终点回到起点
        /// </summary>
        public void TargetCancel() => Target(sx, sy);

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
