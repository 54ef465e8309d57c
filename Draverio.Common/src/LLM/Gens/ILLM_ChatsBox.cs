/*
 * A chat box that supplies two WPF Geometry icons and one call with no arguments and no result.
 */
using System.Net.Http;
using Draverio.Common.Mains;

namespace Draverio.Common.LLM.Gens
  {
  public interface ILLM_ChatsBox
    {
    System.Windows.Media.Geometry DrawIcon_DeepThinking();
    System.Windows.Media.Geometry DrawIcon_Agent();

    void MDVReaderSpeedMax();
    }
  }
