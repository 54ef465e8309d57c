namespace Draverio.LLM.MarkDown
{
    /// <summary>
    /// 标题输出事件
    /// </summary>
    /// <param name="sender">AI 批处理</param>
    /// <param name="e">参数</param>
    public delegate void LLM_MD_HeadlineEventHandler(object sender, LLM_MD_HeadlineEventArgs e);
}
