/*
 * A POU object with a settable preview header and a list of its objects.
 */
using System.ComponentModel;
using System.Collections.Generic;
using Draverio.Common.Programs.CodeSys;
namespace Draverio.Common.Programs.STs
{
	public interface IStPouObject : IStObject, INotifyPropertyChanged
	{
		IStPouPreviewHeader PreviewHeader { get; set; }
		IList<IStObject> Objects { get; }
	}
}
