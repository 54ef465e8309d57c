using System;
using System.ComponentModel;
using System.Windows;

namespace Draverio.Common.CAD
{
    /// <summary>
    /// CADのレイヤー。
    /// </summary>
    public interface ICADLayer : INotifyPropertyChanged
    {
        /// <summary>
        /// 名前を取得し、または設定します。
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// レイヤーのレベルを取得します。
        /// </summary>
        int Index { get; }
    }

}
