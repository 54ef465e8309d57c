/*
 * Base for undoable commands that change one property of a shape. A static factory picks the
 * concrete subclass from the property kind. Subclasses supply the name and the typed read and
 * write of the value, while the base keeps the target and the kind.
 */
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.CAD.Shapes;

namespace Draverio.Core.CAD.Shapes.Commands
{
	/// <summary>
	/// 修改图形属性指令
	/// </summary>
	public abstract class CADChangeProperty :
		 CADCommand,
		 ICADChangeProperty
	{
		#region Build

		/// <summary>
		/// 创建修改属性指令
		/// </summary>
		public static CADChangeProperty Create(
			ICAD _cad,
			ICADObject _target,
			Enum_CADChangeProperty _e)
		{
			// The choice follows the property's value type. Point-valued kinds get
			// CADChangePointProperty, and the font name and font style kinds each get their own
			// class. The listed integer, string and boolean kinds get the matching classes, and
			// any kind not listed falls to CADChangeFloatProperty.
			switch (_e) {
				case Enum_CADChangeProperty.StartPoint:
				case Enum_CADChangeProperty.EndPoint:
				case Enum_CADChangeProperty.Center:
				case Enum_CADChangeProperty.Origin:
				case Enum_CADChangeProperty.变换中心序列:
				case Enum_CADChangeProperty.重心平衡点:
				case Enum_CADChangeProperty.坐标系位置:
				case Enum_CADChangeProperty.直径点位: {
					return new CADChangePointProperty(_cad, _target, _e);
				}
				case Enum_CADChangeProperty.文本字体名称: {
					return new CADChangeFontFamilyProperty(_cad, _target, _e);
				}
				case Enum_CADChangeProperty.文本字体样式: {
					return new CADChangeFontStyleProperty(_cad, _target, _e);
				}
				case Enum_CADChangeProperty.Tolerance_Color:
				case Enum_CADChangeProperty.Tolerance_Noise:
				case Enum_CADChangeProperty.Boldline:
				case Enum_CADChangeProperty.Intelegent_Connect:
				case Enum_CADChangeProperty.坐标系水平缩放: 
				case Enum_CADChangeProperty.坐标系垂直缩放:
				case Enum_CADChangeProperty.复数重复X:
				case Enum_CADChangeProperty.复数重复Y: {
					return new CADChangeIntProperty(_cad, _target, _e);
				}
				case Enum_CADChangeProperty.图层名称: 
				case Enum_CADChangeProperty.文本内容: {
					return new CADChangeStringProperty(_cad, _target, _e);
				}
				case Enum_CADChangeProperty.图层绑定:
				case Enum_CADChangeProperty.图层打印开关: {
					return new CADChangeBoolProperty(_cad, _target, _e);
				}
				default: {
					return new CADChangeFloatProperty(
						_cad,
						_target,
						_e);
				}
			}
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		public CADChangeProperty(
			ICAD _cad,
			ICADObject _target,
			Enum_CADChangeProperty _e) :
			base(_cad)
		{
			e = _e;
			target = _target;
		}

		/// <summary>
		/// 修改的属性类型
		/// </summary>
		public Enum_CADChangeProperty E => e;

		/// <summary>
		/// 目标图形
		/// </summary>
		public ICADObject Target => target;

		/// <summary>
		/// 修改的属性类型
		/// </summary>
		protected Enum_CADChangeProperty e;

		/// <summary>
		/// 目标图形
		/// </summary>
		protected ICADObject target;

		#endregion
		#region Override

		public abstract string Name { get; }

		public abstract object GetValue(ICADObject _target);

		public abstract void SetValue(ICADObject _target, object _value);

		/// <summary>
		/// The parameterless overloads forward to the abstract ones with the stored target, while
		/// the target-taking overloads read or write whatever object they are given.
		/// </summary>
		public virtual object GetValue() { return GetValue(target); }

		public virtual void SetValue(object value) { SetValue(target, value); }

		#endregion

	}

}
