using System.ComponentModel;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.CodeSys.SFCs;

namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// POU-STにおける、線でつながった一連の構成要素体の最上端の起始となる箱
    /// </summary>
    public interface IPouNet : IQList<IPouObj>, INotifyPropertyChanged
    {
        /// <summary>親オブジェクト</summary>
        IPou Parent { get; }

        /// <summary>基準出典オブジェクト</summary>
        ILadNet Origin { get; }

        /// <summary>この中がどのPouProgStyleを使うか</summary>
        Enum_PouProgStyle ProgStyle { get; }

        /// <summary>開始地点の番号。Memory上では最小開始地点から起算した図の番号を指す</summary>
        int ID { get; }

        /// <summary>中身の変更を実際の変数に上書きせず、上書きしないアクセスのために必要な変換処理のデータを更新する必要あり</summary>
        bool IsValueInvalidated { get; set; }

        /// <summary>中身の変更を実際の変数に上書きせず、上書きしないアクセスのために必要な変換処理のデータを更新する</summary>
        void AnalogMonitor();
    }
}
