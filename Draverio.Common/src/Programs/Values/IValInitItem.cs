/*
 * One initial value entry with its store, name and value errors, a data type chosen from a set,
 * name and value text, a uint binary write and C code output.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Draverio.Common.Collection;
using Draverio.Common.Compile;
namespace Draverio.Common.Programs.Values
{
  public interface IValInitItem : IDisposable, INotifyPropertyChanged
	{
		IValInitList Parent { get; }
		IValSystem ValSys { get; }
		IValStore Store { get; set; }
		IValError NameError { get; set; }
		IValError ValueError { get; set; }
		IValDataType DataType { get; set; }
    IEnumerable<IValDataType> DataTypes { get; }
		string Name { get; set; }
		string SetValue { get; set; }
		uint BinaryWrite { get; set; }
    ///<summary> C言語のソースコードを生成します。 </summary>
		void ToCCode(ICCodeBuilder cb);
	}
}
