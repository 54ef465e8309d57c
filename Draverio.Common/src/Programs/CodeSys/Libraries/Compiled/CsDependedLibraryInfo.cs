using Draverio.Common.Programs.CodeSys.Libraries;
using System;

namespace Draverio.Common.Programs.CodeSys.Libraries.Compiled
{
    /// <summary>
    /// ライブラリーエントリの情報を格納する
    /// </summary>
    public struct CsDependedLibraryInfo
    {
        /// <summary>ライブラリーの情報</summary>
        public CsLibraryNameInfo Namespace;

        /// <summary>リリース情報</summary>
        public DateTime ReleaseDate;

        /// <summary>外部エントリ（あるとき）</summary>
        public ICsCompiledLibrary Library;
    }
}
