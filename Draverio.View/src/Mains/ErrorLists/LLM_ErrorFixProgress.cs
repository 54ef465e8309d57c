/*
 * Tracks how many LLM fix questions have been answered, and ends the project progress once all are
 * answered. FixError raises QA_Total and QA_End raises QA_Done. End also waits until all answer
 * streams are finished and no active view is still applying AI changes.
 */
using System.Windows.Threading;
using Draverio.Common;
using Draverio.Common.LLM.Gens;
using Draverio.View.Programs.FuncBlocks;
using Draverio.View.Programs.Ladders;

namespace Draverio.View.Mains.ErrorLists {
	public class LLM_ErrorFixProgress : ILLM_ErrorFixProgress ,IProjectProgress ,ILLM_Tag_QAEndListener {

		#region プロパティ
		private int qa_total;
		private int qa_done;

		public int QA_Total {
			get => qa_total;
			set => qa_total = value;
		}

		public int QA_Done {
			get => qa_done;
			set => qa_done = value;
		}
		#endregion

		#region 関数
		public override string ToString() {
			return Draverio.Common.Properties.Resources.LLM_ErrorFixing;
		}

		/// <summary>
		/// Percent complete. For example, 3 of 4 gives 75. A total of zero or less gives 0 to avoid
		/// dividing by zero.
		/// </summary>
		public double GetValue() {
			if(QA_Total <= 0) {
				return 0;
			}
			return ( ( double ) QA_Done ) * 100 / QA_Total;
		}

		/// <summary>
		/// Counts one finished answer and tries to end when the count reaches the total.
		/// </summary>
		public void QA_End(ILLM_ChatsCore chats , ILLM_ChatsQA qa) {
			if(++QA_Done >= QA_Total) {
				End();
			}
		}

		public void End() {
			Draverio.Core.Project pro = App.MC.Pro as Draverio.Core.Project;
			if(pro == null) {
				return;
			}
			// Does nothing unless this object is still the project's current progress.
			if(pro.Progress != this) {
				return;
			}
			if(QA_Done < QA_Total) {
				return;
			}
			Draverio.LLM.Gens.LLM_ChatsCore chats = App.MC.GetAIChats() as Draverio.LLM.Gens.LLM_ChatsCore;
			if(chats == null) {
				return;
			}
			// Any answer stream that has not reached its end means output is still coming in.
			for(int i = chats.QAs.Count - 1;i >= 0;i--) {
				Draverio.LLM.Gens.LLM_ChatsQA qa = chats.QAs[i];
				if(qa.AnswerStream != null && !qa.AnswerStream.EndOfLines) {
					return;
				}
			}
			// Dispatcher.Invoke runs each IsAIActiving check synchronously on that view's own
			// thread.
			LadView ladview = App.LV.ActivedItem as LadView;
			if(ladview != null) {
				if(ladview.Dispatcher.Invoke(() => ladview.IsAIActiving())) {
					return;
				}
			}
			FuncBlockEditor fbkview = App.FV.ActivedItem as FuncBlockEditor;
			if(fbkview != null) {
				if(fbkview.Dispatcher.Invoke(() => fbkview.IsAIActiving())) {
					return;
				}
			}
			App.MW.DispatcherInvoke(() => {
				pro.EndProgress();
			});
		}
		#endregion
	}
}
