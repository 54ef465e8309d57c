/*
 * Hosts three demo rulers; Update first refreshes the shared static brushes and then applies the
 * ruler font to each of UI_0, UI_1 and UI_2.
 */
using System.Windows;
using System.Windows.Controls;

using Draverio.Common.Configs;

namespace Draverio.Dialogs.Configs.Demos
{
  /// <summary>
  /// Interaction logic for DemoLadRulerView.xaml
  /// </summary>
  public partial class DemoLadRulerView : UserControl
  {
    public DemoLadRulerView ()
    {
      InitializeComponent();
    } /* constructor */

    public void Update (IAppConfig cfg)
    {
      DemoLadRuler.StaticUpdate(cfg);
      this.UI_0.Update(cfg);
      this.UI_1.Update(cfg);
      this.UI_2.Update(cfg);
    } /* Update */

  }
}
