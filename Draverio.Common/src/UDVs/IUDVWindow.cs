/*
 * Extends a screen with a width and a height as doubles, alongside the Size it inherits.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;


namespace Draverio.Common.UDVs
{
	public interface IUDVWindow : IUDVScreen, INotifyPropertyChanged
	{

		double Width
		{
			get;
			set;
		}


		double Height
		{
			get;
			set;
		}
	}
}
