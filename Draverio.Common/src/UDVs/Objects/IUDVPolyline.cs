/*
 * Declares a polyline shape as an observable list of IUDVPoint vertices, edited through Clear,
 * Add, Remove and Replace by index.
 */
using System.Windows;
using Draverio.Common.Collection;

namespace Draverio.Common.UDVs.Objects
{
	/// <summary>
	/// 多段线。
	/// </summary>
	public interface IUDVPolyline : IUDVShape, IQObserveList<IUDVPoint>
	{
        void Clear();
        void Add(IUDVPoint p);
        void Remove(IUDVPoint p);
        void Replace(int i, IUDVPoint p);
	}

}
