/*
 * Opens a wizard of a requested kind in a dialog and reports a completed run through Finished.
 * CreateCore picks the script for the kind, parses it once into a static field on WizardCore and
 * reuses that core afterwards, attaching a Data object on each request. Start then hands the core
 * to the shared WizardView, applies property values to Data by reflection, and shows the view as a
 * dialog.
 */
using System.Collections.Generic;
using System.Reflection;
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.Wizard;

namespace Draverio.Wizard
{
    /// <summary>
    ///     ウィザードを実装します
    /// </summary>
    public class WizardSystem : IWizardSystem
    {
        /// <summary>
        ///     ウィザードビュー
        /// </summary>
        private WizardView view;

        /// <summary>
        ///     コンストラクタ
        /// </summary>
        public WizardSystem()
        {
            // One view is kept for this object's lifetime and reused by every Start.
            this.view = new WizardView();
        }

        /// <summary>
        ///     コアを作成
        /// </summary>
        /// <param name="e">列挙子</param>
        /// <returns>実装された<see cref="WizardCore"/></returns>
        protected WizardCore CreateCore(Enum_IWizardSystem e, IWizardData otherdata)
        {
            // A kind with no case leaves core null, and Start then returns without showing
            // anything.
            WizardCore core = null;
            switch (e) {
                #region 要素妥当は静的

                case Enum_IWizardSystem.ValidateElem:
                    // The parsed core is cached in a static field, so the script is read only on
                    // first use, and every later request, from any WizardSystem, gets the same
                    // WizardCore object.
                    if (WizardCore.Core_ValElem == null) {
                        using (var reader = new WizardScriptReader("Script_ValElem.txt")) {
                            WizardCore.Core_ValElem = reader.Read();
                        }
                    }
                    core = WizardCore.Core_ValElem;
                    // Data is replaced on each request, so values entered in an earlier run of
                    // this kind do not carry over.
                    core.Data = new Core.ValElemCore();
                    break;

                #endregion

                #region 初期設定判定は静的

                case Enum_IWizardSystem.ValidateInit:
                    if (WizardCore.Core_ValInit == null) {
                        using (var reader = new WizardScriptReader("Script_ValInit.txt")) {
                            WizardCore.Core_ValInit = reader.Read();
                        }
                    }
                    core = WizardCore.Core_ValInit;
                    core.Data = new Core.ValInitCore();
                    break;

                #endregion

                #region モニタ初期設定判定は静的

                case Enum_IWizardSystem.ValidateInit_Moni:
                    if (WizardCore.Core_ValMoni == null) {
                        using (var reader = new WizardScriptReader("Script_ValMoni.txt")) {
                            WizardCore.Core_ValMoni = reader.Read();
                        }
                    }
                    core = WizardCore.Core_ValMoni;
                    core.Data = new Core.ValMoniCore();
                    break;

                #endregion

                #region モニタパス設定判定は静的

                case Enum_IWizardSystem.ValidatePath_Moni:
                    if (WizardCore.Core_ValPath == null) {
                        using (var reader = new WizardScriptReader("Script_ValPath.txt")) {
                            WizardCore.Core_ValPath = reader.Read();
                        }
                    }
                    core = WizardCore.Core_ValPath;
                    core.Data = new Core.ValPathCore();
                    break;

                #endregion

                #region 出力設定は静的

                case Enum_IWizardSystem.ExportPID:
                    if (WizardCore.Core_EPID == null) {
                        using (var reader = new WizardScriptReader("Script_EPID.txt")) {
                            WizardCore.Core_EPID = reader.Read();
                        }
                    }
                    core = WizardCore.Core_EPID;
                    // Export uses the caller's data object instead of a new one, and it is null
                    // when Start is called without it.
                    core.Data = otherdata;
                    break;

                    #endregion
            }
            return core;
        }

        /// <summary>
        ///     ウィザードを起動します
        /// </summary>
        /// <param name="e">列挙子</param>
        public void Start(Enum_IWizardSystem e)
        {
            this.Start(e, null, null);
        }

        /// <summary>
        ///         コアプロパティの設定を含めてウィザードを起動します
        /// </summary>
        /// <param name="e">列挙子</param>
        /// <param name="propsettings">コアプロパティの設定</param>
        public void Start(Enum_IWizardSystem e, Dictionary<string, object> propsettings)
        {
            this.Start(e, propsettings, null);
        }

        /// <summary>
        ///     ウィザードを起動します
        /// </summary>
        /// <param name="e">列挙子</param>
        /// <param name="propsettings">コアプロパティの設定</param>
        public void Start(Enum_IWizardSystem e, Dictionary<string, object> propsettings, IWizardData otherdata)
        {
            var core = this.CreateCore(e, otherdata);
            if (core == null)
                return;

            // Cores are cached, so the same instance can be assigned twice in a row, and setting a
            // dependency property to an equal value raises no change callback. Clearing it first
            // makes OnCoreChanged rebuild the tree and go back to the first page.
            this.view.Core = null;
            this.view.Core = core;

            // Settings must be applied after the core is set, since SetCoreProperty reads the core
            // from the view.
            if (propsettings != null) {
                foreach (var propsetting in propsettings) {
                    this.SetCoreProperty(propsetting.Key, propsetting.Value);
                }
            }
            // A finished wizard (Yes) goes on to the program, which makes its table or entry;
            // a cancelled one ends here.
            if (App.MW.DialogEnter(this.view)?.MessageBoxResult == Draverio.Common.MessageBoxs.Enum_MessageBoxResult.Yes)
                this.Finished?.Invoke(this, core);
        }

        /// <summary>
        ///     ウィザードが完了したとき、そのコアを渡します
        /// </summary>
        public event System.EventHandler<WizardCore> Finished;

        /// <summary>
        ///     特定のウィザードコアプロパティを設定します
        /// </summary>
        /// <param name="propname">プロパティ名</param>
        /// <param name="value">設定値</param>
        public void SetCoreProperty(string propname, object value)
        {
            // No core, no Data, or no public property of that name on Data's runtime type each end
            // the call silently. PropertyInfo.SetValue throws when value does not fit the property
            // type or the property has no setter.
            var core = this.view.Core;
            if (core == null)
                return;
            var type = core.Data?.GetType();
            if (type == null)
                return;
            var property = type.GetRuntimeProperty(propname);
            if (property == null)
                return;
            property.SetValue(core.Data, value);
        }
    }
}
