/*
 * Builds an OpenAI settings dialog. The constructor creates one tab per Enum_LLM_WhatCanIDo value,
 * each holding an LLM_OpenAI_RolesPage, and then fills every control from the static LLM_Python
 * settings. On confirm, SaveOpenAIConfigs writes the controls back into LLM_Python and rebuilds
 * the role list from the pages. It then serializes everything to Xmls/LLM_OpenAI.xml under the app
 * path before raising Yes, while cancel only raises No. InitializeRoles must run before
 * LoadOpenAIConfigs, because loading fills the pages that roles_pages maps.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.LLM.Gens;
using Draverio.Common.UI;
using Draverio.LLM.Gens;
using Draverio.LLM.Models;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace Draverio.LLM.Pythons
{
	/// <summary>
	/// LLM_OpenAI_ConfigDialog.xaml 的交互逻辑
	/// </summary>
	public partial class LLM_OpenAI_ConfigDialog : UserControl, IDialog
	{
		//角色个素作用页
		Dictionary< Enum_LLM_WhatCanIDo, LLM_OpenAI_RolesPage > roles_pages = new Dictionary<Enum_LLM_WhatCanIDo, LLM_OpenAI_RolesPage>();

		public LLM_OpenAI_ConfigDialog()
		{
			this.InitializeComponent();

			// The order matters: roles_pages stays empty until InitializeRoles runs, and
			// LoadOpenAIConfigs iterates it to load each page's role text.
			this.InitializeRoles();
			this.LoadOpenAIConfigs();
		}


		#region 初始化相关

		//标题
		object IDialog.Title => "OpenAI 配置";

		//初始化角色作用页
		protected void InitializeRoles()
		{
			// Every enum value gets its own tab, headed by an LLM_WhatCanIDo wrapper, and its page
			// is recorded under that value so load and save can find it by key.
			var todos = System.Enum.GetValues( typeof( Enum_LLM_WhatCanIDo));
			foreach( Enum_LLM_WhatCanIDo todo in todos)
			{
				var rules = new LLM_OpenAI_RolesPage();
				var item = new TabItem()
				{
					Header = new LLM_WhatCanIDo( todo),
					Content = rules
				};

				this.roles_pages[ todo] = rules;
				this.TC_Main.Items.Add( item);
			}
		}

		//加载显示OpenAI配置选项
		protected void LoadOpenAIConfigs()
		{
			//应用类型
			if (LLM_Python.OPENAI_user_defined)
				this.RX_User.IsChecked = true;
			else
				this.RX_System.IsChecked = true;


			//应用厂商
			this.CB_Provider.ItemsSource = LLM_Provider.ProviderList.ToArray();

			//应用厂商/默认
			this.CB_Provider.SelectedItem
				= LLM_Provider.ProviderList.FirstOrDefault( _provider => _provider.Name == LLM_Python.OPENAI_provider)
				?? LLM_Provider.ProviderList.FirstOrDefault();

			//应用厂商/模型
			if (this.CB_Provider.SelectedItem is LLM_Provider provider)
				this.CB_Model.SelectedItem
					= provider.ModelList.FirstOrDefault( _model => _model.Name == LLM_Python.OPENAI_default_model)
					?? provider.ModelList.FirstOrDefault();


			//外部厂商
			this.TX_Provider.Text = LLM_Python.OPENAI_user_provider;
			// The free-text provider fields are filled whichever mode is checked, so they keep
			// their values while system mode is active.
			this.TX_Model.Text = LLM_Python.OPENAI_user_model;
			this.TX_ApiUrl.Text = LLM_Python.OPENAI_user_base_url;


			//APIKEY
			this.PX_APIKey.Password = LLM_Python.OPENAI_user_api_key;


			//角色作用页
			foreach ( var kv in this.roles_pages)
				foreach( var rules in LLM_Python.OPENAI_roles)
					if ( rules.WhatCanIDo == kv.Key)
					{
						// Only the first role entry whose WhatCanIDo matches the page's key is
						// loaded; a page with no matching entry keeps its current text.
						kv.Value.Load( rules);
						break;
					}
		}
		
		//保存写入OpenAI配置选项
		protected void SaveOpenAIConfigs()
		{
			//外部厂商
			LLM_Python.OPENAI_user_provider = this.TX_Provider.Text;
			// The user-defined fields are stored in both modes, so switching back to user mode
			// later restores them.
			LLM_Python.OPENAI_user_model = this.TX_Model.Text;
			LLM_Python.OPENAI_user_base_url = this.TX_ApiUrl.Text;


			//APIKEY
			LLM_Python.OPENAI_user_api_key = this.PX_APIKey.Password;


			//应用类型
			if (true == this.RX_System.IsChecked)
			{
				// In system mode the active provider, base URL and model come from the combo
				// selections; a missing selection stores empty strings.
				var provider = this.CB_Provider.SelectedItem as LLM_Provider;
				var model = this.CB_Model.SelectedItem as LLM_Model;

				LLM_Python.OPENAI_user_defined = false;
				LLM_Python.OPENAI_provider = provider?.Name ?? string.Empty;
				LLM_Python.OPENAI_base_url = provider?.BaseUrl ?? string.Empty;
				LLM_Python.OPENAI_default_model = model?.Name ?? string.Empty;
			}
			else
			{
				// In user mode the free-text values become the active ones, and the provider name
				// and API key are also passed to SetSharedAppsPath.
				LLM_Python.OPENAI_user_defined = true;
				LLM_Python.OPENAI_provider = LLM_Python.OPENAI_user_provider;
				LLM_Python.OPENAI_default_model = LLM_Python.OPENAI_user_model;
				LLM_Python.OPENAI_base_url = LLM_Python.OPENAI_user_base_url;

				//外部厂商，同时修改ENV，类似于从环境变量中初始化值
				Draverio.Common.App.MC.Cpl.SetSharedAppsPath( LLM_Python.OPENAI_user_provider, LLM_Python.OPENAI_user_api_key);

			}

			//重新更新应用配置
			LLM_Python.OPENAI_base_url = LLM_Python.OPENAI_base_url.Trim();
			// Trimming runs after both branches, so values from either source are normalized the
			// same way.
			LLM_Python.OPENAI_default_model = LLM_Python.OPENAI_default_model.Trim();


			//提前准备角色作用字典数据
			var elder_roles = LLM_Python.OPENAI_roles.ToDictionary( _roles => _roles.WhatCanIDo, _roles => _roles);

			//重置角色作用
			LLM_Python.OPENAI_roles.Clear();

			//角色作用页
			foreach (var kv in this.roles_pages)
			{
				// elder_roles was built before Clear so earlier settings survive the reset; when
				// no earlier entry has this key, elder stays at its default value.
				LLM_Python.OpenAI_Roles elder;
				elder_roles.TryGetValue( kv.Key, out elder);

				var rules = kv.Value.Create( kv.Key, elder);
				LLM_Python.OPENAI_roles.Add( rules);
			}


			//保存路径
			var save_path = string.Format( "{0}/Xmls/LLM_OpenAI.xml", Common.App.Path);


			//生成xml文件
			var doc = new XDocument();
			// OpenAISaveXml fills the Root element, and Save overwrites any existing file at
			// save_path.
			var root = new XElement( "Root");

			LLM_Python.OpenAISaveXml( root);

			doc.Add( root);
			doc.Save( save_path);
		}

		#endregion


		#region 交互事件

		//确认按钮
		public event RoutedEventHandler Yes;
		private void BN_Yes_Click(object sender, RoutedEventArgs e)
		{
			// Saving runs before Yes is raised, so handlers already see the updated LLM_Python
			// values.
			this.SaveOpenAIConfigs();
			if (null != this.Yes) this.Yes( this, e);
		}

		//取消按钮
		public event RoutedEventHandler No;
		private void BN_No_Click(object sender, RoutedEventArgs e)
		{
			// Cancel writes nothing back and only notifies listeners.
			if (null != this.No) this.No( this, e);
		}

		#endregion
	}
}
