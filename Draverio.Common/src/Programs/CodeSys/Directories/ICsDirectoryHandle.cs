using System;
using System.ComponentModel;
using Draverio.Common.Collection;

namespace Draverio.Common.Programs.CodeSys.Directories
{
    /// <summary>
    /// 要素を保存するルートを持つデータモデルを表す
    /// </summary>
    public interface ICsDirectoryHandle : IQList<ICsDirectoryHandle>,
        INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>ルートとなる要素</summary>
        ICsDirectoryHandle Parent { get; set; }
        /// <summary>識別子</summary>
        Guid Guid { get; set; }
        /// <summary>保持する要素</summary>
        object Data { get; set; }
    }
}
