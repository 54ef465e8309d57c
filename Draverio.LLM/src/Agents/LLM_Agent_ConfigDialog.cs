/*
 * Presents a dialog that chains three selections: setting ProviderList settles Provider, a
 * Provider change rebuilds ModelList from that provider, and a ModelList change settles Model.
 * AgentIdList and AgentId follow the same keep-or-pick-first rule but stand apart from that chain.
 * Each list callback keeps the current selection when the new list still contains it, otherwise
 * selects the first entry, or null when the list is empty. Button clicks are forwarded as the Yes
 * and No events with the dialog as sender. Dispose nulls every property in an order that stops the
 * callbacks from rebuilding anything.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Collection;
using Draverio.Common.Dialogs;
using Draverio.Common.LLM.Agents;
using Draverio.Common.LLM.Models;

namespace Draverio.LLM.Agents
{
    /// <summary>
    /// LLM Agent 配置对话框
    /// </summary>
    public partial class LLM_Agent_ConfigDialog : UserControl, IDialog, System.IDisposable
    {
        /// <summary>
        /// Provider 列表
        /// </summary>
        public static readonly DependencyProperty ProviderListProperty =
            DependencyProperty.Register(
                nameof(ProviderList),
                typeof(IList<ILLM_Provider>),
                typeof(LLM_Agent_ConfigDialog),
                new PropertyMetadata(
                    new ILLM_Provider[0],
                    new PropertyChangedCallback(OnPropertyChanged_ProviderList)));

        /// <summary>
        /// 响应属性设置事件，此方法检查属性设置是否有效
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_ProviderList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The instance check routes the static WPF callback to this dialog's own handler; a
            // callback raised for any other DependencyObject is ignored.
            if (d is LLM_Agent_ConfigDialog config)
                config.OnProviderListChanged(e);
        }

        /// <summary>
        /// 响应属性设置事件，如果传入的 Provider 不在列表中，便设置为 ProviderList 第一个
        /// </summary>
        /// <param name="e"></param>
        private void OnProviderListChanged(DependencyPropertyChangedEventArgs e)
        {
            // A null list, as Dispose assigns, leaves Provider as it is, so clearing the list
            // never changes the selection by itself.
            if (ProviderList == null)
                return;

            // Keeps the user's selection when the new list still holds the same provider, so
            // refreshing the list with the current entry included does not reset the chosen model.
            if (Provider != null && ProviderList.Contains(Provider))
                return;

            // FirstOrDefault yields null for an empty list, so Provider becomes null; for example,
            // list [A, B] with current Provider C gives A. Assigning Provider here runs
            // OnProviderChanged in turn, so ModelList is rebuilt in the same call.
            Provider = ProviderList.FirstOrDefault();
        }

        /// <summary>
        /// Provider 列表
        /// </summary>
        public IList<ILLM_Provider> ProviderList {
            get {
                return (IList<ILLM_Provider>)GetValue(ProviderListProperty);
            }
            set {
                SetValue(ProviderListProperty, value);
            }
        }

        /// <summary>
        /// Provider 属性
        /// </summary>
        public static readonly DependencyProperty ProviderProperty =
            DependencyProperty.Register(
                nameof(Provider),
                typeof(ILLM_Provider),
                typeof(LLM_Agent_ConfigDialog),
                new PropertyMetadata(
                    null,
                    new PropertyChangedCallback(OnPropertyChanged_Provider)));

        /// <summary>
        /// 响应属性设置事件，此方法检查属性设置是否有效
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_Provider(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LLM_Agent_ConfigDialog config)
                config.OnProviderChanged(e);
        }

        /// <summary>
        /// 响应属性设置事件，检查 Provider 并拆分 ModelList
        /// </summary>
        /// <param name="e"></param>
        private void OnProviderChanged(DependencyPropertyChangedEventArgs e)
        {
            // With a null provider, ModelList is not rebuilt and keeps whatever models it held
            // before.
            if (Provider == null)
                return;

            // The model list is built from the selected provider, and assigning it runs
            // OnModelListChanged, which keeps Model if the new list contains it, otherwise moves
            // it to the first model of this provider or to null when it has none.
            ModelList = new QListFace<ILLM_Model>(Provider);
        }

        /// <summary>
        /// Provider
        /// </summary>
        public ILLM_Provider Provider {
            get { return (ILLM_Provider)GetValue(ProviderProperty); }
            set { SetValue(ProviderProperty, value); }
        }

        /// <summary>
        /// Model 列表
        /// </summary>
        public static readonly DependencyProperty ModelListProperty =
            DependencyProperty.Register(
                nameof(ModelList),
                typeof(IList<ILLM_Model>),
                typeof(LLM_Agent_ConfigDialog),
                new PropertyMetadata(
                    new ILLM_Model[0],
                    new PropertyChangedCallback(OnPropertyChanged_ModelList)));

        /// <summary>
        /// 响应属性设置事件，此方法检查属性设置是否有效
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_ModelList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LLM_Agent_ConfigDialog config)
                config.OnModelListChanged(e);
        }

        /// <summary>
        /// 响应属性设置事件，如果传入的 Model 不在列表中，便设置为 ModelList 第一个
        /// </summary>
        /// <param name="e"></param>
        private void OnModelListChanged(DependencyPropertyChangedEventArgs e)
        {
            // A null ModelList, as Dispose assigns, leaves Model unchanged.
            if (ModelList == null)
                return;

            // After a provider switch, a Model from the previous provider is normally not in the
            // new list, so this check fails and the next line replaces it.
            if (Model != null && ModelList.Contains(Model))
                return;

            // Falls back to the first model, or null for an empty list; for example, models [m1,
            // m2] with current Model x gives m1.
            Model = ModelList.FirstOrDefault();
        }

        /// <summary>
        /// Model 列表
        /// </summary>
        public IList<ILLM_Model> ModelList {
            get {
                return (IList<ILLM_Model>)GetValue(ModelListProperty);
            }
            set {
                SetValue(ModelListProperty, value);
            }
        }

        /// <summary>
        /// Model 属性
        /// </summary>
        public static readonly DependencyProperty ModelProperty =
            DependencyProperty.Register(
                nameof(Model),
                typeof(ILLM_Model),
                typeof(LLM_Agent_ConfigDialog),
                new PropertyMetadata(
                    null,
                    new PropertyChangedCallback(OnPropertyChanged_Model)));

        /// <summary>
        /// 响应属性设置事件，此方法检查属性设置是否有效
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_Model(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LLM_Agent_ConfigDialog config)
                config.OnModelChanged(e);
        }

        /// <summary>
        /// 响应属性设置事件
        /// </summary>
        /// <param name="e"></param>
        private void OnModelChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Model
        /// </summary>
        public ILLM_Model Model {
            get { return (ILLM_Model)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }


        /// <summary>
        /// Agent 编号列表
        /// </summary>
        public static readonly DependencyProperty AgentIdListProperty =
            DependencyProperty.Register(
                nameof(AgentIdList),
                typeof(IList<ILLM_AgentId>),
                typeof(LLM_Agent_ConfigDialog),
                new PropertyMetadata(
                    new ILLM_AgentId[0],
                    new PropertyChangedCallback(OnPropertyChanged_AgentIdList)));

        /// <summary>
        /// 响应属性设置事件，此方法检查属性设置是否有效
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_AgentIdList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LLM_Agent_ConfigDialog config)
                config.OnAgentIdListChanged(e);
        }

        /// <summary>
        /// 响应属性设置事件，如果传入的 AgentId 不在列表中，便设置为 AgentIdList 第一个
        /// </summary>
        /// <param name="e"></param>
        private void OnAgentIdListChanged(DependencyPropertyChangedEventArgs e)
        {
            // A null list leaves AgentId unchanged; no other property feeds this list, so it
            // changes only when a caller assigns it.
            if (AgentIdList == null)
                return;

            // Keeps the chosen agent when the new list still contains it.
            if (AgentId != null && AgentIdList.Contains(AgentId))
                return;

            // Picks the first agent id, or null when the list is empty.
            AgentId = AgentIdList.FirstOrDefault();
        }

        /// <summary>
        /// Agent 编号列表
        /// </summary>
        public IList<ILLM_AgentId> AgentIdList {
            get {
                return (IList<ILLM_AgentId>)GetValue(AgentIdListProperty);
            }
            set {
                SetValue(AgentIdListProperty, value);
            }
        }

        /// <summary>
        /// AgentId 属性
        /// </summary>
        public static readonly DependencyProperty AgentIdProperty =
            DependencyProperty.Register(
                nameof(AgentId),
                typeof(ILLM_AgentId),
                typeof(LLM_Agent_ConfigDialog),
                new PropertyMetadata(
                    null,
                    new PropertyChangedCallback(OnPropertyChanged_AgentId)));

        /// <summary>
        /// 响应属性设置事件，此方法检查属性设置是否有效
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_AgentId(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LLM_Agent_ConfigDialog config)
                config.OnAgentIdChanged(e);
        }

        /// <summary>
        /// 响应属性设置事件
        /// </summary>
        /// <param name="e"></param>
        private void OnAgentIdChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// AgentId
        /// </summary>
        public ILLM_AgentId AgentId {
            get { return (ILLM_AgentId)GetValue(AgentIdProperty); }
            set { SetValue(AgentIdProperty, value); }
        }


        /// <summary>
        /// 标题
        /// </summary>
        public object Title {
            // The title is a fixed string and is exposed through IDialog for whatever host shows
            // the dialog.
            get { return "Agent 配置"; }
        }

        /// <summary>
        /// 构造器
        /// </summary>
        public LLM_Agent_ConfigDialog()
        {
            // Builds the visual tree declared in the XAML half of this partial class.
            InitializeComponent();
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Clearing ProviderList first makes its callback return on null; nulling Provider next
            // makes OnProviderChanged return early, so ModelList is not rebuilt before it is
            // cleared.
            ProviderList = null;
            Provider = null;
            ModelList = null;
            Model = null;

            // Agent ids are cleared the same way: list first, so its callback returns early, then
            // the selection.
            AgentIdList = null;
            AgentId = null;
        }

        /// <summary>
        /// 确认事件
        /// </summary>
        public event RoutedEventHandler Yes;

        /// <summary>
        /// 取消事件
        /// </summary>
        public event RoutedEventHandler No;

        /// <summary>
        /// 响应确认点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // Raises Yes with the dialog as sender and performs no check that a provider, model or
            // agent is selected.
            Yes?.Invoke(this, e);
        }

        /// <summary>
        /// 响应取消点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            // Raises No with the dialog as sender; the selections are left as they are.
            No?.Invoke(this, e);
        }
    }
}
