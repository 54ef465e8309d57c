/*
 * SFC action with a name and a flag. When it calls something, CallPou holds the POU and CallObj
 * the SFC object that is invoked.
 */
using System.ComponentModel;

namespace Draverio.Common.Programs.CodeSys.SFCs
{

    public interface IPouSfcAction : IPouSfcObj, INotifyPropertyChanged
    {
        string Name { get; set; }

        string Flag { get; set; }

        /// <summary>
        /// 调用的程序主体
        /// </summary>
        IPou CallPou { get; set; }

        /// <summary>
        /// 调用对象
        /// </summary>
        IPouSfcObj CallObj { get; set; }

    }
}
