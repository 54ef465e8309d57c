/*
 * Declares the project password settings: a project-wide flag and hash, separate flags and
 * MD5String values for download, upload and monitor, and a CannotUpload switch.
 */
using System;
using System.ComponentModel;

namespace Draverio.Common.Params
{
    public interface IPasswordParams : IDisposable, INotifyPropertyChanged
    {
        IProjectParams Parent { get; set; }

        /// <summary>
        /// 是否为所有指令设置密码，否则只要设置一项以上的其它指令密码否则视为未设置
        /// </summary>
        bool HasProjectPassword { get; set; }
        /// <summary>
        /// Each Has flag pairs with the MD5String of the same name below, for example HasDownload
        /// with MD5Download.
        /// </summary>
        bool HasDownload { get; set; }
        bool HasUpload { get; set; }
        bool HasMonitor { get; set; }

        /// <summary>
        /// 当HasProjectPassword为真时，只使用这一项
        /// </summary>
        Draverio.Common.Collection.MD5String MD5Project { get; set; }
        Draverio.Common.Collection.MD5String MD5Download { get; set; }
        Draverio.Common.Collection.MD5String MD5Upload { get; set; }
        Draverio.Common.Collection.MD5String MD5Monitor { get; set; }

        /// <summary>
        /// 当上传密码有效时，是否禁止上传工程
        /// </summary>
        bool CannotUpload { get; set; }
    }
}
