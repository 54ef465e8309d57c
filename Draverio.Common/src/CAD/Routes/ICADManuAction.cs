using Draverio.Common.CAD.GCodes;
using System.ComponentModel;
using System.IO;

namespace Draverio.Common.CAD.Routes
{
    /// <summary>
    /// CADのルート経路の手動動作の機能を提供するインターフェースです。
    /// </summary>
    public interface ICADManuAction : INotifyPropertyChanged
    {
        /// <summary>
        /// 種類を取得します。
        /// </summary>
        Enum_CADManuAction E { get; }

        /// <summary>
        /// この動作を複製し、返します。
        /// </summary>
        /// <returns>動作。</returns>
        ICADManuAction Clone();

        /// <summary>
        /// この動作の情報を指定の動作の情報で書き換えます。
        /// </summary>
        /// <param name="that">同種の動作。</param>
        void Load(ICADManuAction that);

        /// <summary>
        /// この動作を軌道コマンドとして書出します。
        /// </summary>
        /// <param name="sw">ライター。</param>
        /// <param name="ctx">軌道コマンド作成の状況。</param>
        void Save(StreamWriter sw, IGCodeGeneratingContext ctx);
    }

}
