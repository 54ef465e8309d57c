/*
 * Declares an SR3 saver with two option switches and two save methods that take a filename plus
 * optional extra file names.
 */
using Draverio.Extensions.Interfaces;

namespace Draverio.Common.Files.SR3
{
    public interface ISR3Saver
    {   // comment保存しない時に設定
        void DontSaveComment();
        // プレビュー動作とする。
        void SavePreview();
        void Save( string filename, params string[] extrafiles );
        // プロジェクトを保存しない
        void SaveWithoutProject( string filename, params string[] extrafiles );
    }
}
