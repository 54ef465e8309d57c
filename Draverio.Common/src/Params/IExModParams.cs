/*
 * Declares the project-level collection of extension module units as an IQList of IExModUnit.
 * IProjectParams owns it through Parent, and it is disposable and raises change notifications.
 * Plugins, ExistCount and ExistPluginsCount are read-only to callers, and CAN exposes an ICANModel
 * whose PLCModuleParams points back to this type.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.CAN;
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Params
{
    public interface IExModParams : IQList<IExModUnit>, IDisposable, INotifyPropertyChanged
    {
        IProjectParams Parent { get; set; }

        bool IsValid { get; }
        bool IsPluginValid { get; }

        bool IsUsed { get; set; }

        bool IsMini { get; }
        bool IsCAN { get; }
        bool HasMiniIO { get; }

        int ExistCount { get; }
        int ExistPluginsCount { get; }

        IEnumerable<IExModUnit> Plugins { get; }

        ICANModel CAN { get; }

        /// <summary>
        /// This is the only member here that needs an IValSystem, which it takes to build register
        /// information.
        /// </summary>
        void GenerateRegisterInfos(IValSystem vs);

        void MoveForward(IExModUnit unit);
        void MoveBackward(IExModUnit unit);

        bool AutoDistriCANNodes { get; set; }

        void UpdateExModUnit();

    }
}
