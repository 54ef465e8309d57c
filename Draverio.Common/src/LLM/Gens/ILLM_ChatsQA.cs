/*
 * One question-answer item with settable question, answer and agent that notifies on change, plus
 * a one-member wrapper over the task-kind enum that ILLM_ChatsCore.GetAITodos_OnCProgram returns
 * as a sequence.
 */
using System;
using System.ComponentModel;
using Draverio.Common.LLM.Agents;

namespace Draverio.Common.LLM.Gens
  {
  public interface ILLM_ChatsQA : INotifyPropertyChanged, IDisposable
    {
    string Question { get; set; }
    string Answer { get; set; }
    ILLM_Agent Agent { get; set; }
    }

  public interface ILLM_WhatCanIDo
    {
    Enum_LLM_WhatCanIDo E { get; }
    }

  /// <summary>
  /// GenerateILProgram is 0 and values follow declaration order up to AnswerText at 9.
  /// </summary>
  public enum Enum_LLM_WhatCanIDo
    {
    GenerateILProgram,
    ModifyILProgram,
    FixErrorInNetworks,
    FixErrorInLadders,
    GenerateValueComments,
    GenerateCProgram,
    ModifyCProgram,
    FixErrorInCPrograms,
    GenerateCComments,
    AnswerText,
    }
  }
