using System;

namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// コマンドパターンの実装を行う
    /// </summary>
    public interface IPouCmd : IDisposable
    {
        // ###
        /// <summary>対象のPouを得る。</summary>
        IPou Parent { get; }

        /// <summary>逆元となるコマンドを作成し返す。コマンド中においてはNULLとなる。</summary>
        IPouCmd Undo();

        /// <summary>逆元のコマンドを作成し返す。コマンド中においてNULLとなる。</summary>
        IPouCmd Redo();

        // ###

        /// <summary>実行によるビュー発行が完了したあとに、記録を行う。</summary>
        void AfterExecuted();

        /// <summary>Cmdの逆元をRedo集合に格納する。</summary>
        void AfterRedo();

        /// <summary>Cmdの逆元をUndo集合に格納する。</summary>
        void AfterUndo();
    }
}
