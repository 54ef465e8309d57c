/*
 * Declares set-value actions that pair a Setter value with a Getter value. IUDVSetValueSp adds an
 * Enum_UDVSetValueSp mode E together with an object array of arguments. The generic forms hide the
 * untyped Setter and Getter with IUDVValue<T> members through new. IUDVSetValueSp<T> joins the
 * special form with the typed one.
 */
using Draverio.UDVs.Interfaces;
using Draverio.Common.MotionControls;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 设置值命令对象。
	/// </summary>
	public interface IUDVSetValue : IUDVAction
	{
		#region setter
		IUDVValue Setter { get; set; }
		#endregion
		#region getter
		IUDVValue Getter { get; set; }
		#endregion
	}

	/// <summary>
	/// 选择时设置值设置命令对象。
	/// </summary>
	public interface IUDVSetValueSp : IUDVSetValue
	{
		#region value
		Enum_UDVSetValueSp E { get; set; }
		/// <summary>
		/// Args is an untyped object array, so each element must match what the chosen E expects.
		/// </summary>
		object[] Args { get; set; }
		#endregion
	}

	public interface IUDVSetValue<T> : IUDVSetValue
	{
		#region setter
		new IUDVValue<T> Setter { get; set; }
		#endregion
		#region getter
		new IUDVValue<T> Getter { get; set; }
		#endregion
	}

	/// <summary>
	/// 类型为 T 的特殊置值动作。
	/// </summary>
	public interface IUDVSetValueSp<T> : IUDVSetValueSp, IUDVSetValue<T>
	{
	}
}
