namespace Draverio.View.Programs.FuncBlocks.Completes
{
	// 事件
	// 代码补全相关事件
	// 2024/7/11
	/// <summary>
	/// 文本编辑区(FoldedCodeEditor).TextArea的代码补全选择事件
	/// </summary>
	/// <param name="sender">文本编辑区(FoldedCodeEditor).TextArea</param>
	/// <param name="e">事件参数</param>
	public delegate void CodeCompleteEventHandler(object sender, CodeCompleteEventArgs e);

}
