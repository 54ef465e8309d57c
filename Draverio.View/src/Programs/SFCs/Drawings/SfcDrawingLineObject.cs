/*
 * Models a line being dragged from a fixed start cell to a movable target cell in an SFC drawing.
 * The line kind, the SFC and the start cell are set once in the constructor. The target, the dash
 * animation counters and the horizontal connection context can change later and raise
 * PropertyChanged. For the two horizontal kinds, Target asks the SFC's horizon analyzer what
 * inserting that line would connect to, and stores the answer in HCtx. A view can then draw the
 * dashed connectors from it.
 */
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.SFCs.Analyses;
using Draverio.Core.Programs.SFCs;

namespace Draverio.View.Programs.SFCs.Drawings
{
    /// <summary>
    /// SFC図面 線描写
    /// </summary>
    public class SfcDrawingLineObject : ISfcDrawingLineObject, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SfcDrawingLineObject(Enum_SfcDrawingLineObject _e, ISfc _sfc, int _sx, int _sy)
        {
            // The target starts equal to the start, so a new line has zero length. The dash
            // counter starts at 0 out of 64, and HCtx is empty.
            e = _e;
            sfc = _sfc;
            sx = _sx;
            sy = _sy;
            tx = sx;
            ty = sy;
            dashtick = 0;
            dashtickmax = 64;
            hctx = null;
        }
        private Enum_SfcDrawingLineObject e;
        /// <summary>
        /// 線の種類
        /// </summary>
        public Enum_SfcDrawingLineObject E => e;
        private ISfc sfc;
        /// <summary>
        /// 紐づくSFC
        /// </summary>
        public ISfc Sfc => sfc;
        private int sx;
        /// <summary>
        /// 始点X
        /// </summary>
        public int SX => sx;
        private int sy;
        /// <summary>
        /// 始点Y
        /// </summary>
        public int SY => sy;
        private int tx;
        /// <summary>
        /// 終点X
        /// </summary>
        public int TX
        {
            get => tx;
            // The setter goes through _SetTX, which raises PropertyChanged on every assignment,
            // even when the value is unchanged.
            set => _SetTX(value);
        }
        /// <summary>
        /// 終点Xを安全に設定します
        /// </summary>
        protected void _SetTX(int value) { tx = value; IvProp(nameof(TX)); }
        private int ty;
        /// <summary>
        /// 終点Y
        /// </summary>
        public int TY
        {
            get => ty;
            set => _SetTY(value);
        }
        /// <summary>
        /// 終点Yを安全に設定します
        /// </summary>
        protected void _SetTY(int value) { ty = value; IvProp(nameof(TY)); }
        /// <summary>
        /// The dash counter is kept alongside DashTickMax. A view divides one by the other to get a
        /// dash offset, so the maximum must stay non-zero.
        /// </summary>
        private int dashtick;
        /// <summary>
        /// ダッシュの進み具合
        /// </summary>
        public int DashTick
        {
            get => dashtick;
            set => _SetDashTick(value);
        }
        /// <summary>
        /// ダッシュの進み具合を安全に設定します
        /// </summary>
        protected void _SetDashTick(int value) { dashtick = value; IvProp(nameof(DashTick)); }
        private int dashtickmax;
        /// <summary>
        /// ダッシュの進み具合の最大値
        /// </summary>
        public int DashTickMax
        {
            get => dashtickmax;
            set => _SetDashTickMax(value);
        }
        /// <summary>
        /// ダッシュの進み具合の最大値を安全に設定します
        /// </summary>
        protected void _SetDashTickMax(int value) { dashtickmax = value; IvProp(nameof(DashTickMax)); }
        private ISfcHorizonContext? hctx;
        /// <summary>
        /// 水平線の接続情報
        /// </summary>
        public ISfcHorizonContext? HCtx
        {
            get => hctx;
            set => _SetHCtx(value);
        }
        /// <summary>
        /// 水平線の接続情報を安全に設定します
        /// </summary>
        protected void _SetHCtx(ISfcHorizonContext? value) { hctx = value; IvProp(nameof(HCtx)); }

        /// <summary>
        /// 終点を設置
        /// </summary>
        public void Target(int _tx, int _ty)
        {
            // The target fields are written directly, without _SetTX or _SetTY, so Target raises
            // no change notice for TX or TY. For the horizontal kinds it can raise one for HCtx.
            tx = _tx;
            ty = _ty;
            // For a vertical line, HCtx is left as it was. Only the two horizontal kinds recompute
            // it.
            if (e == Enum_SfcDrawingLineObject.HLine1 ||
                e == Enum_SfcDrawingLineObject.HLine2)
            {
                // Only a target to the right of the start is analysed. For example, with sx 3, a
                // tx of 5 analyses columns 3 to 5 on row sy, while a tx of 3 or 1 clears HCtx. The
                // target's Y is not used for horizontal lines.
                if (tx > sx)
                {
                    // The analyzer gets the start row, start column and target column.
                    // AssertInsert is called with the SfcType that matches this line kind, and its
                    // result becomes the connection context.
                    var ha = sfc.HorizonAnalyzer(sy, sx, tx);
                    if (e == Enum_SfcDrawingLineObject.HLine1)
                        HCtx = ha.AssertInsert(SfcType.HLine1);
                    if (e == Enum_SfcDrawingLineObject.HLine2)
                        HCtx = ha.AssertInsert(SfcType.HLine2);
                }
                else
                {
                    HCtx = null;
                }
            }
        }

        /// <summary>
        /// 終点を始点に戻す
        /// </summary>
        public void TargetCancel() => Target(sx, sy);

        /// <summary>
        /// プロパティが変更された
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// プロパティ通知
        /// </summary>
        protected void IvProp(string name) => PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
    }
}
