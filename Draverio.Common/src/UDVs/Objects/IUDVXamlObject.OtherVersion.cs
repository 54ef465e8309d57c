/*
 * Declares the base of XAML entries, identified by a read-only string Key.
 */
using Draverio.Common.Cores;
using Draverio.Common.Files.Xmls;
using Draverio.Common.Mains;
using Draverio.Common.UI;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Common.UDVs.Objects
{
	public interface IUDVXamlObject
	{
		string Key { get; }
	}
}
