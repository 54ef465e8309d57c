/*
 * Declares the contracts for a plane system that belongs to a project. The system has an ID, an
 * enabled flag, lists of unit and overflow kinds, one chosen unit and one chosen overflow, and two
 * axes whose Parent points back to it. Each axis exposes six ladder values. The system is saved to
 * and loaded from project data, and it can be cloned or loaded from another system.
 */
using Draverio.Common.Comm.Datas;
using Draverio.Common.Programs.Ladders;
using System.Collections.Generic;
namespace Draverio.Common.Programs.Planes
{
    /// <summary>
    /// 移動軸。
    /// </summary>
    public interface IPlaneAxis
    {
        IPlaneSystem Parent { get; }
        ILadVal Pls { get; }
        ILadVal Dir { get; }
        ILadVal Wei { get; }
        ILadVal Lim { get; }
        ILadVal Clm { get; }
        ILadVal Itv { get; }
    }
    /// <summary>
    /// 移動軸溢位。
    /// </summary>
    public interface IPlaneOverflow
    {
        Enum_IPlaneOverflow E { get; }
    }
    /// <summary>
    /// 移動系統。
    /// </summary>
    public interface IPlaneSystem
    {
        IProject Parent { get; }

        int ID { get; }
        int PlsId { get; set; }
        bool IsEnabled { get; set; }
        IList<IPlaneUnit> UnitList { get; }
        IList<IPlaneOverflow> OverflowList { get; }

        /// <summary>
        /// Unit and Overflow can be set, while UnitList and OverflowList are get-only lists of the
        /// same element types.
        /// </summary>
        IPlaneUnit Unit { get; set; }
        IPlaneOverflow Overflow { get; set; }

        IPlaneAxis X { get; }
        IPlaneAxis Y { get; }

        bool IsHmi { get; set; }
        ILadVal Hmi { get; }

        void Save(ICommProjectData data);
        void Load(ICommProjectData data);

        IPlaneSystem Clone();
        void Load(IPlaneSystem _that);
        /// <summary>
        /// Returns a bool and hands back a message through error.
        /// </summary>
        bool Assert(out string error);
    }
    /// <summary>
    /// 移動單元。
    /// </summary>
    public interface IPlaneUnit
    {
        Enum_IPlaneUnit E { get; }
    }
}
