using System.ComponentModel;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// What a route simulator shows: a G-code file (IUDVRouteSimulateGCode) or a theme (IUDVRouteTheme).
	/// </summary>
	public interface IUDVRouteSimulated : INotifyPropertyChanged
	{
	}

}
