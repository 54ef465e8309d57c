/*
 * Declares a keyed XAML entry that exposes a read-only WPF Style.
 */
using Draverio.Common.Cores;
using Draverio.Common.Files.Xmls;
using Draverio.Common.Mains;
using Draverio.Common.UI;
using System.Extensions.Widgets;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Common.UDVs.Objects
{
	public interface IUDVXamlStyle : IUDVXamlObject
	{
		Style Style { get; }
	}

}
