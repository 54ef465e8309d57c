/*
 * Wraps each Enum_IOModelType value in a shared instance and sorts it into an IOModelTypeGroup:
 * axes, encoder signals, limits, homes and general control signals, with every other value falling
 * to Unknown. GetGroup returns the shared group instances from IOModelTypeGroup.Get rather than
 * new objects.
 */
using Draverio.Common.MotionControls.Hardwares;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.MotionControls.Hardwares
{
    public class IOModelType : IIOModelType
    {
        public static readonly List<IOModelType> List = Enum.GetValues(typeof(Enum_IOModelType)).Cast<Enum_IOModelType>()
            .Select(e => new IOModelType(e)).ToList();

        /// <summary>
        /// Indexes List by the enum's numeric value, so it returns the matching wrapper only while
        /// the enum values run 0, 1, 2 and so on without gaps. A value past the end throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static IOModelType Get(Enum_IOModelType _e) => List[(int)_e];

        private Enum_IOModelType e;
        public IOModelType(Enum_IOModelType _e)
        {
            e = _e;
        }

        public Enum_IOModelType E => e;

        public IIOModelTypeGroup GetGroup()
        {
            switch (e)
            {
                case Enum_IOModelType.X:
                case Enum_IOModelType.Y:
                case Enum_IOModelType.Z:
                    return IOModelTypeGroup.Get(Enum_IOModelTypeGroup.Axis);
                case Enum_IOModelType.ExternalPulse:
                case Enum_IOModelType.EncoderPulse:
                case Enum_IOModelType.EncoderDirection:
                    return IOModelTypeGroup.Get(Enum_IOModelTypeGroup.Encoder);
                case Enum_IOModelType.XyzLimitPositiveInput:
                case Enum_IOModelType.XyzLimitPositiveEncoder:
                case Enum_IOModelType.XyzLimitNegetiveInput:
                    return IOModelTypeGroup.Get(Enum_IOModelTypeGroup.Limit);
                case Enum_IOModelType.HomeX:
                case Enum_IOModelType.HomeY:
                case Enum_IOModelType.HomeZ:
                    return IOModelTypeGroup.Get(Enum_IOModelTypeGroup.Home);
                case Enum_IOModelType.Emergency:
                case Enum_IOModelType.Abeyance:
                case Enum_IOModelType.Reset:
                case Enum_IOModelType.HoldPanel:
                case Enum_IOModelType.CycleStop:
                case Enum_IOModelType.FeedStop:
                    return IOModelTypeGroup.Get(Enum_IOModelTypeGroup.GeneralSignal);
                // Any value not listed above maps to Unknown, so a new enum member needs a case
                // here to join a group.
                default:
                    return IOModelTypeGroup.Get(Enum_IOModelTypeGroup.Unknown);
            }
        }
    }
}
