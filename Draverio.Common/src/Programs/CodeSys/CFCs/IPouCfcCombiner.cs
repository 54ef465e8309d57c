using System.ComponentModel;
using Draverio.Common.Collection;

namespace Draverio.Common.Programs.CodeSys.CFCs
{
    /// <summary>
    /// ORやANDの演算子を生成する
    /// Combiner上で内容を演算し、返り値は
    /// 出力routeへ出力する
    /// </summary>
    public interface IPouCfcCombiner : IPouCfcObject, INotifyPropertyChanged, IQList<IPouCfcArgument>
    {
        /// <summary>構成要素の名前</summary>
        string Name { get; set; }

        /// <summary>返値の型</summary>
        IPou DataType { get; set; }
    }
}
