/*
 * Holds one masking rectangle in ladder-wide coordinates, together with the network and row it
 * came from, and turns it into the base Rect used for drawing. CalcRect subtracts the owning
 * mask's TopLeft_ScanPoint from RectGlobal's top-left, adds TopLeft_RelatePoint, and keeps the
 * size. For example, a global X of 140, a scan X of 100 and a relate X of -30 give a drawn X of
 * 10. With no mask, Rect is left as it was. Net and Y are only stored here.
 */
using System.Windows;
using Draverio.Common.Programs.Ladders;
using View = Draverio.View.GXWorks3;

namespace Draverio.View.GXWorks3.Drawings
{
    public class GXW3LadDrawingMaskRect : Draverio.Common.UI.MScrollMaskRect
    {
        #region コンストラクタ

        #region ●GXW3LadDrawingMaskRect()

        /// <summary>
        /// The mask reference is needed later by CalcRect, which reads its offsets.
        /// </summary>
        public GXW3LadDrawingMaskRect(GXW3LadDrawingMask _mask)
        {
            this.mask = _mask;
        }

        #endregion

        #endregion

        #region プロパティ

        #region ●所属マスク
        
        #region ▽マスク

        private GXW3LadDrawingMask mask;

        /// <summary>
        /// 所属マスクを取得します。
        /// </summary>
        /// 
        public GXW3LadDrawingMask Mask
        {
            get { return this.mask; }
        }

        #endregion
        
        #endregion

        #region ●行結線情報

        #region ▽ネットワーク

        private ILadNet net;

        /// <summary>
        /// 行結線情報を保有しているネットワークを取得または定義します。
        /// </summary>
        /// <value>行結線情報を保有しているネットワークです。</value>
        /// 
        public ILadNet Net
        {
            get { return this.net; }
            set
            {
                this.net = value;
            }
        }

        #endregion

        #region ▽行

        /// <summary>
        /// The drawing mask sets this to a row index counted across all networks before this one
        /// plus the row's place in its own network.
        /// </summary>
        private int y;

        /// <summary>
        /// 行結線情報を取得または定義します。 この値はネットワーク内でのインデックスを表します。
        /// </summary>
        /// <value>行結線情報のネットワーク内でのインデックスです。</value>
        /// 
        public int Y
        {
            get { return this.y; }
            set
            {
                this.y = value;
            }
        }

        #endregion

        #endregion

        #region ●基準矩形

        #region ▽基準矩形

        private Rect rectglobal;

        /// <summary>
        /// 行結線情報における座標定義に基づいた矩形を取得または定義します。
        /// </summary>
        /// <value>行結線情報における座標定義に基づいた矩形です。</value>
        /// 
        public Rect RectGlobal
        {
            get { return this.rectglobal; }
            set
            {
                // Assigning this does not move the drawn rectangle. CalcRect must be called
                // afterwards, as the drawing mask does.
                this.rectglobal = value;
            }
        }

        #endregion

        #endregion

        #endregion

        #region メソッド

        #region ●描画矩形の更新

        #region ▽矩形の更新

        /// <summary>
        /// <see cref="Draverio.Common.UI.MScrollMaskRect.Rect"/> を更新を行います。
        /// </summary>
        /// 
        public void CalcRect()
        {
            // mask.
            if (this.mask == null)
                return;

            // point.
            Point topleftpt = this.rectglobal.TopLeft - this.mask.TopLeft_ScanPoint
                + this.mask.TopLeft_RelatePoint;

            // rect.
            this.Rect = new Rect(topleftpt, this.rectglobal.Size);
        }

        #endregion

        #endregion

        #endregion
    }
}
