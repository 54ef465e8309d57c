using Draverio.Common.MotionControls;
using Draverio.Common.MotionControls.Bus;
using Draverio.Common.MotionControls.CNCs;
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.MotionControls.Hardwares;
using Draverio.Common.MotionControls.LadderAxis;
using Draverio.Common.MotionControls.Performances;
using Draverio.Common.MotionControls.PowerOffs;
using Draverio.Common.Files;
using System;
using System.Runtime.Serialization;

namespace Draverio.Common
{
    /// <summary>
    /// 項目工程。
    /// </summary>
    public interface IProjectMC : IDisposable
    {
        /// <summary>
        /// コアを取得します。
        /// </summary>
        IProject Parent { get; }

        /// <summary>
        /// 制御ボックス情報を取得します。
        /// </summary>
        IControllerInfo ControllerInfo { get; }

        /// <summary>
        /// シーケンス制御を取得します。
        /// </summary>
        ILadderAxisCollection LAC { get; }

        /// <summary>
        /// 停電情報を取得します。
        /// </summary>
        IPowerOffCollection POC { get; }

        /// <summary>
        /// PLCバス情報を取得します。
        /// </summary>
        ILocalBusConfig LBC { get; }

        /// <summary>
        /// ハードウェアコンフィグを取得します。
        /// </summary>
        IHardwareConfig HWC { get; }

        /// <summary>
        /// パフォーマンスコンフィグを取得します。
        /// </summary>
        IPerformanceConfig PFC { get; }

        /// <summary>
        /// NC情報を取得します。
        /// </summary>
        ICNCSystem CNC { get; }

        /// <summary>
        /// GCコードを取得します。
        /// </summary>
        IGCodeCollection GCC { get; }

        /// <summary>
        /// IOパラメータを取得します。
        /// </summary>
        IIOMappedAssigned IOMA { get; }

        /// <summary>
        /// システム情報ハンドルを取得します。
        /// </summary>
        /// <returns>情報ハンドル。</returns>
        IMCSystemConfigHandle GetSystemConfigHandle();

        /// <summary>
        /// Save writes the project's settings into the serialization info, and Load reads them
        /// back. The two must stay symmetric, because whatever Save writes is all that Load can
        /// restore.
        /// </summary>
        void Save(SerializationInfo info);
        /// <summary>
        /// Load is the counterpart of Save and should read back exactly the entries Save writes.
        /// </summary>
        void Load(SerializationInfo info);
        /// <summary>
        /// The program's save (Project.Save(ProjectHeader)): what Save(info) writes, into the file.
        /// </summary>
        void Save(ProjectHeader header);
        /// <summary>
        /// The program's load (Project.Load(ProjectHeader)): what Save(header) wrote.
        /// </summary>
        void Load(ProjectHeader header);
    }
}
