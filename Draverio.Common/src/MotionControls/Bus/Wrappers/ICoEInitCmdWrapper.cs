/*
 * Declares an editable CoE init command: the state transitions it applies to, object index and
 * subindex, data bytes and a comment. Read-only strings give the display forms.
 * RaisePropertyChanged lets callers fire a change notice by property name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Draverio.Common.MotionControls.Parser.ESI.Base;

namespace Draverio.Common.MotionControls.Bus.Wrappers
{
  public interface ICoEInitCmdWrapper : IDisposable, INotifyPropertyChanged
  {
    // Transition "PS" "SO"
    IList<Transition> Transitions { get; }
    // [Index]
    HexDecValue Index { get; set; }
    // [SubIndex]
    HexDecValue SubIndex { get; set; }
    // [Data]
    HexData Data { get; set; }   // 16バイトまで。
    // [Comment]
    string Comment { get; set; }

    string ShowTransition { get; }
    string Protocol { get; }
    string ShowIndex { get; }
    string ShowData { get; }
    void RaisePropertyChanged(string propname);
  }
}
