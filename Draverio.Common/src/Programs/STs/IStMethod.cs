/*
 * A method of a class, with a settable parent and prototype, a name and return type, and three
 * read-only sequences of variables.
 */
using System.Collections.Generic;
using System.ComponentModel;
namespace Draverio.Common.Programs.STs
{
	public interface IStMethod : IStObject, INotifyPropertyChanged
	{
		IStClass Parent { get; set; }
		IStPouObject Prototype { get; set; }
		IStName Name { get; }
		IStDataType ReturnType { get; }
		IEnumerable<IStVariable> Vars { get; }
		IEnumerable<IStVariable> VarIns { get; }
		IEnumerable<IStVariable> VarOuts { get; }
	}
}
