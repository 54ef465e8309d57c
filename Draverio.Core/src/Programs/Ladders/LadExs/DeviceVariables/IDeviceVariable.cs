using System.Collections.Generic;

using Draverio.Common.Programs.Ladders;
using Draverio.Common.UI.TreeViews;

namespace Draverio.Core.Programs.Ladders.LadExs.DeviceVariables
{
    /// <summary>
    /// An extension instruction's data that shows as a variable in the project's device-variable
    /// trees.
    /// </summary>
    public interface IDeviceVariable
    {
        /// <summary>
        /// Adds this variable's node under the tree folder.
        /// </summary>
        void CreateInTree(MTreeCore tree);
    }

    public static class DeviceVariableExtensions
    {
        /// <summary>
        /// The device variables of a program: the extension data of its units, net by net, that
        /// are device variables.
        /// </summary>
        public static IEnumerable<IDeviceVariable> ForeachDeviceVariable(this ILad lad)
        {
            for (int i = 0; i < lad.Count; i++)
            {
                foreach (var unit in lad[i].GetAll())
                {
                    if (unit?.Ex is IDeviceVariable dv)
                        yield return dv;
                }
            }
        }
    }
}
