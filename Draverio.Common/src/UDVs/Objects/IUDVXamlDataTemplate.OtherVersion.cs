/*
 * Declares an entry that exposes a read-only WPF DataTemplate; unlike the control template entry,
 * it does not extend IUDVXamlObject.
 */
using Draverio.Common.Cores;
using Draverio.Common.Files.Xmls;
using Draverio.Common.Mains;
using Draverio.Common.UI;
using System.Extensions.Widgets;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Extensions;

namespace Draverio.Common.UDVs.Objects
{
	public interface IUDVXamlDataTemplate
	{
		DataTemplate Template { get; }
	}

}
