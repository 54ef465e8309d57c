/*
 * Declares a permission limit that is itself a bool value, with an integer list of alloweds and a
 * password-release flag.
 */
using Draverio.Common.Programs.Values;
using System.Collections.Generic;
using System.Windows;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 权限限制对象。
	/// </summary>
	public interface IUDVPriviligeLimit : IUDVValue<bool>
	{
		#region alloweds
		IList<int> Alloweds { get; }
		#endregion
		#region can password release
		bool CanPasswordRelease { get; set; }
		#endregion
	}


}
