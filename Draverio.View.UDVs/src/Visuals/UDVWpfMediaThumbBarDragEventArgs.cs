using System;

namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// スライダーつまみドラッグ時のイベントデリゲート
    /// </summary>
    /// <param name="sender">イベント発行元</param>
    /// <param name="e">イベント引数</param>
    public delegate void UDVWpfMediaThumbBarDragEventHandler(object sender, UDVWpfMediaThumbBarDragEventArgs e);

    /// <summary>
    /// スライダーつまみドラッグ時のイベント引数
    /// </summary>
    public class UDVWpfMediaThumbBarDragEventArgs : EventArgs
    {
        /// <summary>
        /// プロパティ：値
        /// </summary>
        private double value;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_value">値</param>
        public UDVWpfMediaThumbBarDragEventArgs(double _value) : base()
        {
            value = _value;
        }

        /// <summary>
        /// プロパティ：操作量
        /// </summary>
        public double Value
        {
            get
            {
                return value;
            }
        }
    }
}
