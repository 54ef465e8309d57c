/*
 * Holds the state of an object being dragged in the FBD view: the unit shown in the drag frame,
 * the net under it, its X/Y position, and a dash tick with its maximum, which starts at 64. Every
 * property setter raises PropertyChanging, stores the value, then raises PropertyChanged, so bound
 * listeners see each change. Setters do not compare old and new values, so assigning the same
 * value still raises both events. Nothing here keeps DashTick within DashTickMax.
 */
using Draverio.Common.Programs.FBDs;

namespace Draverio.View.Programs.FBDs
{
    public class FbdDraggingObject
        : IFbdDraggingObject
    {
        /// <summary>
        /// 表示するユニット
        /// </summary>
        private IFbdUnit unit = null;
        /// <summary>
        /// ネットワーク
        /// </summary>
        private IFbdNet net = null;
        /// <summary>
        /// X座標
        /// </summary>
        private int x = 0;
        /// <summary>
        /// Y座標
        /// </summary>
        private int y = 0;
        /// <summary>
        /// 破線ティック
        /// </summary>
        private int dashtick = 0;
        /// <summary>
        /// 破線ティック最大値
        /// </summary>
        private int dashtickmax = 64;

        /// <summary>
        /// 初期化
        /// </summary>
        public FbdDraggingObject()
        { }
        /// <summary>
        /// 後始末して終わり
        /// </summary>
        public void Dispose()
        {
            // Clears both references through the setters rather than the fields, so listeners get
            // change events when Unit and Net become null.
            Unit = null;
            Net = null;
        }

        /// <summary>
        /// ドラッグ時のフレームに表示するユニット
        /// </summary>
        public IFbdUnit Unit
        {
            get => unit;
            set => _SetUnit(value);
        }
        /// <summary>
        /// ドラッグ時のフレームに有るネットワーク
        /// </summary>
        public IFbdNet Net
        {
            get => net;
            set => _SetNet(value);
        }
        /// <summary>
        /// 表示する対象のX座標
        /// </summary>
        public int X
        {
            get => x;
            set => _SetX(value);
        }
        /// <summary>
        /// 表示する対象のY座標
        /// </summary>
        public int Y
        {
            get => y;
            set => _SetY(value);
        }
        /// <summary>
        /// 破線のゆれ具合
        /// </summary>
        public int DashTick
        {
            get => dashtick;
            set => _SetDashTick(value);
        }
        /// <summary>
        /// 破線のゆれ具合の最大値
        /// </summary>
        public int DashTickMax
        {
            get => dashtickmax;
            set => _SetDashTickMax(value);
        }

        /// <summary>
        /// Every _SetXxx helper follows the same order: the changing event, then the store, then
        /// the changed event. Listeners on PropertyChanging therefore still read the old value
        /// through the getter.
        /// </summary>
        protected void _SetUnit(IFbdUnit value)
        {
            IvProp0("Unit");
            unit = value;
            IvProp1("Unit");
        }
        protected void _SetNet(IFbdNet value)
        {
            IvProp0("Net");
            net = value;
            IvProp1("Net");
        }
        protected void _SetX(int value)
        {
            IvProp0("X");
            x = value;
            IvProp1("X");
        }
        protected void _SetY(int value)
        {
            IvProp0("Y");
            y = value;
            IvProp1("Y");
        }
        protected void _SetDashTick(int value)
        {
            IvProp0("DashTick");
            dashtick = value;
            IvProp1("DashTick");
        }
        protected void _SetDashTickMax(int value)
        {
            IvProp0("DashTickMax");
            dashtickmax = value;
            IvProp1("DashTickMax");
        }

        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Both raisers do nothing when no handler is attached.
        /// </summary>
        protected void IvProp0(string name)
            => PropertyChanging?.Invoke(this, new System.ComponentModel.PropertyChangingEventArgs(name));
        protected void IvProp1(string name)
            => PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
    }
}
