/*
 * A progress object that also receives the end of a QA exchange and has an End call, plus separate
 * begin and end listeners that get both the chat list and the QA item.
 */
using Draverio.Common.Mains;
using System.Net.Http;

namespace Draverio.Common.LLM.Gens
  {
  public interface ILLM_ErrorFixProgress : IProjectProgress, ILLM_Tag_QAEndListener
    {
    void End();
    }

  public interface ILLM_Tag_QABeginListener
    {
    void QA_Begin(ILLM_ChatsCore chats, ILLM_ChatsQA qa);
    }

  public interface ILLM_Tag_QAEndListener
    {
    void QA_End(ILLM_ChatsCore chats, ILLM_ChatsQA qa);
    }
  }
