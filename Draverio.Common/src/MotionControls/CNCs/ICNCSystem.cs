/*
 * Declares a project's CNC system: its configuration and two G-code file collections, local and
 * remote. Each collection is offered as a count, an enumeration, a lookup by id and a
 * collection-changed event, so views can follow additions and removals.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Draverio.Common.MotionControls.GCode;

namespace Draverio.Common.MotionControls.CNCs
{
  public interface ICNCSystem : IDisposable
  {
    #region [Property]
    IProjectMC Parent { get; }
    ICNCConfig Config { get; }

    #region [GCodeFile]
    Int32 GFileCount { get; }
    IEnumerable<IGFile> GFiles { get; }
    IGFile GetGFile(Int32 id);
    event NotifyCollectionChangedEventHandler GFilesChanged;
    #endregion

    #region [GCodeeRemoteFile]
    Int32 GRemoteFileCount { get; }
    IEnumerable<IGRemoteFile> GRemoteFiles { get; }
    IGRemoteFile GetGRemoteFile(Int32 id);
    event NotifyCollectionChangedEventHandler GRemoteFilesChanged;
    #endregion
    #endregion
  }
}
