/*
 * Edits the system role, prompt header and prompt tailer for one role. Load fills the three text
 * boxes, and Create writes the trimmed text back into a role entry, also copying it into the
 * Chinese or English fields according to the current language.
 */
using Draverio.Common;
using Draverio.Common.LLM.Gens;
using Draverio.LLM.Gens;
using System.Windows.Controls;

namespace Draverio.LLM.Pythons
{
	/// <summary>
	/// LLM_OpenAI_RolesPage.xaml 的交互逻辑
	/// </summary>
	public partial class LLM_OpenAI_RolesPage : UserControl
	{
		public LLM_OpenAI_RolesPage()
		{
			this.InitializeComponent();
		}

		#region 角色作用配置

		//加载配置显示
		public void Load(LLM_Python.OpenAI_Roles roles)
		{
			this.TX_SystemRole.Text = roles.RoleSystem;
			this.TX_Header.Text = roles.PromptHeader;
			this.TX_Tailer.Text = roles.PromptTailer;
		}

		//保存配置，返回角色配置
		public LLM_Python.OpenAI_Roles Create(Enum_LLM_WhatCanIDo todo, LLM_Python.OpenAI_Roles elder)
		{
			// The result starts from the earlier entry, so any fields not set below carry over
			// from it.
			var _default = elder;
			_default.WhatCanIDo = todo;
			_default.RoleSystem = this.TX_SystemRole.Text.Trim();
			_default.PromptHeader = this.TX_Header.Text.Trim();
			_default.PromptTailer = this.TX_Tailer.Text.Trim();

			// Lang 1 writes the CNS_ fields and any other value writes the ENG_ fields, so the
			// other language's fields keep their earlier values.
			if ( 1 == Common.App.LS.Lang)
			{
				_default.CNS_RoleSystem = _default.RoleSystem;
				_default.CNS_PromptHeader = _default.PromptHeader;
				_default.CNS_PromptTailer = _default.PromptTailer;
			}
			else
			{
				_default.ENG_RoleSystem = _default.RoleSystem;
				_default.ENG_PromptHeader = _default.PromptHeader;
				_default.ENG_PromptTailer = _default.PromptTailer;
			}

			return _default;
		}

		#endregion
	}
}
