/*
 * Collects compiler errors for function blocks and sends them to the AI chat as one fix request.
 * SetErrors groups the items by block, and FixError then builds a GCC-style message. It queues the
 * question with the given progress and raises its QA_Total.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draverio.Common;
using Draverio.Common.LLM.Gens;
using Draverio.Common.Mains.ErrorLists;
using Draverio.Common.Programs;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.LLM.Gens;
using Draverio.View.Programs.FuncBlocks;
using Draverio.View.Programs.Ladders;

namespace Draverio.View.Mains.ErrorLists {
	public class LLM_ErrorInFbk {

		#region 定数
		public const string Format_GCC_Error = "{0}.c:{1}:{2}: error: {3}";
		public const string Format_GCC_Warning = "{0}.c:{1}:{2}: warning: {3}";
		#endregion

		#region フィールド
		/// <summary>
		/// Grouped by owning block and rebuilt on every SetErrors call.
		/// </summary>
		private readonly Dictionary<IFuncBlock , List<IErrorItem>> errors = new Dictionary<IFuncBlock , List<IErrorItem>>();
		private bool isdeepthinking;
		private LLM_ErrorFixProgress progress;
		#endregion

		#region プロパティ
		public IDictionary<IFuncBlock , List<IErrorItem>> Errors {
			get => errors;
		}

		public bool IsDeepThinking {
			get => isdeepthinking;
			set => isdeepthinking = value;
		}

		public LLM_ErrorFixProgress Progress {
			get => progress;
			set => progress = value;
		}
		#endregion

		#region 関数
		public void Clear() {
			errors.Clear();
		}

		/// <summary>
		/// Clears the old grouping first. Items without a Fbk are skipped, and items for the same
		/// block are kept in their input order.
		/// </summary>
		public void SetErrors(IEnumerable<IErrorItem> error_enums) {
			errors.Clear();
			foreach(IErrorItem _err in error_enums) {
				if(_err.Fbk == null) {
					continue;
				}
				if(!errors.TryGetValue(_err.Fbk , out List<IErrorItem> _ls)) {
					errors[_err.Fbk] = _ls = new List<IErrorItem>();
				}
				_ls.Add(_err);
			}
		}

		/// <summary>
		/// Only blocks in fbks that have at least one stored error are included. Returns false when
		/// none are left or no chat core is available, and true once the question has been queued.
		/// </summary>
		public bool FixError(IList<IFuncBlock> fbks) {
			Draverio.LLM.Gens.LLM_FixErrorInCPrograms _wci = new Draverio.LLM.Gens.LLM_FixErrorInCPrograms();
			foreach(IFuncBlock fbk in fbks) {
				if(errors.TryGetValue(fbk, out List<IErrorItem> _errs)) {
					if(_errs == null || _errs.Count == 0) {
						continue;
					}
					_wci.Errors[fbk] = _errs.ToList();
				}
			}
			if(_wci.Errors.Count == 0) {
				return false;
			}
			LLM_ChatsCore chats = App.MC.GetAIChats() as LLM_ChatsCore;
			if(chats == null) {
				return false;
			}
			// All requested blocks go to the chat context, not only those with errors.
			var qas = chats.CreateAssistantQA_OnlyFuncBlocks(fbks, _wci);
			ILLM_ChatsQA[] reaction_qas_array = null;
			if(qas != null) {
				reaction_qas_array = qas.ToArray();
			}
			// Each block gets a localized heading with its name, followed by one GCC-style line
			// per error.
			StringBuilder msg = new StringBuilder();
			foreach(KeyValuePair<IFuncBlock , List<IErrorItem>> _kvp in _wci.Errors) {
				IFuncBlock fbk = _kvp.Key;
				List<IErrorItem> _cur = _kvp.Value;
				msg.AppendFormat(
					Draverio.Common.Properties.Resources.LLM_ErrorInCProgram_0Name,
					fbk.Name
				);
				msg.AppendLine();
				foreach(IErrorItem _err in _cur) {
					AppendGCCFormat(msg , _err , fbk);
				}
			}
			string msg_str = msg.ToString();
			App.MC.QAAsync(
				chats ,
				msg_str ,
				_wci ,
				IsDeepThinking ,
				reaction_qas_array ,
				progress
			);
			App.MW.MainTab.Item_Show(chats);
			// Counts this request so QA_End knows how many answers to wait for.
			if(progress != null) {
				progress.QA_Total++;
			}
			return true;
		}

		protected void AppendGCCFormat(StringBuilder sb , IErrorItem err , IFuncBlock fbk) {
			sb.AppendFormat(
				err.IsWarning ? Format_GCC_Warning : Format_GCC_Error ,
				fbk.Name ,
				err.Line ,
				err.Column ,
				err.Message
			);
			sb.AppendLine();
		}
		#endregion
	}
}
