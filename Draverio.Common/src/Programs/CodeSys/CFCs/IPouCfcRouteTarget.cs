using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;

namespace Draverio.Common.Programs.CodeSys.CFCs
{
    /// <summary>
    /// 粘土と直角粘土が接続している場所にある、入力先の四角を表す
    /// </summary>
    public interface IPouCfcRouteTarget : IPouCfcObject, INotifyPropertyChanged
    {
        /// <summary>The Route access to.</summary>
        IPouCfcRoute Route { get; }

        /// <summary>The Argment access to well.</summary>
        IPouCfcArgument Target { get; }

        /// <summary>直角粘土か、粘土か</summary>
        bool IsDirect { get; set; }

        /// <summary>表示用接続情報</summary>
        IList<int> Moves { get; }
    }
}
