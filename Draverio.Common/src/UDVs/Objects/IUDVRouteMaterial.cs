/*
 * Declares the material settings of a route simulation: a use flag, a shape, a Rect3D location and
 * a center point, each reporting changes through PropertyChanged.
 */
using Draverio.Common.Mains;
using Draverio.Common.MotionControls;
using Draverio.Common.UI;
using Draverio.UDVs.Interfaces;
using System.Windows.Media.Media3D;
using System.ComponentModel;

namespace Draverio.Common.UDVs.Objects
{
	public interface IUDVRouteMaterial : INotifyPropertyChanged
	{
		bool IsUsed { get; set; }
		#region is regular center
		/// <summary>
		/// 如果原本的中心不在中心，以及如果原本形状不是正对称的，那么自动转化为定义形状后的中心在中心。
		/// </summary>
		bool IsRegularCenter { get; set; }
		#endregion
		#region shape
		IUDVRouteMaterialShape Shape { get; set; }
		#endregion
		#region location
		Rect3D Location { get; set; }
		#endregion
		#region center
		Point3D Center { get; set; }
		#endregion
	}

}
