#pragma warning disable 1591

namespace Draverio.View.UDVs.Visuals {
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Media3D;
    using System.Windows.Media.TextFormatting;
    
    
    /// <summary>
    /// UDVWpfAlertScrollItem
    /// </summary>
    public partial class UDVWpfAlertScrollItem : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        
        #line 15 "..\..\..\..\..\Morenan.View.Udvs\visuals\alerts\udvwpfalertscrollitem.xaml"
        internal Draverio.View.UDVs.Visuals.UDVWpfAlertScrollItem This;
        
        #line default
        #line hidden
        
        
        #line 17 "..\..\..\..\..\Morenan.View.Udvs\visuals\alerts\udvwpfalertscrollitem.xaml"
        internal System.Windows.Controls.TextBlock TL_Message;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Draverio.View.UDVs;component/visuals/alerts/udvwpfalertscrollitem.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\..\Morenan.View.Udvs\visuals\alerts\udvwpfalertscrollitem.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.This = ((Draverio.View.UDVs.Visuals.UDVWpfAlertScrollItem)(target));
            return;
            case 2:
            this.TL_Message = ((System.Windows.Controls.TextBlock)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
