/*
 * Declares a typed file header that is written to or read from memory at an IntPtr. Integer ids
 * key the block addresses and block-specific pointers. Create yields a fresh header, and
 * MinorSupportedVersion reports a FileVersion.
 */
using System;

using Draverio.Extensions.Interfaces;

namespace Draverio.Common.Files
{   // ファイルの破損等の理由により、
    // ヘッダー内のブロックをロード中に
    // 存在できないブロックをロードしてしまった場合は、
    // 何もせずに処理を終了するようにしてください。
    public interface IFileHeader
    {   // ヘッダーサイズ
        int HeaderSize { get; set; }
        // ヘッダー最大サイズ
        int MaxHeaderSize { get; }
        // ヘッダー種別
        FileHeaderTypes HeaderType { get; }

        // ブロックのファイル上のアドレスを指定
        void SetStrPtr( int id, int sp );
        // ブロック固有の情報を保存する場所を設定
        // わかりやすさを重視ため君なので、void*をなるべく使わない
        // intptrを使用して処理を行ってください。
        void SetFreePtr( int id, int lp );

        // 保存処理
        void Save( IntPtr intptr );
        // 読込処理
        void Load( IntPtr intptr );

        // FileHeader_Enumerableでも使用する為
        // 新規作成用の関数を用意しました。
        IFileHeader Create();

        FileVersion MinorSupportedVersion();
    }
}
