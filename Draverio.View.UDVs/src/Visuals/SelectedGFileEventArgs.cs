/*
 * Carries the G-code file chosen in the route selector as the payload of a selection event; the
 * file is fixed at construction and can only be read afterwards, through a getter-only property.
 */
using Draverio.Common.MotionControls.GCode;
using System;

namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// 選択されたGFileイベントの情報集合
    /// </summary>
    public class SelectedGFileEventArgs : EventArgs
    {
        private IGFile gfile;
        

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_gfile">選択されたG-Codeファイル</param>
        public SelectedGFileEventArgs(IGFile _gfile)
        {
            this.gfile = _gfile;
        }

        /// <summary>
        /// 選択されたG-Codeファイル
        /// </summary>
        public IGFile GFile { get => this.gfile; }
    }

}
