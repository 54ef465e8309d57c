/*
 * Holds a wizard's top-level page list together with its data object and view, and routes
 * navigation through them. Path lookups start at Pages and descend by dotted page names, using
 * each page's own indexer. CanGoto, CanFinish and CanCancel ask the attached IWizardData and
 * answer false when none is set. Goto, Finish and Cancel are forwarded to the attached WizardView
 * and do nothing without one. Assigning Data links the data object back to this core, and pages
 * report their visibility changes through PagePropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Draverio.Common;
using Draverio.Common.Wizard;


namespace Draverio.Wizard
{
	public class WizardCore:DependencyObject, IWizardCore
	{
		//Core_*:各コアの宣言
		public static	WizardCore	Core_ValElem;
		public static	WizardCore	Core_ValInit;
		public static	WizardCore	Core_ValMoni;
		public static	WizardCore	Core_ValPath;
		public static	WizardCore	Core_EPID;


		//インスタンス変数宣言
		private List<WizardPage>	pages;


		#region	DependencyProperty
		public static	readonly	DependencyProperty	NameProperty	=	DependencyProperty
				.Register(
					"Name",
					typeof(string),
					typeof(WizardCore),
					new PropertyMetadata(
						string.Empty,
						new PropertyChangedCallback(OnPropertyChanged_Name)
					)
				);
		public static	readonly	DependencyProperty	DataProperty	=	DependencyProperty
				.Register(
					"Data",
					typeof(IWizardData),
					typeof(WizardCore),
					new PropertyMetadata(
						null,
						new PropertyChangedCallback(OnPropertyChanged_Data)
					)
				);
		public static	readonly	DependencyProperty	ViewProperty	=	DependencyProperty
				.Register(
					"View",
					typeof(WizardView),
					typeof(WizardCore),
					new PropertyMetadata(
						null,
						new PropertyChangedCallback(OnPropertyChanged_View)
					)
				);
		#endregion


		//プロパティ宣言
		public	string			Name	{
			get	{	return (string)GetValue(NameProperty);	}
			set	{	SetValue(NameProperty,value);	}
		}
			//依存関係プロパティ:プロパティ変更時の処理
		private	static	void	OnPropertyChanged_Name(DependencyObject d,DependencyPropertyChangedEventArgs e)
		{}

		public IWizardData	Data	{
			get	{	return (IWizardData)GetValue(DataProperty);	}
			set	{	SetValue(DataProperty,value);	}
		}
			//依存関係プロパティ:プロパティ変更時の処理
		private	static void	OnPropertyChanged_Data(DependencyObject d,DependencyPropertyChangedEventArgs e)
		{
			if(d is WizardCore)
				((WizardCore)d)
					.OnCoreChanged(e);
		}
			//プロパティ変更時の処理
		protected	virtual	void	OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
					//Data
			if(e.OldValue	is	IWizardData)
				((IWizardData)e.OldValue)
					.Core	=	null;

			// The outgoing data object is detached before the new one is attached, so an object
			// that has been replaced no longer points at this core; the type tests skip null on
			// either side.
			if(e.NewValue	is	IWizardData)
				((IWizardData)e.NewValue)
					.Core	=	this;
		}

		public WizardView View	{
			get	{	return (WizardView)GetValue(ViewProperty);	}
			set	{	SetValue(ViewProperty,value);	}
		}
			//依存関係プロパティ:プロパティ変更時の処理
		private	static void	OnPropertyChanged_View(DependencyObject d,DependencyPropertyChangedEventArgs e)
		{
			if(d is WizardCore)
				((WizardCore)d)
					.OnViewChanged(e);
		}
			//プロパティ変更時の処理
		protected	virtual	void	OnViewChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		IWizardView	IWizardCore.View	{	get	{	return View;	}	}
		public IList<WizardPage>	Pages	{	get	{	return pages;	}	}


		public string	Title	{
			get	{
				// Looks up the title in the shared localized strings under "Wizard." plus Name, so
				// Name "Setup" reads the entry "Wizard.Setup".
				return	Common.App.LS[$"Wizard.{Name}"].ToString();
			}
		}
		public IWizardPage	this[string path]	{
			get	{
						//Pathが捨ててあるなら最初のページ
				if(string.IsNullOrEmpty(path))
					return	pages.FirstOrDefault();

						//子検索
				string		root	=	WizardPage.PathFirst(ref path);
				IWizardPage	found;
				foreach(var child in pages)
					if(child.PageName.Equals(root))
						if((found=child[path])!=null)
							return	found;

						//なけりゃ null
				return	null;
			}
		}


		public event DependencyPropertyChangedEventHandler	PagePropertyChanged;
        internal	void	IvPageProp(WizardPage page,DependencyPropertyChangedEventArgs e)
		{
			// Raised with the changed page as sender; WizardPage calls this whenever its IsVisible
			// value changes.
			PagePropertyChanged?.Invoke(page,e);
		}



		//コンストラクタ:インスタンス作成時の処理
		public WizardCore()
		{
					//変数初期化
			pages	=	new List<WizardPage>();
		}
		public bool	CanGoto(IWizardPage page,IWizardPage next)
		{
			return	Data?.CanGoto(page,next) ?? false;
		}
		public bool	CanFinish(IWizardPage page)
		{
			return	Data?.CanFinish(page) ?? false;
		}
		public bool	CanCancel(IWizardPage page)
		{
			return	Data?.CanCancel(page) ?? false;
		}
		public void	Goto(IWizardPage page)
		{
			if(View==null)	return;
			// The cast requires a WizardPage instance; null passes through unchanged.
			View.Page	=	(WizardPage)page;
		}
		public void	Finish()
		{
			if(View==null)	return;
			View.Finish();
		}
		public void	Cancel()
		{
			if(View==null)	return;
			View.Cancel();
		}
	}
}
