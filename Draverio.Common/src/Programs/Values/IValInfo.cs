/*
 * Describes one value of the value system: base type and index, address and label, per-bit
 * comments, the stores and ladder values tied to it, raw binary data, data types and limits. It
 * raises property changing and changed events and LadValsChanged, and it is comparable and
 * disposable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Draverio.Common.Programs.Ladders;
namespace Draverio.Common.Programs.Values
{
  public interface IValInfo : INotifyPropertyChanging, INotifyPropertyChanged, IDisposable, IComparable<IValInfo>
	{
		IValSystem Parent { get; }
    IValBaseType Bas { get; }
    int Idx { get; }
    bool IsConst { get; }
    bool IsSystem { get; set; }
    bool IsDefaultStatus { get; set; }
    bool CanRead { get; set; }
    bool CanWrite { get; set; }
    string ShowName { get; }
    string Address { get; }
    string Label { get; set; }
    string Comment { get; set; }
    IList<string> CommentWBs { get; }
    /// <summary>
    /// The comment of one bit of a word, kept in CommentWBs.
    /// </summary>
    string GetCommentWbs(int arg);
    /// <summary>
    /// Pairs with GetCommentWbs for the same arg.
    /// </summary>
    void SetCommentWbs(int arg, string value);
    IList<IValStore> Stores { get; }
    IList<ILadVal> LadVals { get; }
    int RecentInputCount { get; set; }
    /// <summary>
    /// Binary and BinaryWrite are both 32-bit uint, and BinaryTime is read-only.
    /// </summary>
    uint Binary { get; set; }
    DateTime BinaryTime { get; }
    uint BinaryWrite { get; set; }
    int Tick { get; set; }
    IValElemItem ElemItem { get; set; }
    IValDataType DataTypeInProgram { get; }
    IValDataType DataTypeFromUser { get; set; }
    IValDataType DataTypeAsDefault { get; }
    IList<IValDataType> DataTypeListFromUser { get; }
    string OldVer_InitValue { get; set; }
    IValDataType OldVer_InitDataType { get; set; }
    IList<IValLimit> Limits { get; }
		IValError GetLastError();
    /// <summary>
    /// GetStore and TryStore return an IValStore either from text with a data type or from six
    /// parts. CanStore returns a bool from the six parts only, which match IValAna's Vzb, Vzi, Dat,
    /// Acc, Arg and IsHighHalf.
    /// </summary>
    IValStore GetStore(string text, IValDataType dat);
    IValStore GetStore(IValBaseType vzb, int vzi, IValDataType dat, IValAccessType acc, int arg, bool ishighhalf);
    IValStore TryStore(string text, IValDataType dat);
    IValStore TryStore(IValBaseType vzb, int vzi, IValDataType dat, IValAccessType acc, int arg, bool ishighhalf);
    bool CanStore(IValBaseType vzb, int vzi, IValDataType dat, IValAccessType acc, int arg, bool ishighhalf);
    /// <summary>
    /// Add and Remove each take one ILadVal; the collection is LadVals, and LadValsChanged is
    /// declared with them.
    /// </summary>
    void Add(ILadVal v);
    void Remove(ILadVal v);
    void DebugListenBegin(ILadVal v);
    void DebugListenEnd(ILadVal v);
    /// <summary>
    /// T must implement IComparable&lt;T&gt;, so the limit check can compare through CompareTo for
    /// types such as int or float.
    /// </summary>
    T LimitValue<T>(T value) where T : IComparable<T>;
    event EventHandler LadValsChanged;
	}
}
