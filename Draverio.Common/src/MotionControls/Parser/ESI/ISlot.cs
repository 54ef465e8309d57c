/*
 * Describes a slot: an optional SlotGroup, MinInstances and MaxInstances as HexDecValue, names,
 * icon, and the module identities and IModuleClass entries it lists; ModuleIdents share the
 * HexDecValue type of IModule.ModuleIdent.
 */
using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Media;

#pragma warning disable CS1591
namespace Draverio.Common.MotionControls.Parser.ESI
{
    /// <summary>
    /// aka Slot, Slots, SlotType
    /// </summary>
    public interface ISlot : IDisposable, ICloneable
    {
        HexDecValue? SlotGroup { get; }

        HexDecValue MinInstances { get; }

        HexDecValue MaxInstances { get; }

        IList<NameType> Names { get; }

        IList<HexDecValue> ModuleIdents { get; }

        IList<IModuleClass> ModuleClasses { get; }

        ImageSource Icon { get; }

    }
}
#pragma warning restore
