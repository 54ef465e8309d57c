/*
 * A plain record the drawing mask fills in for one run of its children that shares a popup
 * comment. Start and Count mark a slice of the mask's child indexes, and Probe is the next index
 * whose time has not yet been added. All times are in milliseconds. No value is checked here; the
 * mask keeps them consistent.
 */
namespace Draverio.View.GXWorks3.Drawings
{
    /// <summary>
    /// 存在シーケンスの概算処理時間の記録です。
    /// </summary>
    /// <remarks>特に指定されたコメントが背景にポップアップした状態で存在シーケンスの範囲を特定します。</remarks>
    /// 
    public class GXW3LadDrawingMaskCommentedRange
    {
        #region プロパティ

        #region ●指定範囲

        #region ▽コメント行

        /// <summary>
        /// 指定範囲の処理経過時に背景にポップアップするコメント行を取得または定義します。
        /// </summary>
        /// <value>指定範囲の処理経過時に背景にポップアップするコメント行です。</value>
        /// 
        public string Comment
        {
            get;
            set;
        }

        #endregion

        #region ▽器

        /// <summary>
        /// 要素の指定開始位置を取得または定義します。
        /// </summary>
        /// <value>要素の指定開始位置です。</value>
        /// 
        public int Start
        {
            // Set to the mask's child count at the moment the range is registered, before its
            // rectangles are added.
            get;
            set;
        }

        /// <summary>
        /// 要素の指定数を取得または定義します。
        /// </summary>
        /// <value>要素の指定数です。</value>
        /// 
        public int Count
        {
            // Set after the rows are processed, as the number of children added. It is 0 when no
            // row produced a rectangle.
            get;
            set;
        }

        /// <summary>
        /// 要素の指定範囲内で概算処理時間を走査する指標を取得または定義します。
        /// </summary>
        /// <value>要素の指定範囲内で概算処理時間を走査する指標です。</value>
        /// 
        public int Probe
        {
            // Starts equal to Start and only moves forward, up to the mask's current index.
            get;
            set;
        }

        #endregion

        #endregion

        #region ●概算処理時間

        #region ▽走査前

        /// <summary>
        /// 走査指標より前の概算処理時間のミリ秒単位値を取得または定義します。
        /// </summary>
        /// <value>走査指標より前の概算処理時間のミリ秒単位値です。</value>
        /// 
        public int TimePreProbeMS
        {
            // The sum of MaxMS of every rectangle before Probe in this range.
            get;
            set;
        }

        #endregion

        #region ▽最大

        /// <summary>
        /// 指定範囲の時間値のミリ秒単位の最大値を表します。
        /// </summary>
        /// <value>指定範囲の時間値のミリ秒単位の最大値です。</value>
        /// 
        public int TimeMaxMS
        {
            // The sum of MaxMS of every rectangle added for the range. The mask scales it when the
            // flow velocity changes while the range is active.
            get;
            set;
        }

        #endregion

        #region ▽概算

        /// <summary>
        /// 処理経過時間のミリ秒単位値を取得または定義します。
        /// </summary>
        /// <value>処理経過時間のミリ秒単位値です。</value>
        /// 
        public int TimeMS
        {
            // Set on each timer tick to TimePreProbeMS plus the current rectangle's SpendMS.
            get;
            set;
        }

        #endregion

        #endregion

        #endregion
    }
}
