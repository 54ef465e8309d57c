/*
 * Declares a G-code block that is itself a list of G-code objects. It has head and tail IGO
 * markers, a list of int indices, and an Archive call.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Draverio.Common.Collection;
using Draverio.Common.MessageBoxs;
using Draverio.Common.MotionControls.CNCs;
namespace Draverio.Common.MotionControls.GCode
{
  public interface IGBlock : IGObject, IEquatable<IGObject>, IDisposable, IQList<IGObject>
  {
    IGO Head { get; }
    IGO Tail { get; }
    IList<Int32> SpIndics { get; }
    void Archive();
  }
}
