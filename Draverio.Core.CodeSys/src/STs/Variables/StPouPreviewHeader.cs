/*
 * Holds the header read for a POU: its kind as an Enum_Pou value, its name and its declared return
 * type. It only stores these three values, and each stays at its default, null for the name and
 * type, until set.
 */
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Core.CodeSys.Values;

namespace Draverio.Core.CodeSys.STs.Variables
{
    /// <summary>
    /// <<プロジェクトの構造>>
    /// </summary>
    public class StPouPreviewHeader: StObject, IStPouPreviewHeader
    {
        /// <summary>
        /// 読み取った区分
        /// </summary>
        private Enum_Pou pouattribute;

        // @name ~ @returntypeの通る名前
        private IStName name;

        /// <summary>
        /// %prefixで設定した区分
        /// </summary>
        public Enum_Pou PouAttribute
        {
            // The kind holds the enum's zero value until set.
            set => this.pouattribute = value;
            get => this.pouattribute;
        }

        /// <summary>
        /// 名前
        /// </summary>
        public IStName Name
        {
            set => this.name = value;
            get => this.name;
        }

        /// <summary>
        /// 抽象構文木で読み取った型
        /// </summary>
        private IStDataType returntype;

        /// <summary>
        /// 抽象構文木で読んだ関数の戻り値の型
        /// </summary>
        public IStDataType ReturnType
        {
            set => this.returntype = value;
            get => this.returntype;
        }
    }
}
