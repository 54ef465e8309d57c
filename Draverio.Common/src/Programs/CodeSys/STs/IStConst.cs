/*
 * ST constant or literal, kept as Text with a DataType. Its value can be read as an int, long,
 * float or double through the Get methods.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys.Values;
using System.ComponentModel;

namespace Draverio.Common.Programs.CodeSys.STs
{
    public interface IStConst : IStExpr, IStObject, INotifyPropertyChanged, IQList<IStExpr>
    {
        string Text { get; set; }

        /// <summary>
        /// 仅当为字面量时，设定DataType和Text，并且不考虑ArrayRanges。
        /// 初始化时，可以
        /// </summary>
        ICsDataType DataType { get; set; }

        int GetInt();

        long GetLong();

        float GetFloat();

        double GetDouble();

    }

}
