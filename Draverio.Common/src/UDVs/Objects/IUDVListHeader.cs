/*
 * Declares a list column header: a content control with one Enum_UDVListHeader setting E.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;

namespace Draverio.Common.UDVs.Objects
{
	public interface IUDVListHeader : IUDVContentControl
	{
		Enum_UDVListHeader E { get; set; }
	}
}
