using Draverio.Common;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.Maths.Geometries;
using Draverio.Common.Properties;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;

namespace Draverio.Core.CAD.Shapes
{
	#region CADTransformGroup

	/// <summary>
	/// 图形变换组
	/// </summary>
	public class CADTransformGroup :
		CADObject,
		ICADTransformGroup
	{
		#region CreateTM

		/// <summary>
		/// 默认构造函数
		/// </summary>
		public CADTransformGroup()
		{
		}

		/// <summary>
		/// 初始化构造函数：由数组初始化
		/// </summary>
		/// <param name="_items">图元集合</param>
		public CADTransformGroup(
			IEnumerable<ICADObject> _items)
		{
			// Each item goes through AddItem, so every one must derive from CADObject and raises
			// its own CollectionChanged Add.
			foreach (var item in _items) {
				AddItem(item);
			}
		}

		#endregion
		#region IShape

		/// <summary>
		/// 图形名称
		/// </summary>
		public override string Name => Draverio.Common.Properties.Resources.MC_Array;

		#endregion
		#region ICADLoadAndSave

		/// <summary>
		/// 实体XML类型名称
		/// </summary>
		public override string XName => "TransformGroup";

		#endregion
		#region ICADVertex

		/// <summary>
		/// 开始点位
		/// </summary>
		public override PointF StartPoint
		{
			// Start values come from the first item and end values from the last. An empty group
			// reads as the default value, and the matching setter then changes nothing.
			get => items.FirstOrDefault()?.StartPoint ?? default;
			set
			{
				var item = items.FirstOrDefault();

				if (item != null) {
					item.StartPoint = value;
				}
			}

		}

		/// <summary>
		/// 结束点位
		/// </summary>
		public override PointF EndPoint
		{
			get => items.LastOrDefault()?.EndPoint ?? default;
			set
			{
				var item = items.LastOrDefault();

				if (item != null) {
					item.EndPoint = value;
				}
			}
		}

		/// <summary>
		/// 开始点位方向：核心控制点方向
		/// </summary>
		public override VectorF StartDirection
		{
			get => items.FirstOrDefault()?.StartDirection ?? default;
			set
			{
				var item = items.FirstOrDefault();

				if (item != null) {
					item.StartDirection = value;
				}
			}
		}

		/// <summary>
		/// 结束点位方向：核心控制点方向
		/// </summary>
		public override VectorF EndDirection
		{
			get => items.LastOrDefault()?.EndDirection ?? default;
			set
			{
				var item = items.LastOrDefault();

				if (item != null) {
					item.EndDirection = value;
				}
			}
		}

		#endregion
		#region ICADTransformGroup

		/// <summary>
		/// 返回图元集合
		/// </summary>
		public IEnumerable<ICADObject> Items => items;

		/// <summary>
		/// 图形变换矩阵
		/// </summary>
		public MatrixF Transform
		{
			get => transform;
			set
			{
				// IvProp0 runs before the assignment and IvProp1 after it on every change,
				// including changes made by Load from XML and by cloning.
				IvProp0("Transform"); transform = value; IvProp1("Transform");
			}
		}

		#endregion
		#region Impl

		/// <summary>
		/// 图元集合
		/// </summary>
		protected List<ICADObject> items = new List<ICADObject>();

		/// <summary>
		/// 图形变换矩阵
		/// </summary>
		MatrixF transform = MatrixF.Identity;

		/// <summary>
		/// 图形长度
		/// </summary>
		public override double Length => 0;

		/// <summary>
		/// 图形边界范围
		/// </summary>
		public override RectF Bounds => RectF.Empty;

		#endregion
		#region Virtual

		/// <summary>
		/// 释放内存
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();

			//释放资源
			items.Clear();
		}

		#endregion
		#region ICADTransformGroup

		/// <summary>
		/// 返回集合图元数量
		/// </summary>
		public int GetItemsCount()
		{
			return items.Count();
		}

		/// <summary>
		/// 返回索引位置图元
		/// </summary>
		/// <param name="index">索引位置</param>
		public ICADObject GetItem(int index)
		{
			// Out-of-range indexes return null instead of throwing, so callers that clone the
			// result must stay within 0 to count − 1.
			if (index < 0) { return null; }
			if (index >= items.Count()) { return null; }
			return items[index];
		}

		/// <summary>
		/// 新增一个图元
		/// </summary>
		/// <param name="_item">图元</param>
		public void AddItem(ICADObject _item)
		{
			// An item not derived from CADObject becomes null here, and is added as null.
			// Save also casts every item to CADObject.
			var that = _item as CADObject;

			items.Add(that);

			// The index reported is the item's position in this list.
			CollectionChanged?.Invoke(
				this,
				new NotifyCollectionChangedEventArgs(
					NotifyCollectionChangedAction.Add,
					that,
					items.Count() - 1));
		}

		/// <summary>
		/// 清除所有图元
		/// </summary>
		public void Clear()
		{
			// The copy is taken before clearing so that the single Remove event can carry every
			// removed item, starting at index 0.
			var list = items.ToList();

			items.Clear();

			CollectionChanged?.Invoke(
				this,
				new NotifyCollectionChangedEventArgs(
					NotifyCollectionChangedAction.Remove,
					list,
					0));
		}

		#endregion
		#region Core

		/// <summary>
		/// 克隆图形方法：由派生类型负责
		/// </summary>
		public override ICADObject Clone()
		{
			// A new group starts empty, so after Load the clone holds only copies of this group's
			// items.
			var res = new CADTransformGroup();

			res.Load(this);

			return res;
		}

		/// <summary>
		/// 核心克隆拷贝方法：克隆数据和链接
		/// </summary>
		public override void Load(ICADObject that)
		{
			base.Load(that);

			// A source that is not a transform group copies only the base data, and the transform
			// and items stay as they were.
			if (that is ICADTransformGroup that1) {
				Transform = that1.Transform;

				// Items are appended to any already held, because nothing is cleared first.
				Load(that1, 0, that1.GetItemsCount());
			}
		}

		/// <summary>
		/// 核心克隆拷贝方法：克隆数据和链接
		/// </summary>
		public void Load(ICADTransformGroup that, int start, int count)
		{
			// Precondition: start through start + count − 1 must lie within the source. GetItem
			// returns null outside that range, and Clone then throws. Each item is cloned, so the
			// two groups share no item objects.
			for (int c = start; c < start + count; ++c) {
				this.AddItem(that.GetItem(c).Clone());
			}
		}

		/// <summary>
		/// 保存数据值到XML元素
		/// </summary>
		public override void Save(XElement xe)
		{
			base.Save(xe);

			var xelist = new XElement("Items");

			// Layout: a Transform element, then Items with one child per item named by its XName.
			// Load matches children by name, so their order does not matter.
			xe.Add(MatrixF.GetData(Transform, "Transform"));
			xe.Add(xelist);

			// The loop casts each item to CADObject, and any other ICADObject throws
			// InvalidCastException.
			foreach (CADObject item in items) {
				var xe1 = new XElement(item.XName);

				item.Save(xe1);

				xelist.Add(xe1);
			}
		}

		/// <summary>
		/// 加载XML文件中的数据值
		/// </summary>
		public override void Load(XElement xe)
		{
			base.Load(xe);

			// Unknown child elements are skipped. A missing Transform element keeps the current
			// transform.
			foreach (var xe1 in xe.Elements()) {
				switch (xe1.Name.LocalName) {
					default: break;
					case "Items": {
						// An Items element replaces the current items instead of appending to
						// them. Without one, the items are kept.
						Clear();

						foreach (var xe2 in xe1.Elements()) {
							// Children are built by CreateFromXml and added in document order.
							var item = CreateFromXml(xe2);

							this.AddItem(item);
						}
					}
					break;
					case "Transform": {
						Transform = MatrixF.LoadData(xe1);
					}
					break;
				}
			}
		}

		#endregion
		#region ICADVertex

		/// <summary>
		/// 按照距离计算点位
		/// </summary>
		/// <param name="dist">距离比：范围0f -> 1f</param>
		public override PointF GetPointOfDist(double dist)
		{
			// A group has no path of its own: no point by distance, and the X and Y queries below
			// yield nothing.
			return default;
		}

		/// <summary>
		/// 返回X坐标上的点位集合
		/// </summary>
		/// <param name="x">X坐标</param>
		public override IEnumerable<PointF> GetPointsOfX(float x)
		{
			yield break;
		}

		/// <summary>
		/// 返回Y坐标上的点位集合
		/// </summary>
		/// <param name="y">Y坐标</param>
		public override IEnumerable<PointF> GetPointsOfY(float y)
		{
			yield break;
		}

		#endregion
		#region CollectionChanged

		/// <summary>
		/// 集合发生变更事件
		/// </summary>
		public event NotifyCollectionChangedEventHandler CollectionChanged;

		#endregion
	}

	#endregion
	#region CADTransformGroupCollection

	/// <summary>
	/// 图形变换组列表
	/// </summary>
	public class CADTransformGroupCollection :
		CADObject,
		ICADTransformGroupCollection
	{
		#region CreateTM

		/// <summary>
		/// 默认构造函数
		/// </summary>
		public CADTransformGroupCollection()
		{
		}

		/// <summary>
		/// 初始化构造函数：由数组初始化
		/// </summary>
		/// <param name="_groups">图元集合</param>
		public CADTransformGroupCollection(
			IEnumerable<ICADTransformGroup> _groups)
		{
			// Each group goes through Add, raising one CollectionChanged Add per group.
			foreach (var item in _groups) {
				Add(item);
			}
		}

		#endregion
		#region ICADTransformGroupCollection

		/// <summary>
		/// 返回图组集合
		/// </summary>
		public IList<ICADTransformGroup> Groups => groups;

		#endregion
		#region IShape

		/// <summary>
		/// 图形名称
		/// </summary>
		public override string Name => Draverio.Common.Properties.Resources.MC_Array;

		#endregion
		#region ICADLoadAndSave

		/// <summary>
		/// 实体XML类型名称
		/// </summary>
		public override string XName => "TransformGroupCollection";

		#endregion
		#region ICADVertex

		/// <summary>
		/// 开始点位
		/// </summary>
		public override PointF StartPoint
		{
			// Start values come from the first group and end values from the last. With no groups,
			// the getters give default values and the setters do nothing.
			get => groups.FirstOrDefault()?.StartPoint ?? default;
			set
			{
				var g = groups.FirstOrDefault();

				if (g != null) {
					g.StartPoint = value;
				}
			}
		}

		/// <summary>
		/// 结束点位
		/// </summary>
		public override PointF EndPoint
		{
			get => groups.LastOrDefault()?.EndPoint ?? default;
			set
			{
				var g = groups.LastOrDefault();

				if (g != null) {
					g.EndPoint = value;
				}
			}
		}

		/// <summary>
		/// 开始点位方向：核心控制点方向
		/// </summary>
		public override VectorF StartDirection
		{
			get => groups.FirstOrDefault()?.StartDirection ?? default;
			set
			{
				var g = groups.FirstOrDefault();

				if (g != null) {
					g.StartDirection = value;
				}
			}
		}

		/// <summary>
		/// 结束点位方向：核心控制点方向
		/// </summary>
		public override VectorF EndDirection
		{
			get => groups.LastOrDefault()?.EndDirection ?? default;
			set
			{
				var g = groups.LastOrDefault();

				if (g != null) {
					g.EndDirection = value;
				}
			}
		}

		#endregion
		#region Impl


		/// <summary>
		/// 图元集合
		/// </summary>
		private List<ICADTransformGroup> groups = new List<ICADTransformGroup>();

		/// <summary>
		/// 图形长度
		/// </summary>
		public override double Length => 0;

		/// <summary>
		/// 图形边界范围
		/// </summary>
		public override RectF Bounds => RectF.Empty;

		#endregion
		#region IQList

		/// <summary>
		/// 返回集合的长度
		/// </summary>
		public int Count => groups.Count();

		/// <summary>
		/// 索引获取图元项
		/// </summary>
		/// <param name="id">索引位置</param>
		/// <returns>图组，索引越界时为空</returns>
		public ICADTransformGroup this[int id] => id >= 0 && id < Count ? groups[id] : null;

		#endregion
		#region Virtual

		/// <summary>
		/// 释放内存
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();

			//释放资源
			groups.Clear();
		}

		#endregion
		#region ICADTransformGroupList

		/// <summary>
		/// 新增一个图元
		/// </summary>
		/// <param name="group">图组</param>
		public void Add(ICADTransformGroup group)
		{
			groups.Add(group);

			// Count − 1 after adding is the new group's position. With 2 groups before the call,
			// the index reported is 2.
			CollectionChanged?.Invoke(
				this,
				new NotifyCollectionChangedEventArgs(
					NotifyCollectionChangedAction.Add,
					group,
					groups.Count() - 1));
		}

		/// <summary>
		/// 删除集合最后一项
		/// </summary>
		public void RemoveLast()
		{
			var last = groups.LastOrDefault();

			// An empty collection returns without raising an event.
			if (last == null) {
				return;
			}

			groups.RemoveAt(groups.Count() - 1);

			// After removal, Count equals the removed group's old position, so it serves as the
			// event index. Removing from 3 groups reports index 2.
			CollectionChanged?.Invoke(
				this,
				new NotifyCollectionChangedEventArgs(
					NotifyCollectionChangedAction.Remove,
					last,
					groups.Count()));
		}

		/// <summary>
		/// 清空集合
		/// </summary>
		public void Clear()
		{
			// The snapshot is kept so the Remove event lists every cleared group from index 0.
			var list = groups.ToList();

			groups.Clear();

			CollectionChanged?.Invoke(
				this,
				new NotifyCollectionChangedEventArgs(
					NotifyCollectionChangedAction.Remove,
					list,
					0));
		}

		#endregion
		#region Core

		/// <summary>
		/// 克隆图形方法：由派生类型负责
		/// </summary>
		public override ICADObject Clone()
		{
			var res = new CADTransformGroupCollection();

			res.Load(this);

			return res;
		}

		/// <summary>
		/// 核心克隆拷贝方法：克隆数据和链接
		/// </summary>
		public override void Load(ICADObject that)
		{
			base.Load(that);

			if (that is ICADTransformGroupCollection that1) {
				// Groups are appended to the existing ones. Clone starts from an empty collection,
				// so it gets copies only.
				Load(that1, 0, that1.Count);
			}
		}

		/// <summary>
		/// 核心克隆拷贝方法：克隆数据和链接
		/// </summary>
		public void Load(ICADTransformGroupCollection that, int start, int count)
		{
			for (int c = start; c < start + count; ++c) {
				// The indexer returns null outside 0 to Count − 1, so an out-of-range start or
				// count throws here. Each group is cloned, so no group object is shared.
				this.Add((that[c].Clone() as ICADTransformGroup));
			}
		}

		/// <summary>
		/// 保存数据值到XML元素
		/// </summary>
		public override void Save(XElement xe)
		{
			base.Save(xe);

			// Groups are written directly under xe with no wrapper element, which is the layout
			// Load reads back. Every group must be a CADTransformGroup, or this loop throws
			// InvalidCastException.
			foreach (CADTransformGroup item in groups) {
				var xe1 = new XElement(item.XName);

				item.Save(xe1);

				xe.Add(xe1);
			}
		}

		/// <summary>
		/// 加载XML文件中的数据值
		/// </summary>
		public override void Load(XElement xe)
		{
			base.Load(xe);

			// Loading always replaces the current groups, even when xe has no children.
			Clear();

			foreach (var xe1 in xe.Elements()) {
				var obj = CreateFromXml(xe1);
				// Children that do not build a CADTransformGroup are dropped.
				if (obj is CADTransformGroup tg) {
					this.Add(tg);
				}
			}
		}

		#endregion
		#region ICADVertex

		/// <summary>
		/// 按照距离计算点位
		/// </summary>
		/// <param name="dist">距离比：范围0f -> 1f</param>
		public override PointF GetPointOfDist(double dist)
		{
			return default;
		}

		/// <summary>
		/// 返回X坐标上的点位集合
		/// </summary>
		/// <param name="x">X坐标</param>
		public override IEnumerable<PointF> GetPointsOfX(float x)
		{
			yield break;
		}

		/// <summary>
		/// 返回Y坐标上的点位集合
		/// </summary>
		/// <param name="y">Y坐标</param>
		public override IEnumerable<PointF> GetPointsOfY(float y)
		{
			yield break;
		}

		#endregion
		#region CollectionChanged

		/// <summary>
		/// 集合发生变更事件
		/// </summary>
		public event NotifyCollectionChangedEventHandler CollectionChanged;

		#endregion
	}

	#endregion
}
