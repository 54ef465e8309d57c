using System;

namespace Draverio.Common.Programs.CodeSys.Libraries
{
    /// <summary>
    /// ライブラリーエントリの情報を格納する
    /// </summary>
    public struct CsLibraryNameInfo
    {
        /// <summary>基本名前</summary>
        public string Name;

        /// <summary>名前空間</summary>
        public string Namespace;

        /// <summary>デフォルト、会社名</summary>
        public string Company;

        /// <summary>デフォルト、バージョン名</summary>
        public string Version;
    }
}
