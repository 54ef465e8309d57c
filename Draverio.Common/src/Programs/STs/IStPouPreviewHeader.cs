/*
 * The header of a POU, holding its POU attribute, name and return type, all read-only.
 */
using System.ComponentModel;
using Draverio.Common.Programs.CodeSys;

namespace Draverio.Common.Programs.STs
{
	public interface IStPouPreviewHeader : IStObject, INotifyPropertyChanged
	{
		Enum_Pou PouAttribute { get; }
		IStName Name { get; }
		IStDataType ReturnType { get; }
	}
}
