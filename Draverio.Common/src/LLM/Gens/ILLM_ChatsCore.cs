/*
 * A chat history, kept as an observable, disposable list of question-answer items, with a
 * real-time flag, an abort call and a query for C-program tasks.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Draverio.Common.Collection;
using Draverio.Common.LLM.Agents;
using Draverio.Common.LLM.Models;
using Draverio.Common.Mains;

namespace Draverio.Common.LLM.Gens
  {
  public interface ILLM_ChatsCore : IQObserveList<ILLM_ChatsQA>, IDisposable
    {
    bool IsRealTimeGenerated { get; set; }

    void Add(ILLM_ChatsQA qa);

    void AbortQA();

    IEnumerable<ILLM_WhatCanIDo> GetAITodos_OnCProgram();
    }
  }
