using System.ComponentModel;

namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// CodeSysのプロジェクトの情報を扱う。
    /// </summary>
    public interface ICsProjectInfo : INotifyPropertyChanged
    {
        /// <summary>プロジェクトのタイトル</summary>
        string Title { get; set; }

        /// <summary>作者の屋号</summary>
        string Company { get; set; }

        /// <summary>ツールのバージョン</summary>
        string Version { get; set; }
    }
}
