/*
 * Wraps each value of Enum_IExModUnitTypeDevice in an object that carries the enum value and a
 * client flag, and keeps a ready-made list holding one wrapper per enum value.
 */
using Draverio.Common.Params;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Params
{
    /// <summary>
    /// 扩展模块类型。
    /// </summary>
    public class ExModUnitTypeDevice : IExModUnitTypeDevice
    {
        /// <summary>
        /// Built once when the type is first used, by enumerating every enum value; each entry gets
        /// the default client flag of false.
        /// </summary>
        public static readonly List<ExModUnitTypeDevice> List = Enum.GetValues(typeof(Enum_IExModUnitTypeDevice))
            .Cast<Enum_IExModUnitTypeDevice>()
            .Select(o => new ExModUnitTypeDevice(o))
            .ToList();

        private Enum_IExModUnitTypeDevice e;
        private bool isclient;

        public ExModUnitTypeDevice(Enum_IExModUnitTypeDevice _e, bool _isclient = false)
        {
            this.e = _e;
            this.isclient = _isclient;
        }

        public override string ToString() => e.ToString();

        public Enum_IExModUnitTypeDevice E => e;

        public bool IsClient => isclient;
    }
}
