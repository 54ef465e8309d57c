using System;
using System.Windows;

namespace Draverio.Common
{
    /// <summary>
    /// DraverioWaitor's Interface
    /// </summary>
    public interface IDraverioWaitor : IDisposable
    {
        /// <summary>
        /// 変更します
        /// </summary>
        /// <param name="newtitle">新しいタイトル</param>
        void ChangeTitle(string newtitle);

        /// <summary>
        /// 変更します
        /// </summary>
        /// <param name="newmessage">新しいメッセージ</param>
        void ChangeMessage(string newmessage);

        /// <summary>
        /// 変更します
        /// </summary>
        /// <param name="newprogvalue">新しい進捗状況</param>
        void ChangeProgressValue(double newprogvalue);

        /// <summary>
        /// Declared beside Dispose, which comes from IDisposable, so an implementer has to provide
        /// both.
        /// </summary>
        void Close();
    }
}
