#pragma warning disable 1591

namespace TalnoNor {
    
    
    /// <summary>
    /// GameCheck
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public partial class MainWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector {
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/GameCheck;component/mainwindow.xaml", System.UriKind.Relative);
            
#line 1 "..\..\MainWindow.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
#line default
#line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.MainTalnoNorWindow = ((TalnoNor.MainWindow)(target));
            
            #line 29 "..\..\MainWindow.xaml"
            this.MainTalnoNorWindow.Closed += new System.EventHandler(this.MainTalnoNorWindow_Closed);
            
            #line default
            #line hidden
            
            #line 34 "..\..\MainWindow.xaml"
            this.MainTalnoNorWindow.ContentRendered += new System.EventHandler(this.Window_ContentRendered);
            
            #line default
            #line hidden
            
            #line 35 "..\..\MainWindow.xaml"
            this.MainTalnoNorWindow.Loaded += new System.Windows.RoutedEventHandler(this.Window_Loaded);
            
            #line default
            #line hidden
            
            #line 36 "..\..\MainWindow.xaml"
            this.MainTalnoNorWindow.PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.Window_PreviewMouseDown);
            
            #line default
            #line hidden
            return;
            case 5:
            this.MainGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 6:
            this.BorderForTabControlWithGames = ((System.Windows.Controls.Border)(target));
            return;
            case 7:
            this.TabControlWithGames = ((TalnoNor.Controls.ScrollableTabControl)(target));
            return;
            case 8:
            this.TabItem_PC = ((System.Windows.Controls.TabItem)(target));
            return;
            case 9:
            this.GridComp = ((System.Windows.Controls.Grid)(target));
            
            #line 77 "..\..\Controls\GameControlPC.xaml"
            this.GridComp.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.GridForWindowMove_MouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 10:
            this.textBlockComp = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 11:
            this.GridSettings_PC = ((System.Windows.Controls.Grid)(target));
            return;
            case 12:
            this.ToggleButtonSettings_PC = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 13:
            this.ExpanderSettings_PC = ((System.Windows.Controls.Expander)(target));
            return;
            case 14:
            this.GridLinks_PC = ((System.Windows.Controls.Grid)(target));
            return;
            case 15:
            this.ToggleButtonLinks_PC = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 16:
            this.ExpanderLinks_PC = ((System.Windows.Controls.Expander)(target));
            return;
            case 17:
            this.StackPanelLinks_PC = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 18:
            this.TextBoxKnownBase_PC = ((System.Windows.Controls.TextBox)(target));
            
            #line 508 "..\..\Controls\GameControlPC.xaml"
            this.TextBoxKnownBase_PC.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 20:
            this.LastBorderLineInLinks_PC = ((System.Windows.Controls.Border)(target));
            return;
            case 21:
            
            #line 518 "..\..\Controls\GameControlPC.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 22:
            
            #line 551 "..\..\Controls\GameControlPC.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 23:
            
            #line 653 "..\..\Controls\GameControlPC.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 24:
            
            #line 714 "..\..\Controls\GameControlPC.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 25:
            
            #line 748 "..\..\Controls\GameControlPC.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 26:
            
            #line 778 "..\..\Controls\GameControlPC.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 27:
            this.TextBlockSystemParam_PC = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 28:
            
            #line 806 "..\..\Controls\GameControlPC.xaml"
            ((System.Windows.Controls.StackPanel)(target)).MouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.StackPanel_MouseWheel);
            
            #line default
            #line hidden
            
            #line 807 "..\..\Controls\GameControlPC.xaml"
            ((System.Windows.Controls.StackPanel)(target)).PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.StackPanel_PreviewMouseWheel);
            
            #line default
            #line hidden
            return;
            case 29:
            this.TextBlockOSInfo_PC = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 30:
            this.GridOSVersion_PC = ((System.Windows.Controls.Grid)(target));
            return;
            case 31:
            this.TextBlockOSName_PC = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 32:
            this.TextBlockOSBitInfo_PC = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 33:
            this.GridOSBit_PC = ((System.Windows.Controls.Grid)(target));
            return;
            case 34:
            this.TextBlockOSBit_PC = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 35:
            this.TextBlockProcessorInfo_PC = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 36:
            this.GridProcessor_PC = ((System.Windows.Controls.Grid)(target));
            return;
            case 37:
            this.TextBlockProcessorName_PC = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 38:
            this.TextBlockCpuClock_PC = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 39:
            this.RunCpuClockInfo_PC = ((System.Windows.Documents.Run)(target));
            return;
            case 40:
            this.TextBlockRAMInfo_PC = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 41:
            this.GridRAM_PC = ((System.Windows.Controls.Grid)(target));
            return;
            case 42:
            this.TextBlockRAM_PC = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 43:
            this.TextBlockVideoDriversInfo_PC = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 44:
            this.ListBoxVideoCards_PC = ((System.Windows.Controls.ListBox)(target));
            return;
            case 45:
            this.TextBlockDirectXComponents_PC = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 46:
            this.ListBoxDirectXComponents_PC = ((System.Windows.Controls.ListBox)(target));
            return;
            case 47:
            this.TextBlockVisualCComponents_PC = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 48:
            this.ListBoxVisualCComponents_PC = ((System.Windows.Controls.ListBox)(target));
            return;
            case 49:
            this.TextBlockGenConformConfig_PC = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 50:
            this.TextBlockSensors_PC = ((System.Windows.Controls.TextBlock)(target));
            
            #line 1014 "..\..\Controls\GameControlPC.xaml"
            this.TextBlockSensors_PC.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBlockRouteListName_NET_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 51:
            this.ComboBoxCPUList = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 52:
            this.ComboBoxGPUList = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 53:
            this.listTreeViewSens_PC = ((TalnoNor.Controls.TreeListView)(target));
            return;
            case 54:
            this.TextBlockSensorsInf_PC = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 55:
            this.GridButtonCheckStart_PC = ((System.Windows.Controls.Grid)(target));
            return;
            case 56:
            this.GridWithButtonCheckStart_PC = ((System.Windows.Controls.Grid)(target));
            return;
            case 57:
            this.ButtonCheckStart_PC = ((System.Windows.Controls.Button)(target));
            
            #line 1135 "..\..\Controls\GameControlPC.xaml"
            this.ButtonCheckStart_PC.Click += new System.Windows.RoutedEventHandler(this.ButtonCheckStart_Click);
            
            #line default
            #line hidden
            return;
            case 58:
            this.ToggleButtonCheckStart_PC = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 59:
            this.ExpanderStartToolTip_PC = ((System.Windows.Controls.Expander)(target));
            return;
            case 60:
            this.TextBoxOpenReport_PC = ((System.Windows.Controls.TextBox)(target));
            
            #line 1311 "..\..\Controls\GameControlPC.xaml"
            this.TextBoxOpenReport_PC.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenReport_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 61:
            this.TextBoxViewReport_PC = ((System.Windows.Controls.TextBox)(target));
            return;
            case 62:
            this.TextBoxCheckRestart_PC = ((System.Windows.Controls.TextBox)(target));
            return;
            case 63:
            this.GridInfoBlock_PC = ((System.Windows.Controls.Grid)(target));
            return;
            case 64:
            this.BorderInfoBlock_PC = ((System.Windows.Controls.Border)(target));
            return;
            case 65:
            this.PathArrowInfoBlock_PC = ((System.Windows.Shapes.Path)(target));
            return;
            case 66:
            this.IconInfoBlock_PC = ((System.Windows.Controls.ContentControl)(target));
            return;
            case 67:
            this.TextBlockInfoBlock_PC = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 68:
            this.BorderLineInfoBlock_PC = ((System.Windows.Controls.Border)(target));
            return;
            case 69:
            this.ButtonReportViewInfoBlock_PC = ((System.Windows.Controls.Button)(target));
            
            #line 1481 "..\..\Controls\GameControlPC.xaml"
            this.ButtonReportViewInfoBlock_PC.Click += new System.Windows.RoutedEventHandler(this.ReportViewButton_Click);
            
            #line default
            #line hidden
            return;
            case 70:
            this.ButtonRepairInfoBlock_PC = ((System.Windows.Controls.Button)(target));
            return;
            case 71:
            this.GridCheckProgress_PC = ((System.Windows.Controls.Grid)(target));
            return;
            case 72:
            this.ProgressBarForCheck_PC = ((System.Windows.Controls.ProgressBar)(target));
            return;
            case 73:
            this.TextBlockProgressInfo_PC = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 74:
            this.TextBlockProgressInfoPercent_PC = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 75:
            this.ButtonCheckStop_PC = ((System.Windows.Controls.Button)(target));
            return;
            case 76:
            this.GridPower_PC = ((System.Windows.Controls.Grid)(target));
            return;
            case 77:
            this.ToggleButtonPowerPlan_PC = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 78:
            this.ExpanderPowerPlan_PC = ((System.Windows.Controls.Expander)(target));
            return;
            case 79:
            this.TextBoxPowerPlan_PC = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 80:
            this.RadioButtonPowerPlan_High = ((System.Windows.Controls.RadioButton)(target));
            
            #line 1631 "..\..\Controls\GameControlPC.xaml"
            this.RadioButtonPowerPlan_High.Click += new System.Windows.RoutedEventHandler(this.radioButtonPowerScheme_Click);
            
            #line default
            #line hidden
            return;
            case 81:
            this.RadioButtonPowerPlan_Middle = ((System.Windows.Controls.RadioButton)(target));
            
            #line 1650 "..\..\Controls\GameControlPC.xaml"
            this.RadioButtonPowerPlan_Middle.Click += new System.Windows.RoutedEventHandler(this.radioButtonPowerScheme_Click);
            
            #line default
            #line hidden
            return;
            case 82:
            this.RadioButtonPowerPlan_Low = ((System.Windows.Controls.RadioButton)(target));
            
            #line 1668 "..\..\Controls\GameControlPC.xaml"
            this.RadioButtonPowerPlan_Low.Click += new System.Windows.RoutedEventHandler(this.radioButtonPowerScheme_Click);
            
            #line default
            #line hidden
            return;
            case 83:
            this.ToggleButtonTempRec_PC = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 84:
            this.TabItem_WOTL = ((System.Windows.Controls.TabItem)(target));
            return;
            case 85:
            this.Grid_WOTL = ((System.Windows.Controls.Grid)(target));
            
            #line 1822 "..\..\Controls\GameControlWOTL.xaml"
            this.Grid_WOTL.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.GridForWindowMove_MouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 86:
            this.GridSettings_WOTL = ((System.Windows.Controls.Grid)(target));
            return;
            case 87:
            this.ToggleButtonClientInfo_WOTL = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 88:
            this.ExpanderClientInfo_WOTL = ((System.Windows.Controls.Expander)(target));
            return;
            case 89:
            
            #line 1861 "..\..\Controls\GameControlWOTL.xaml"
            ((System.Windows.Controls.StackPanel)(target)).MouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.StackPanel_MouseWheel);
            
            #line default
            #line hidden
            
            #line 1862 "..\..\Controls\GameControlWOTL.xaml"
            ((System.Windows.Controls.StackPanel)(target)).PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.StackPanel_PreviewMouseWheel);
            
            #line default
            #line hidden
            return;
            case 90:
            this.ListBoxClientInfo_WOTL = ((System.Windows.Controls.ListBox)(target));
            
            #line 1875 "..\..\Controls\GameControlWOTL.xaml"
            this.ListBoxClientInfo_WOTL.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.ListBoxClientInfo_All_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            
            #line 1876 "..\..\Controls\GameControlWOTL.xaml"
            this.ListBoxClientInfo_WOTL.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ListBoxClientInfo_WOTL_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 91:
            this.ToggleButtonSettings_WOTL = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 92:
            this.ExpanderSettings_WOTL = ((System.Windows.Controls.Expander)(target));
            return;
            case 93:
            this.ComboBoxEnableDumps_WOTL = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 94:
            this.ComboBoxItemDumpDisable_WOTL = ((System.Windows.Controls.ComboBoxItem)(target));
            
            #line 2003 "..\..\Controls\GameControlWOTL.xaml"
            this.ComboBoxItemDumpDisable_WOTL.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.ComboBoxEnableDumps_WOTL_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 95:
            this.ComboBoxItemDumpEnable_WOTL = ((System.Windows.Controls.ComboBoxItem)(target));
            
            #line 2013 "..\..\Controls\GameControlWOTL.xaml"
            this.ComboBoxItemDumpEnable_WOTL.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.ComboBoxEnableDumps_WOTL_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 96:
            this.ComboBoxItemMiniDump_WOTL = ((System.Windows.Controls.ComboBoxItem)(target));
            
            #line 2032 "..\..\Controls\GameControlWOTL.xaml"
            this.ComboBoxItemMiniDump_WOTL.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.ComboBoxEnableDumps_WOTL_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 97:
            this.CheckBoxEnableDumps_WOTL = ((System.Windows.Controls.CheckBox)(target));
            
            #line 2039 "..\..\Controls\GameControlWOTL.xaml"
            this.CheckBoxEnableDumps_WOTL.Click += new System.Windows.RoutedEventHandler(this.CheckBoxEnableDumps_WOTL_Click);
            
            #line default
            #line hidden
            return;
            case 98:
            this.GridLinks_WOTL = ((System.Windows.Controls.Grid)(target));
            return;
            case 99:
            this.ToggleButtonLinks_WOTL = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 100:
            this.ExpanderLinks_WOTL = ((System.Windows.Controls.Expander)(target));
            return;
            case 101:
            this.TextBoxKnownBase_WOTL = ((System.Windows.Controls.TextBox)(target));
            
            #line 2275 "..\..\Controls\GameControlWOTL.xaml"
            this.TextBoxKnownBase_WOTL.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 103:
            
            #line 2285 "..\..\Controls\GameControlWOTL.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 104:
            
            #line 2318 "..\..\Controls\GameControlWOTL.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 105:
            
            #line 2363 "..\..\Controls\GameControlWOTL.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 106:
            
            #line 2398 "..\..\Controls\GameControlWOTL.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 107:
            
            #line 2433 "..\..\Controls\GameControlWOTL.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 108:
            
            #line 2550 "..\..\Controls\GameControlWOTL.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 109:
            this.TextBlockSystemParam_WOTL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 110:
            
            #line 2603 "..\..\Controls\GameControlWOTL.xaml"
            ((System.Windows.Controls.StackPanel)(target)).MouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.StackPanel_MouseWheel);
            
            #line default
            #line hidden
            
            #line 2604 "..\..\Controls\GameControlWOTL.xaml"
            ((System.Windows.Controls.StackPanel)(target)).PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.StackPanel_PreviewMouseWheel);
            
            #line default
            #line hidden
            return;
            case 111:
            this.TextBlockOSInfo_WOTL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 112:
            this.GridOSVersion_WOTL = ((System.Windows.Controls.Grid)(target));
            return;
            case 113:
            this.TextBlockOSName_WOTL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 114:
            this.TextBlockProcessorInfo_WOTL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 115:
            this.GridProcessor_WOTL = ((System.Windows.Controls.Grid)(target));
            return;
            case 116:
            this.TextBlockProcessorName_WOTL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 117:
            this.TextBlockCpuClock_WOTL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 118:
            this.RunCpuClockInfo_WOTL = ((System.Windows.Documents.Run)(target));
            return;
            case 119:
            this.TextBlockRAMInfo_WOTL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 120:
            this.GridRAM_WOTL = ((System.Windows.Controls.Grid)(target));
            return;
            case 121:
            this.TextBlockRAM_WOTL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 122:
            this.TextBlockVideoCardsInfo_WOTL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 123:
            this.ListBoxVideoCards_WOTL = ((System.Windows.Controls.ListBox)(target));
            return;
            case 124:
            this.TextBlockGenConformConfig_WOTL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 125:
            this.TextBlockClientPathInfo_WOTL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 126:
            this.TextBlockClientPath_WOTL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 127:
            this.TextBlockClientCheckSettings_WOTL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 128:
            this.CheckBoxcheckClient_WOTL = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 129:
            this.CheckBoxCheckFirewall_WOTL = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 130:
            this.CheckBoxCheckPathPing_WOTL = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 131:
            this.ExpanderServersSelect_WOTL = ((System.Windows.Controls.Expander)(target));
            return;
            case 132:
            this.ListBoxServersList_WOTL = ((System.Windows.Controls.ListBox)(target));
            return;
            case 134:
            this.StackPanelAdditionInfo_WOTL = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 135:
            this.TextBlockAdditionInfo_WOTL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 136:
            this.TextBlockScreensInfo_WOTL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 137:
            this.TextBlockScreensCount_WOTL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 138:
            this.ButtonSelectScreens_WOTL = ((System.Windows.Controls.Button)(target));
            
            #line 3001 "..\..\Controls\GameControlWOTL.xaml"
            this.ButtonSelectScreens_WOTL.Click += new System.Windows.RoutedEventHandler(this.ButtonSelectScreens_Click);
            
            #line default
            #line hidden
            return;
            case 139:
            this.TextBlockReplaysInfo_WOTL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 140:
            this.TextBlockReplaysCount_WOTL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 141:
            this.ButtonSelectReplays_WOTL = ((System.Windows.Controls.Button)(target));
            
            #line 3053 "..\..\Controls\GameControlWOTL.xaml"
            this.ButtonSelectReplays_WOTL.Click += new System.Windows.RoutedEventHandler(this.ButtonSelectReplays_Click);
            
            #line default
            #line hidden
            return;
            case 142:
            this.TextBoxLog_WOTL = ((System.Windows.Controls.TextBox)(target));
            return;
            case 143:
            this.TextBlockSensorsInf_WOTL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 144:
            this.GridButtonCheckStart_WOTL = ((System.Windows.Controls.Grid)(target));
            return;
            case 145:
            this.GridWithButtonCheckStart_WOTL = ((System.Windows.Controls.Grid)(target));
            return;
            case 146:
            this.ButtonCheckStart_WOTL = ((System.Windows.Controls.Button)(target));
            
            #line 3124 "..\..\Controls\GameControlWOTL.xaml"
            this.ButtonCheckStart_WOTL.Click += new System.Windows.RoutedEventHandler(this.ButtonCheckStart_Click);
            
            #line default
            #line hidden
            return;
            case 147:
            this.ToggleButtonCheckStart_WOTL = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 148:
            this.ExpanderStartToolTip_WOTL = ((System.Windows.Controls.Expander)(target));
            return;
            case 149:
            this.TextBoxOpenReport_WOTL = ((System.Windows.Controls.TextBox)(target));
            
            #line 3298 "..\..\Controls\GameControlWOTL.xaml"
            this.TextBoxOpenReport_WOTL.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenReport_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 150:
            this.TextBoxViewReport_WOTL = ((System.Windows.Controls.TextBox)(target));
            
            #line 3311 "..\..\Controls\GameControlWOTL.xaml"
            this.TextBoxViewReport_WOTL.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxViewReport_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 151:
            this.TextBoxCheckRestart_WOTL = ((System.Windows.Controls.TextBox)(target));
            
            #line 3320 "..\..\Controls\GameControlWOTL.xaml"
            this.TextBoxCheckRestart_WOTL.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxCheckRestart_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 152:
            this.GridInfoBlock_WOTL = ((System.Windows.Controls.Grid)(target));
            return;
            case 153:
            this.BorderInfoBlock_WOTL = ((System.Windows.Controls.Border)(target));
            return;
            case 154:
            this.PathArrowInfoBlock_WOTL = ((System.Windows.Shapes.Path)(target));
            return;
            case 155:
            this.IconInfoBlock_WOTL = ((System.Windows.Controls.ContentControl)(target));
            return;
            case 156:
            this.TextBlockInfoBlock_WOTL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 157:
            this.RunBlockInfoBlock_WOTL = ((System.Windows.Documents.Run)(target));
            return;
            case 158:
            
            #line 3385 "..\..\Controls\GameControlWOTL.xaml"
            ((System.Windows.Documents.Run)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.RunBlocAdditional_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 159:
            this.BorderLineInfoBlock_WOTL = ((System.Windows.Controls.Border)(target));
            return;
            case 160:
            this.ButtonStart_WOTL = ((System.Windows.Controls.Button)(target));
            
            #line 3418 "..\..\Controls\GameControlWOTL.xaml"
            this.ButtonStart_WOTL.Click += new System.Windows.RoutedEventHandler(this.ButtonStart_Click);
            
            #line default
            #line hidden
            return;
            case 161:
            this.ButtonReportViewInfoBlock_WOTL = ((System.Windows.Controls.Button)(target));
            
            #line 3419 "..\..\Controls\GameControlWOTL.xaml"
            this.ButtonReportViewInfoBlock_WOTL.Click += new System.Windows.RoutedEventHandler(this.ReportViewButton_Click);
            
            #line default
            #line hidden
            return;
            case 162:
            this.ButtonRepairInfoBlock_WOTL = ((System.Windows.Controls.Button)(target));
            return;
            case 163:
            this.GridCheckProgress_WOTL = ((System.Windows.Controls.Grid)(target));
            return;
            case 164:
            this.ProgressBarForCheck_WOTL = ((System.Windows.Controls.ProgressBar)(target));
            return;
            case 165:
            this.TextBlockProgressInfo_WOTL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 166:
            this.TextBlockProgressInfoPercent_WOTL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 167:
            this.ButtonPause_WOTL = ((System.Windows.Controls.Button)(target));
            
            #line 3509 "..\..\Controls\GameControlWOTL.xaml"
            this.ButtonPause_WOTL.Click += new System.Windows.RoutedEventHandler(this.ButtonPause_Click);
            
            #line default
            #line hidden
            return;
            case 168:
            this.TabItem_WOWSL = ((System.Windows.Controls.TabItem)(target));
            return;
            case 169:
            
            #line 3550 "..\..\Controls\GameControlWOWSL.xaml"
            ((System.Windows.Controls.Grid)(target)).MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.GridForWindowMove_MouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 170:
            this.GridSettings_WOWSL = ((System.Windows.Controls.Grid)(target));
            return;
            case 171:
            this.ToggleButtonClientInfo_WOWSL = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 172:
            this.ExpanderClientInfo_WOWSL = ((System.Windows.Controls.Expander)(target));
            return;
            case 173:
            
            #line 3591 "..\..\Controls\GameControlWOWSL.xaml"
            ((System.Windows.Controls.StackPanel)(target)).MouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.StackPanel_MouseWheel);
            
            #line default
            #line hidden
            
            #line 3592 "..\..\Controls\GameControlWOWSL.xaml"
            ((System.Windows.Controls.StackPanel)(target)).PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.StackPanel_PreviewMouseWheel);
            
            #line default
            #line hidden
            return;
            case 174:
            this.ListBoxClientInfo_WOWSL = ((System.Windows.Controls.ListBox)(target));
            
            #line 3605 "..\..\Controls\GameControlWOWSL.xaml"
            this.ListBoxClientInfo_WOWSL.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.ListBoxClientInfo_All_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            
            #line 3606 "..\..\Controls\GameControlWOWSL.xaml"
            this.ListBoxClientInfo_WOWSL.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ListBoxClientInfoWOWS_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 175:
            this.ToggleButtonSettings_WOWSL = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 176:
            this.ExpanderSettings_WOWSL = ((System.Windows.Controls.Expander)(target));
            return;
            case 177:
            this.ComboBoxGraphicApi_WOWSL = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 178:
            this.ComboBoxItemDX9_WOWSL = ((System.Windows.Controls.ComboBoxItem)(target));
            
            #line 3716 "..\..\Controls\GameControlWOWSL.xaml"
            this.ComboBoxItemDX9_WOWSL.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.ComboBoxItemDX_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 179:
            this.ComboBoxItemDX11_WOWSL = ((System.Windows.Controls.ComboBoxItem)(target));
            
            #line 3721 "..\..\Controls\GameControlWOWSL.xaml"
            this.ComboBoxItemDX11_WOWSL.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.ComboBoxItemDX_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 180:
            this.CheckBoxEnableDumps_WOWSL = ((System.Windows.Controls.CheckBox)(target));
            
            #line 3726 "..\..\Controls\GameControlWOWSL.xaml"
            this.CheckBoxEnableDumps_WOWSL.Click += new System.Windows.RoutedEventHandler(this.CheckBoxEnableDumpsWOWS_Click);
            
            #line default
            #line hidden
            return;
            case 181:
            this.GridLinks_WOWSL = ((System.Windows.Controls.Grid)(target));
            return;
            case 182:
            this.ToggleButtonLinks_WOWSL = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 183:
            this.ExpanderLinks_WOWSL = ((System.Windows.Controls.Expander)(target));
            return;
            case 184:
            this.TextBoxKnownBase_WOWSL = ((System.Windows.Controls.TextBox)(target));
            
            #line 3823 "..\..\Controls\GameControlWOWSL.xaml"
            this.TextBoxKnownBase_WOWSL.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 186:
            
            #line 3833 "..\..\Controls\GameControlWOWSL.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 187:
            
            #line 3866 "..\..\Controls\GameControlWOWSL.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 188:
            
            #line 3911 "..\..\Controls\GameControlWOWSL.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 189:
            
            #line 3946 "..\..\Controls\GameControlWOWSL.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 190:
            
            #line 3981 "..\..\Controls\GameControlWOWSL.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 191:
            
            #line 4029 "..\..\Controls\GameControlWOWSL.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 192:
            this.TextBlockSystemParam_WOWSL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 193:
            
            #line 4070 "..\..\Controls\GameControlWOWSL.xaml"
            ((System.Windows.Controls.StackPanel)(target)).MouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.StackPanel_MouseWheel);
            
            #line default
            #line hidden
            
            #line 4071 "..\..\Controls\GameControlWOWSL.xaml"
            ((System.Windows.Controls.StackPanel)(target)).PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.StackPanel_PreviewMouseWheel);
            
            #line default
            #line hidden
            return;
            case 194:
            this.TextBlockOSInfo_WOWSL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 195:
            this.GridOSVersion_WOWSL = ((System.Windows.Controls.Grid)(target));
            return;
            case 196:
            this.TextBlockOSName_WOWSL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 197:
            this.TextBlockProcessorInfo_WOWSL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 198:
            this.GridProcessor_WOWSL = ((System.Windows.Controls.Grid)(target));
            return;
            case 199:
            this.TextBlockProcessorName_WOWSL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 200:
            this.TextBlockCpuClock_WOWSL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 201:
            this.RunCpuClockInfo_WOWSL = ((System.Windows.Documents.Run)(target));
            return;
            case 202:
            this.TextBlockRAMInfo_WOWSL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 203:
            this.GridRAM_WOWSL = ((System.Windows.Controls.Grid)(target));
            return;
            case 204:
            this.TextBlockRAM_WOWSL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 205:
            this.TextBlockVideoCardsInfo_WOWSL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 206:
            this.ListBoxVideoCards_WOWSL = ((System.Windows.Controls.ListBox)(target));
            return;
            case 207:
            this.TextBlockGenConformConfig_WOWSL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 208:
            this.TextBlockClientPathInfo_WOWSL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 209:
            this.TextBlockClientPath_WOWSL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 210:
            this.TextBlockClientCheckSettings_WOWSL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 211:
            this.CheckBoxcheckClient_WOWSL = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 212:
            this.CheckBoxCheckFirewall_WOWSL = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 213:
            this.CheckBoxCheckPathPing_WOWSL = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 214:
            this.ExpanderServersSelect_WOWSL = ((System.Windows.Controls.Expander)(target));
            return;
            case 215:
            this.ListBoxServersList_WOWSL = ((System.Windows.Controls.ListBox)(target));
            return;
            case 217:
            this.StackPanelAdditionInfo_WOWSL = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 218:
            this.TextBlockAdditionInfo_WOWSL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 219:
            this.TextBlockScreensInfo_WOWSL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 220:
            this.TextBlockScreensCount_WOWSL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 221:
            this.ButtonSelectScreens_WOWSL = ((System.Windows.Controls.Button)(target));
            
            #line 4427 "..\..\Controls\GameControlWOWSL.xaml"
            this.ButtonSelectScreens_WOWSL.Click += new System.Windows.RoutedEventHandler(this.ButtonSelectScreens_Click);
            
            #line default
            #line hidden
            return;
            case 222:
            this.TextBlockReplaysInfo_WOWSL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 223:
            this.TextBlockReplaysCount_WOWSL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 224:
            this.ButtonSelectReplays_WOWSL = ((System.Windows.Controls.Button)(target));
            
            #line 4462 "..\..\Controls\GameControlWOWSL.xaml"
            this.ButtonSelectReplays_WOWSL.Click += new System.Windows.RoutedEventHandler(this.ButtonSelectReplays_Click);
            
            #line default
            #line hidden
            return;
            case 225:
            this.TextBoxLog_WOWSL = ((System.Windows.Controls.TextBox)(target));
            return;
            case 226:
            this.TextBlockClientVersion_WOWSL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 227:
            this.GridButtonCheckStart_WOWSL = ((System.Windows.Controls.Grid)(target));
            return;
            case 228:
            this.GridWithButtonCheckStart_WOWSL = ((System.Windows.Controls.Grid)(target));
            return;
            case 229:
            this.ButtonCheckStart_WOWSL = ((System.Windows.Controls.Button)(target));
            
            #line 4527 "..\..\Controls\GameControlWOWSL.xaml"
            this.ButtonCheckStart_WOWSL.Click += new System.Windows.RoutedEventHandler(this.ButtonCheckStart_Click);
            
            #line default
            #line hidden
            return;
            case 230:
            this.ToggleButtonCheckStart_WOWSL = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 231:
            this.ExpanderStartToolTip_WOWSL = ((System.Windows.Controls.Expander)(target));
            return;
            case 232:
            this.TextBoxOpenReport_WOWSL = ((System.Windows.Controls.TextBox)(target));
            
            #line 4691 "..\..\Controls\GameControlWOWSL.xaml"
            this.TextBoxOpenReport_WOWSL.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenReport_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 233:
            this.TextBoxViewReport_WOWSL = ((System.Windows.Controls.TextBox)(target));
            
            #line 4706 "..\..\Controls\GameControlWOWSL.xaml"
            this.TextBoxViewReport_WOWSL.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxViewReport_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 234:
            this.TextBoxCheckRestart_WOWSL = ((System.Windows.Controls.TextBox)(target));
            
            #line 4713 "..\..\Controls\GameControlWOWSL.xaml"
            this.TextBoxCheckRestart_WOWSL.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxCheckRestart_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 235:
            this.GridInfoBlock_WOWSL = ((System.Windows.Controls.Grid)(target));
            return;
            case 236:
            this.BorderInfoBlock_WOWSL = ((System.Windows.Controls.Border)(target));
            return;
            case 237:
            this.PathArrowInfoBlock_WOWSL = ((System.Windows.Shapes.Path)(target));
            return;
            case 238:
            this.IconInfoBlock_WOWSL = ((System.Windows.Controls.ContentControl)(target));
            return;
            case 239:
            this.TextBlockInfoBlock_WOWSL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 240:
            this.RunBlockInfoBlock_WOWSL = ((System.Windows.Documents.Run)(target));
            return;
            case 241:
            
            #line 4778 "..\..\Controls\GameControlWOWSL.xaml"
            ((System.Windows.Documents.Run)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.RunBlocAdditional_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 242:
            this.BorderLineInfoBlock_WOWSL = ((System.Windows.Controls.Border)(target));
            return;
            case 243:
            this.ButtonStart_WOWSL = ((System.Windows.Controls.Button)(target));
            
            #line 4803 "..\..\Controls\GameControlWOWSL.xaml"
            this.ButtonStart_WOWSL.Click += new System.Windows.RoutedEventHandler(this.ButtonStart_Click);
            
            #line default
            #line hidden
            return;
            case 244:
            this.ButtonReportViewInfoBlock_WOWSL = ((System.Windows.Controls.Button)(target));
            
            #line 4804 "..\..\Controls\GameControlWOWSL.xaml"
            this.ButtonReportViewInfoBlock_WOWSL.Click += new System.Windows.RoutedEventHandler(this.ReportViewButton_Click);
            
            #line default
            #line hidden
            return;
            case 245:
            this.ButtonRepairInfoBlock_WOWSL = ((System.Windows.Controls.Button)(target));
            return;
            case 246:
            this.GridCheckProgress_WOWSL = ((System.Windows.Controls.Grid)(target));
            return;
            case 247:
            this.ProgressBarForCheck_WOWSL = ((System.Windows.Controls.ProgressBar)(target));
            return;
            case 248:
            this.TextBlockProgressInfo_WOWSL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 249:
            this.TextBlockProgressInfoPercent_WOWSL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 250:
            this.ButtonPause_WOWSL = ((System.Windows.Controls.Button)(target));
            
            #line 4894 "..\..\Controls\GameControlWOWSL.xaml"
            this.ButtonPause_WOWSL.Click += new System.Windows.RoutedEventHandler(this.ButtonPause_Click);
            
            #line default
            #line hidden
            return;
            case 251:
            this.TabItem_WOTBlitzL = ((System.Windows.Controls.TabItem)(target));
            return;
            case 252:
            this.Grid_WOTBlitzL = ((System.Windows.Controls.Grid)(target));
            
            #line 4930 "..\..\Controls\GameControlWOTBlitzL.xaml"
            this.Grid_WOTBlitzL.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.GridForWindowMove_MouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 253:
            this.GridSettings_WOTBlitzL = ((System.Windows.Controls.Grid)(target));
            return;
            case 254:
            this.ToggleButtonSettings_WOTBlitzL = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 255:
            this.ExpanderSettings_WOTBlitzL = ((System.Windows.Controls.Expander)(target));
            return;
            case 256:
            this.ToggleButtonClientInfo_WOTBlitzL = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 257:
            this.ExpanderClientInfo_WOTBlitzL = ((System.Windows.Controls.Expander)(target));
            return;
            case 258:
            
            #line 4983 "..\..\Controls\GameControlWOTBlitzL.xaml"
            ((System.Windows.Controls.StackPanel)(target)).MouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.StackPanel_MouseWheel);
            
            #line default
            #line hidden
            
            #line 4984 "..\..\Controls\GameControlWOTBlitzL.xaml"
            ((System.Windows.Controls.StackPanel)(target)).PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.StackPanel_PreviewMouseWheel);
            
            #line default
            #line hidden
            return;
            case 259:
            this.ListBoxClientInfo_WOTBlitzL = ((System.Windows.Controls.ListBox)(target));
            
            #line 4996 "..\..\Controls\GameControlWOTBlitzL.xaml"
            this.ListBoxClientInfo_WOTBlitzL.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.ListBoxClientInfo_All_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            
            #line 4997 "..\..\Controls\GameControlWOTBlitzL.xaml"
            this.ListBoxClientInfo_WOTBlitzL.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ListBoxClientInfo_All_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 260:
            this.GridLinks_WOTBlitzL = ((System.Windows.Controls.Grid)(target));
            return;
            case 261:
            this.ToggleButtonLinks_WOTBlitzL = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 262:
            this.ExpanderLinks_WOTBlitzL = ((System.Windows.Controls.Expander)(target));
            return;
            case 263:
            this.TextBoxKnownBase_WOTBlitzL = ((System.Windows.Controls.TextBox)(target));
            
            #line 5146 "..\..\Controls\GameControlWOTBlitzL.xaml"
            this.TextBoxKnownBase_WOTBlitzL.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 265:
            
            #line 5156 "..\..\Controls\GameControlWOTBlitzL.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 266:
            
            #line 5189 "..\..\Controls\GameControlWOTBlitzL.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 267:
            
            #line 5234 "..\..\Controls\GameControlWOTBlitzL.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 268:
            
            #line 5292 "..\..\Controls\GameControlWOTBlitzL.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 269:
            
            #line 5327 "..\..\Controls\GameControlWOTBlitzL.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 270:
            
            #line 5362 "..\..\Controls\GameControlWOTBlitzL.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 271:
            this.TextBlockSystemParam_WOTBlitzL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 272:
            
            #line 5411 "..\..\Controls\GameControlWOTBlitzL.xaml"
            ((System.Windows.Controls.StackPanel)(target)).MouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.StackPanel_MouseWheel);
            
            #line default
            #line hidden
            
            #line 5412 "..\..\Controls\GameControlWOTBlitzL.xaml"
            ((System.Windows.Controls.StackPanel)(target)).PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.StackPanel_PreviewMouseWheel);
            
            #line default
            #line hidden
            return;
            case 273:
            this.TextBlockOSInfo_WOTBlitzL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 274:
            this.GridOSVersion_WOTBlitzL = ((System.Windows.Controls.Grid)(target));
            return;
            case 275:
            this.TextBlockOSName_WOTBlitzL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 276:
            this.TextBlockProcessorInfo_WOTBlitzL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 277:
            this.GridProcessor_WOTBlitzL = ((System.Windows.Controls.Grid)(target));
            return;
            case 278:
            this.TextBlockProcessorName_WOTBlitzL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 279:
            this.TextBlockCpuClock_WOTBlitzL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 280:
            this.RunCpuClockInfo_WOTBlitzL = ((System.Windows.Documents.Run)(target));
            return;
            case 281:
            this.TextBlockRAMInfo_WOTBlitzL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 282:
            this.GridRAM_WOTBlitzL = ((System.Windows.Controls.Grid)(target));
            return;
            case 283:
            this.TextBlockRAM_WOTBlitzL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 284:
            this.TextBlockVideoCardsInfo_WOTBlitzL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 285:
            this.ListBoxVideoCards_WOTBlitzL = ((System.Windows.Controls.ListBox)(target));
            return;
            case 286:
            this.TextBlockGenConformConfig_WOTBlitzL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 287:
            this.TextBlockClientPathInfo_WOTBlitzL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 288:
            this.TextBlockClientPath_WOTBlitzL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 289:
            this.TextBlockClientCheckSettings_WOTBlitzL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 290:
            this.CheckBoxcheckClient_WOTBlitzL = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 291:
            this.CheckBoxCheckFirewall_WOTBlitzL = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 292:
            this.CheckBoxCheckPathPing_WOTBlitzL = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 293:
            this.ExpanderServersSelect_WOTBlitzL = ((System.Windows.Controls.Expander)(target));
            return;
            case 294:
            this.ListBoxServersList_WOTBlitzL = ((System.Windows.Controls.ListBox)(target));
            return;
            case 296:
            this.StackPanelAdditionInfo_WOTBlitzL = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 297:
            this.TextBlockAdditionInfo_WOTBlitzL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 298:
            this.TextBlockScreensInfo_WOTBlitzL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 299:
            this.TextBlockScreensCount_WOTBlitzL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 300:
            this.ButtonSelectScreens_WOTBlitzL = ((System.Windows.Controls.Button)(target));
            
            #line 5695 "..\..\Controls\GameControlWOTBlitzL.xaml"
            this.ButtonSelectScreens_WOTBlitzL.Click += new System.Windows.RoutedEventHandler(this.ButtonSelectScreens_Click);
            
            #line default
            #line hidden
            return;
            case 301:
            this.TextBlockReplaysInfo_WOTBlitzL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 302:
            this.TextBlockReplaysCount_WOTBlitzL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 303:
            this.ButtonSelectReplays_WOTBlitzL = ((System.Windows.Controls.Button)(target));
            
            #line 5730 "..\..\Controls\GameControlWOTBlitzL.xaml"
            this.ButtonSelectReplays_WOTBlitzL.Click += new System.Windows.RoutedEventHandler(this.ButtonSelectReplays_Click);
            
            #line default
            #line hidden
            return;
            case 304:
            this.TextBoxLog_WOTBlitzL = ((System.Windows.Controls.TextBox)(target));
            return;
            case 305:
            this.TextBlockSensorsInf_WOTBlitzL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 306:
            this.GridButtonCheckStart_WOTBlitzL = ((System.Windows.Controls.Grid)(target));
            return;
            case 307:
            this.GridWithButtonCheckStart_WOTBlitzL = ((System.Windows.Controls.Grid)(target));
            return;
            case 308:
            this.ButtonCheckStart_WOTBlitzL = ((System.Windows.Controls.Button)(target));
            
            #line 5801 "..\..\Controls\GameControlWOTBlitzL.xaml"
            this.ButtonCheckStart_WOTBlitzL.Click += new System.Windows.RoutedEventHandler(this.ButtonCheckStart_Click);
            
            #line default
            #line hidden
            return;
            case 309:
            this.ToggleButtonCheckStart_WOTBlitzL = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 310:
            this.ExpanderStartToolTip_WOTBlitzL = ((System.Windows.Controls.Expander)(target));
            return;
            case 311:
            this.TextBoxOpenReport_WOTBlitzL = ((System.Windows.Controls.TextBox)(target));
            
            #line 5977 "..\..\Controls\GameControlWOTBlitzL.xaml"
            this.TextBoxOpenReport_WOTBlitzL.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenReport_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 312:
            this.TextBoxViewReport_WOTBlitzL = ((System.Windows.Controls.TextBox)(target));
            
            #line 5990 "..\..\Controls\GameControlWOTBlitzL.xaml"
            this.TextBoxViewReport_WOTBlitzL.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxViewReport_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 313:
            this.TextBoxCheckRestart_WOTBlitzL = ((System.Windows.Controls.TextBox)(target));
            
            #line 5997 "..\..\Controls\GameControlWOTBlitzL.xaml"
            this.TextBoxCheckRestart_WOTBlitzL.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxCheckRestart_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 314:
            this.GridInfoBlock_WOTBlitzL = ((System.Windows.Controls.Grid)(target));
            return;
            case 315:
            this.BorderInfoBlock_WOTBlitzL = ((System.Windows.Controls.Border)(target));
            return;
            case 316:
            this.PathArrowInfoBlock_WOTBlitzL = ((System.Windows.Shapes.Path)(target));
            return;
            case 317:
            this.IconInfoBlock_WOTBlitzL = ((System.Windows.Controls.ContentControl)(target));
            return;
            case 318:
            this.TextBlockInfoBlock_WOTBlitzL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 319:
            this.RunBlockInfoBlock_WOTBlitzL = ((System.Windows.Documents.Run)(target));
            return;
            case 320:
            
            #line 6053 "..\..\Controls\GameControlWOTBlitzL.xaml"
            ((System.Windows.Documents.Run)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.RunBlocAdditional_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 321:
            this.BorderLineInfoBlock_WOTBlitzL = ((System.Windows.Controls.Border)(target));
            return;
            case 322:
            this.ButtonStart_WOTBlitzL = ((System.Windows.Controls.Button)(target));
            
            #line 6069 "..\..\Controls\GameControlWOTBlitzL.xaml"
            this.ButtonStart_WOTBlitzL.Click += new System.Windows.RoutedEventHandler(this.ButtonStart_Click);
            
            #line default
            #line hidden
            return;
            case 323:
            this.ButtonReportViewInfoBlock_WOTBlitzL = ((System.Windows.Controls.Button)(target));
            
            #line 6070 "..\..\Controls\GameControlWOTBlitzL.xaml"
            this.ButtonReportViewInfoBlock_WOTBlitzL.Click += new System.Windows.RoutedEventHandler(this.ReportViewButton_Click);
            
            #line default
            #line hidden
            return;
            case 324:
            this.ButtonRepairInfoBlock_WOTBlitzL = ((System.Windows.Controls.Button)(target));
            return;
            case 325:
            this.GridCheckProgress_WOTBlitzL = ((System.Windows.Controls.Grid)(target));
            return;
            case 326:
            this.ProgressBarForCheck_WOTBlitzL = ((System.Windows.Controls.ProgressBar)(target));
            return;
            case 327:
            this.TextBlockProgressInfo_WOTBlitzL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 328:
            this.TextBlockProgressInfoPercent_WOTBlitzL = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 329:
            this.ButtonPause_WOTBlitzL = ((System.Windows.Controls.Button)(target));
            
            #line 6164 "..\..\Controls\GameControlWOTBlitzL.xaml"
            this.ButtonPause_WOTBlitzL.Click += new System.Windows.RoutedEventHandler(this.ButtonPause_Click);
            
            #line default
            #line hidden
            return;
            case 330:
            this.TabItemAddClient = ((System.Windows.Controls.TabItem)(target));
            return;
            case 331:
            this.TabItem_NET = ((System.Windows.Controls.TabItem)(target));
            return;
            case 332:
            this.GridSettings_NET = ((System.Windows.Controls.Grid)(target));
            return;
            case 333:
            this.ToggleButtonSettings_NET = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 334:
            this.ExpanderSettings_NET = ((System.Windows.Controls.Expander)(target));
            return;
            case 335:
            this.ToggleButtonClientInfo_NET = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 336:
            this.ExpanderClientInfo_NET = ((System.Windows.Controls.Expander)(target));
            return;
            case 337:
            this.PopupClientInfo_NET = ((System.Windows.Controls.Primitives.Popup)(target));
            return;
            case 338:
            
            #line 6224 "..\..\Controls\GameControlNET.xaml"
            ((System.Windows.Controls.StackPanel)(target)).MouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.StackPanel_MouseWheel);
            
            #line default
            #line hidden
            
            #line 6225 "..\..\Controls\GameControlNET.xaml"
            ((System.Windows.Controls.StackPanel)(target)).PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.StackPanel_PreviewMouseWheel);
            
            #line default
            #line hidden
            return;
            case 339:
            this.ListBoxClientInfo_NET = ((System.Windows.Controls.ListBox)(target));
            
            #line 6241 "..\..\Controls\GameControlNET.xaml"
            this.ListBoxClientInfo_NET.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.ListBoxClientInfo_All_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 340:
            this.GridLinks_NET = ((System.Windows.Controls.Grid)(target));
            return;
            case 341:
            this.ToggleButtonLinks_NET = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 342:
            this.ExpanderLinks_NET = ((System.Windows.Controls.Expander)(target));
            return;
            case 343:
            this.PopupLinks_NET = ((System.Windows.Controls.Primitives.Popup)(target));
            return;
            case 344:
            this.GridPopupLinks_NET = ((System.Windows.Controls.Grid)(target));
            return;
            case 345:
            this.StackPanelLinks_NET = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 346:
            this.TextBoxKnownBase_NET = ((System.Windows.Controls.TextBox)(target));
            
            #line 6453 "..\..\Controls\GameControlNET.xaml"
            this.TextBoxKnownBase_NET.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 348:
            this.LastBorderLineInLinks_NET = ((System.Windows.Controls.Border)(target));
            return;
            case 349:
            
            #line 6464 "..\..\Controls\GameControlNET.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 350:
            
            #line 6497 "..\..\Controls\GameControlNET.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 351:
            
            #line 6533 "..\..\Controls\GameControlNET.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 352:
            
            #line 6569 "..\..\Controls\GameControlNET.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 353:
            
            #line 6605 "..\..\Controls\GameControlNET.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 354:
            
            #line 6641 "..\..\Controls\GameControlNET.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 355:
            this.TextBlockListServersInfo_NET = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 356:
            
            #line 6684 "..\..\Controls\GameControlNET.xaml"
            ((System.Windows.Controls.StackPanel)(target)).MouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.StackPanel_MouseWheel);
            
            #line default
            #line hidden
            
            #line 6685 "..\..\Controls\GameControlNET.xaml"
            ((System.Windows.Controls.StackPanel)(target)).PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.StackPanel_PreviewMouseWheel);
            
            #line default
            #line hidden
            return;
            case 357:
            this.ListBoxServers = ((System.Windows.Controls.ListBox)(target));
            return;
            case 358:
            this.TextBlockServersInfo_NET = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 359:
            this.TextBlockClientPath_NET = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 360:
            this.TextBlockChartPath_NET = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 361:
            this.listViewMtrChart_NET = ((TalnoNor.Controls.KirplotterUserControl)(target));
            return;
            case 362:
            this.TextBlockResultInf_NET = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 363:
            this.GridButtonCheckStart_NET = ((System.Windows.Controls.Grid)(target));
            return;
            case 364:
            this.GridWithButtonCheckStart_NET = ((System.Windows.Controls.Grid)(target));
            return;
            case 365:
            this.ButtonCheckStart_NET = ((System.Windows.Controls.Button)(target));
            
            #line 6930 "..\..\Controls\GameControlNET.xaml"
            this.ButtonCheckStart_NET.Click += new System.Windows.RoutedEventHandler(this.ButtonCheckStart_Click);
            
            #line default
            #line hidden
            return;
            case 366:
            this.ToggleButtonCheckStart_NET = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 367:
            this.ExpanderStartToolTip_NET = ((System.Windows.Controls.Expander)(target));
            return;
            case 368:
            this.PopupStartToolTip_NET = ((System.Windows.Controls.Primitives.Popup)(target));
            return;
            case 369:
            this.GridStartToolTip_NET = ((System.Windows.Controls.Grid)(target));
            return;
            case 370:
            this.TextBoxOpenReport_NET = ((System.Windows.Controls.TextBox)(target));
            
            #line 7110 "..\..\Controls\GameControlNET.xaml"
            this.TextBoxOpenReport_NET.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenReport_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 371:
            this.TextBoxViewReport_NET = ((System.Windows.Controls.TextBox)(target));
            
            #line 7130 "..\..\Controls\GameControlNET.xaml"
            this.TextBoxViewReport_NET.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxViewReport_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 372:
            this.TextBoxCheckRestart_NET = ((System.Windows.Controls.TextBox)(target));
            
            #line 7147 "..\..\Controls\GameControlNET.xaml"
            this.TextBoxCheckRestart_NET.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxCheckRestart_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 373:
            this.GridInfoBlock_NET = ((System.Windows.Controls.Grid)(target));
            return;
            case 374:
            this.BorderInfoBlock_NET = ((System.Windows.Controls.Border)(target));
            return;
            case 375:
            this.PathArrowInfoBlock_NET = ((System.Windows.Shapes.Path)(target));
            return;
            case 376:
            this.IconInfoBlock_NET = ((System.Windows.Controls.ContentControl)(target));
            return;
            case 377:
            this.TextBlockInfoBlock_NET = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 378:
            this.RunBlockInfoBlock_NET = ((System.Windows.Documents.Run)(target));
            return;
            case 379:
            
            #line 7214 "..\..\Controls\GameControlNET.xaml"
            ((System.Windows.Documents.Run)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.RunBlocAdditional_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 380:
            this.BorderLineInfoBlock_NET = ((System.Windows.Controls.Border)(target));
            return;
            case 381:
            this.ButtonStart_NET = ((System.Windows.Controls.Button)(target));
            
            #line 7234 "..\..\Controls\GameControlNET.xaml"
            this.ButtonStart_NET.Click += new System.Windows.RoutedEventHandler(this.ButtonStart_Click);
            
            #line default
            #line hidden
            return;
            case 382:
            this.ButtonReportViewInfoBlock_NET = ((System.Windows.Controls.Button)(target));
            
            #line 7235 "..\..\Controls\GameControlNET.xaml"
            this.ButtonReportViewInfoBlock_NET.Click += new System.Windows.RoutedEventHandler(this.ReportViewButton_Click);
            
            #line default
            #line hidden
            return;
            case 383:
            this.ButtonRepairInfoBlock_NET = ((System.Windows.Controls.Button)(target));
            return;
            case 384:
            this.GridCheckProgress_NET = ((System.Windows.Controls.Grid)(target));
            return;
            case 385:
            this.ProgressBarForCheck_NET = ((System.Windows.Controls.ProgressBar)(target));
            return;
            case 386:
            this.TextBlockProgressInfo_NET = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 387:
            this.RunProgressInfoBlock_NET = ((System.Windows.Documents.Run)(target));
            return;
            case 388:
            
            #line 7282 "..\..\Controls\GameControlNET.xaml"
            ((System.Windows.Documents.Run)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.RunBlocAdditional_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 389:
            
            #line 7294 "..\..\Controls\GameControlNET.xaml"
            ((System.Windows.Documents.Run)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.RunBlocAdditional_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 390:
            this.TextBlockProgressInfoPercent_NET = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 391:
            this.ButtonPause_NET = ((System.Windows.Controls.Button)(target));
            
            #line 7350 "..\..\Controls\GameControlNET.xaml"
            this.ButtonPause_NET.Click += new System.Windows.RoutedEventHandler(this.ButtonPause_Click);
            
            #line default
            #line hidden
            return;
            case 392:
            this.ToggleTableChart1_NET = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 393:
            this.ToggleGraphChart1_NET = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 394:
            this.ToggleMapChart_NET = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 395:
            this.TabItemViewReports = ((System.Windows.Controls.TabItem)(target));
            
            #line 7443 "..\..\Controls\GameControlNET.xaml"
            this.TabItemViewReports.AddHandler(System.Windows.Controls.Primitives.Selector.SelectedEvent, new System.Windows.RoutedEventHandler(this.OnTabSelected));
            
            #line default
            #line hidden
            return;
            case 396:
            this.GridSettings_REP = ((System.Windows.Controls.Grid)(target));
            return;
            case 397:
            this.ToggleButtonSettings_REP = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 398:
            this.ExpanderSettings_REP = ((System.Windows.Controls.Expander)(target));
            return;
            case 399:
            this.ToggleButtonClientInfo_REP = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 400:
            this.ExpanderClientInfo_REP = ((System.Windows.Controls.Expander)(target));
            return;
            case 401:
            this.PopupClientInfo_REP = ((System.Windows.Controls.Primitives.Popup)(target));
            return;
            case 402:
            
            #line 7505 "..\..\Controls\GameControlRPT.xaml"
            ((System.Windows.Controls.StackPanel)(target)).MouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.StackPanel_MouseWheel);
            
            #line default
            #line hidden
            
            #line 7506 "..\..\Controls\GameControlRPT.xaml"
            ((System.Windows.Controls.StackPanel)(target)).PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.StackPanel_PreviewMouseWheel);
            
            #line default
            #line hidden
            return;
            case 403:
            this.ListBoxClientInfo_REP = ((System.Windows.Controls.ListBox)(target));
            
            #line 7522 "..\..\Controls\GameControlRPT.xaml"
            this.ListBoxClientInfo_REP.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.ListBoxClientInfo_All_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 404:
            this.GridLinks_REP = ((System.Windows.Controls.Grid)(target));
            return;
            case 405:
            this.ToggleButtonLinks_REP = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 406:
            this.ExpanderLinks_REP = ((System.Windows.Controls.Expander)(target));
            return;
            case 407:
            this.PopupLinks_REP = ((System.Windows.Controls.Primitives.Popup)(target));
            return;
            case 408:
            this.GridPopupLinks_REP = ((System.Windows.Controls.Grid)(target));
            return;
            case 409:
            this.StackPanelLinks_REP = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 410:
            this.TextBoxKnownBase_REP = ((System.Windows.Controls.TextBox)(target));
            
            #line 7733 "..\..\Controls\GameControlRPT.xaml"
            this.TextBoxKnownBase_REP.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 412:
            this.LastBorderLineInLinks_REP = ((System.Windows.Controls.Border)(target));
            return;
            case 413:
            
            #line 7744 "..\..\Controls\GameControlRPT.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 414:
            
            #line 7777 "..\..\Controls\GameControlRPT.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 415:
            
            #line 7813 "..\..\Controls\GameControlRPT.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 416:
            
            #line 7849 "..\..\Controls\GameControlRPT.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 417:
            
            #line 7885 "..\..\Controls\GameControlRPT.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 418:
            
            #line 7921 "..\..\Controls\GameControlRPT.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 419:
            this.TextBlockReportCreated_REP = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 420:
            this.RunBlockReportCreated_REP = ((System.Windows.Documents.Run)(target));
            return;
            case 421:
            
            #line 7958 "..\..\Controls\GameControlRPT.xaml"
            ((System.Windows.Controls.StackPanel)(target)).MouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.StackPanel_MouseWheel);
            
            #line default
            #line hidden
            
            #line 7959 "..\..\Controls\GameControlRPT.xaml"
            ((System.Windows.Controls.StackPanel)(target)).PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.StackPanel_PreviewMouseWheel);
            
            #line default
            #line hidden
            return;
            case 422:
            this.TreeViewLogs = ((System.Windows.Controls.TreeView)(target));
            
            #line 7993 "..\..\Controls\GameControlRPT.xaml"
            this.TreeViewLogs.SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.TreeViewLogs_SelectedItemChanged);
            
            #line default
            #line hidden
            return;
            case 423:
            this.TreeViewItemDamageClientFiles = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 424:
            this.TreeViewItemDamageLocalFiles = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 425:
            this.TreeViewItemDamageLauncherFiles = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 426:
            this.TreeViewItemExtraneousFiles = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 427:
            this.TreeViewItemModsFiles = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 428:
            this.TreeViewItemInternalReports = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 429:
            this.TreeViewItemTalnoNorLog = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 430:
            this.TreeViewItemPythonLog = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 431:
            this.TreeViewItemPythonLog32 = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 432:
            this.TreeViewItemPythonLog64 = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 433:
            this.TreeViewItemMonitorLog32 = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 434:
            this.TreeViewItemMonitorLog64 = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 435:
            this.TreeViewItemWOTBLogs = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 436:
            this.TreeViewItemVersionXml = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 437:
            this.TreeViewItemApp_typeXml = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 438:
            this.TreeViewItemClientRunnerLog = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 439:
            this.TreeViewItemEngineConfigXml = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 440:
            this.TreeViewItemGuiUrlsXml = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 441:
            this.TreeViewItemLocaleConfigXml = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 442:
            this.TreeViewItemCommonClientLog = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 443:
            this.TreeViewItemNodeDebugLog = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 444:
            this.TreeViewItemNodeDebugLog32 = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 445:
            this.TreeViewItemNodeDebugLog64 = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 446:
            this.TreeViewItemCrashesWows = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 447:
            this.TreeViewItemCrashesWows32 = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 448:
            this.TreeViewItemCrashesWows64 = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 449:
            this.TreeViewItemDumpsWows = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 450:
            this.TreeViewItemDumpsWows32 = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 451:
            this.TreeViewItemDumpsWows64 = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 452:
            this.TreeViewItemZipFiles = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 453:
            this.TreeViewItemUserPreferencesXml = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 454:
            this.TreeViewItemPreferencesXml = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 455:
            this.TreeViewItemPreferencesXmlBak = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 456:
            this.TreeViewItemlocalOptionsYaml = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 457:
            this.TreeViewItemAdditionalFiles = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 458:
            this.TreeViewItemScreenshots = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 459:
            this.TreeViewItemReplays = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 460:
            this.TreeViewItemLauncherReports = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 461:
            this.TreeViewItemLauncherCfg = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 462:
            this.TreeViewItemLauncherLog = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 463:
            this.TreeViewItemLauncherLogBak = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 464:
            this.TreeViewItemWGCReports = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 465:
            this.TreeViewItemMetadataXml = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 466:
            this.TreeViewItemGameInfoXml = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 467:
            this.TreeViewItemGameInfoXmlBak = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 468:
            this.TreeViewItemWGCNotificationsXml = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 469:
            this.TreeViewItemWGCPreferencesXml = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 470:
            this.TreeViewItemWGCPreferencesXmlBak = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 471:
            this.TreeViewItemWGCReportingCfg = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 472:
            this.TreeViewItemWGCVersionXml = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 473:
            this.TreeViewItemWGCLog = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 474:
            this.TreeViewItemSteamReports = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 475:
            this.TreeViewItemAppmanifest = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 476:
            this.TreeViewItemMSStoreReports = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 477:
            this.TreeViewItemAppxmanifest = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 478:
            this.TreeViewItemEpicStoreReports = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 479:
            this.TreeViewItemEpicStoremanifest = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 480:
            this.TreeViewItemVkPlayReports = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 481:
            this.TreeViewItemVKPlayLastXml = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 482:
            this.TreeViewItemVKPlayMainLog = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 483:
            this.TreeViewItemVkPlaymanifestXmlGz = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 484:
            this.TreeViewItemExternalReports = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 485:
            this.TreeViewItemDXDiagLog = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 486:
            this.TreeViewItemProcessLog = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 487:
            this.TreeViewItemStartupLog = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 488:
            this.TreeViewItemInstProgramsLog = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 489:
            this.TreeViewItemWindowsEventLog = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 490:
            this.TreeViewItemDiskSmartLog = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 491:
            this.TreeViewItemDirectXFilesLog = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 492:
            this.TreeViewItemSensorsLog = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 493:
            this.TreeViewItemNetworkReports = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 494:
            this.TreeViewItemNetworkDiagLog = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 495:
            this.TreeViewItemServersLog = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 496:
            this.TreeViewItemTracertLog = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 497:
            this.TreeViewItemIPConfigLog = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 498:
            this.TreeViewItemPingMTULog = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 499:
            this.TreeViewItemConnectionsLog = ((System.Windows.Controls.TreeViewItem)(target));
            return;
            case 500:
            this.TextBlockReportsInfo_REP = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 501:
            this.TextBlockReportFile_REP = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 502:
            this.ComboBoxReportsList_REP = ((System.Windows.Controls.ComboBox)(target));
            
            #line 8092 "..\..\Controls\GameControlRPT.xaml"
            this.ComboBoxReportsList_REP.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ComboBoxReportsList_REP_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 503:
            this.TextBlockChartPath_REP = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 504:
            this.StackPanelLogList = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 505:
            this.TextBlockReportLogListName = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 506:
            this.ComboBoxLogList = ((System.Windows.Controls.ComboBox)(target));
            
            #line 8256 "..\..\Controls\GameControlRPT.xaml"
            this.ComboBoxLogList.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ComboBoxLogList_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 507:
            this.TextBoxReportLog = ((System.Windows.Controls.TextBox)(target));
            
            #line 8268 "..\..\Controls\GameControlRPT.xaml"
            this.TextBoxReportLog.AddHandler(System.Windows.Input.CommandManager.PreviewExecutedEvent, new System.Windows.Input.ExecutedRoutedEventHandler(this.textBox_PreviewExecuted));
            
            #line default
            #line hidden
            return;
            case 508:
            this.ListBoxReportLog = ((System.Windows.Controls.ListBox)(target));
            return;
            case 509:
            this.ListBoxImageLog = ((System.Windows.Controls.ListBox)(target));
            return;
            case 510:
            this.listTreeViewSens_REP = ((TalnoNor.Controls.TreeListView)(target));
            return;
            case 511:
            this.GridMtrChart_REP = ((System.Windows.Controls.Grid)(target));
            return;
            case 512:
            this.listViewMtr_REP = ((System.Windows.Controls.ListView)(target));
            return;
            case 513:
            this.Chart_REP = ((TalnoNor.Controls.ChartUserControl)(target));
            return;
            case 514:
            this.listViewMtrChart_REP = ((TalnoNor.Controls.KirplotterUserControl)(target));
            return;
            case 515:
            this.TextBlockResultInf_REP = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 516:
            this.GridButtonSendReport_REP = ((System.Windows.Controls.Grid)(target));
            return;
            case 517:
            this.GridWithButtonSendReport_REP = ((System.Windows.Controls.Grid)(target));
            return;
            case 518:
            this.ButtonSendReport_REP = ((System.Windows.Controls.Button)(target));
            
            #line 8542 "..\..\Controls\GameControlRPT.xaml"
            this.ButtonSendReport_REP.Click += new System.Windows.RoutedEventHandler(this.ButtonSendReport_REP_Click);
            
            #line default
            #line hidden
            return;
            case 519:
            this.ToggleButtonSendReport_REP = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 520:
            this.ExpanderSendReportToolTip_REP = ((System.Windows.Controls.Expander)(target));
            return;
            case 521:
            this.PopupSendReportToolTip_REP = ((System.Windows.Controls.Primitives.Popup)(target));
            return;
            case 522:
            this.TextBoxOpenReport_REP = ((System.Windows.Controls.TextBox)(target));
            
            #line 8756 "..\..\Controls\GameControlRPT.xaml"
            this.TextBoxOpenReport_REP.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenReport_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 523:
            this.TextBoxOpenFolder_REP = ((System.Windows.Controls.TextBox)(target));
            
            #line 8780 "..\..\Controls\GameControlRPT.xaml"
            this.TextBoxOpenFolder_REP.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenFolder_REP_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 524:
            this.GridInfoBlock_REP = ((System.Windows.Controls.Grid)(target));
            return;
            case 525:
            this.BorderInfoBlock_REP = ((System.Windows.Controls.Border)(target));
            return;
            case 526:
            this.PathArrowInfoBlock_REP = ((System.Windows.Shapes.Path)(target));
            return;
            case 527:
            this.IconInfoBlock_REP = ((System.Windows.Controls.ContentControl)(target));
            return;
            case 528:
            this.TextBlockInfoBlock_REP = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 529:
            this.RunBlockInfoBlock_REP = ((System.Windows.Documents.Run)(target));
            return;
            case 530:
            
            #line 8840 "..\..\Controls\GameControlRPT.xaml"
            ((System.Windows.Documents.Run)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.RunBlocAdditional_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 531:
            this.BorderLineInfoBlock_REP = ((System.Windows.Controls.Border)(target));
            return;
            case 532:
            this.ButtonStart_REP = ((System.Windows.Controls.Button)(target));
            return;
            case 533:
            this.ButtonReportViewInfoBlock_REP = ((System.Windows.Controls.Button)(target));
            return;
            case 534:
            this.ButtonRepairInfoBlock_REP = ((System.Windows.Controls.Button)(target));
            return;
            case 535:
            this.ButtonClearInfoBlock_REP = ((System.Windows.Controls.Button)(target));
            
            #line 8863 "..\..\Controls\GameControlRPT.xaml"
            this.ButtonClearInfoBlock_REP.Click += new System.Windows.RoutedEventHandler(this.ButtonClearInfoBlock_REP_Click);
            
            #line default
            #line hidden
            return;
            case 536:
            this.GridCheckProgress_REP = ((System.Windows.Controls.Grid)(target));
            return;
            case 537:
            this.ProgressBarForCheck_REP = ((System.Windows.Controls.ProgressBar)(target));
            return;
            case 538:
            this.TextBlockProgressInfo_REP = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 539:
            this.TextBlockProgressInfoPercent_REP = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 540:
            this.ButtonPause__REP = ((System.Windows.Controls.Button)(target));
            return;
            case 541:
            this.ToggleTableChart1_REP = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 542:
            this.ToggleGraphChart1_REP = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 543:
            this.ToggleMapChart_REP = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 544:
            this.GridForMinimize = ((System.Windows.Controls.Grid)(target));
            
            #line 9227 "..\..\MainWindow.xaml"
            this.GridForMinimize.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.GridForMinimize_MouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 545:
            this.MinimizeIcon1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 546:
            this.GridForCloseApp = ((System.Windows.Controls.Grid)(target));
            
            #line 9238 "..\..\MainWindow.xaml"
            this.GridForCloseApp.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.GridForCloseApp_MouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 547:
            this.CloseIcon1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 548:
            this.resizeGrip = ((System.Windows.Controls.Primitives.ResizeGrip)(target));
            
            #line 9245 "..\..\MainWindow.xaml"
            this.resizeGrip.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.WindowResize);
            
            #line default
            #line hidden
            return;
            case 549:
            this.TextBoxVersion = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 550:
            this.BlockGrid = ((System.Windows.Controls.Grid)(target));
            
            #line 9287 "..\..\MainWindow.xaml"
            this.BlockGrid.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.BlockGrid_MouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 551:
            this.tabControlLeftMenu = ((System.Windows.Controls.TabControl)(target));
            
            #line 9300 "..\..\MainWindow.xaml"
            this.tabControlLeftMenu.Loaded += new System.Windows.RoutedEventHandler(this.tbControlLeftMenu_Loaded);
            
            #line default
            #line hidden
            
            #line 9304 "..\..\MainWindow.xaml"
            this.tabControlLeftMenu.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.tabControlLeftMenu_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 552:
            this.TabItemApplication = ((System.Windows.Controls.TabItem)(target));
            
            #line 9324 "..\..\MainWindow.xaml"
            this.TabItemApplication.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TabItem_PreviewMouseLeftButtonDown_LeftMenuAnimation);
            
            #line default
            #line hidden
            return;
            case 553:
            this.GridForApplicationIcon = ((System.Windows.Controls.Grid)(target));
            return;
            case 554:
            this.TextBoxAbout = ((System.Windows.Controls.TextBox)(target));
            
            #line 9480 "..\..\MainWindow.xaml"
            this.TextBoxAbout.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxAbout_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 555:
            this.TextBoxWgNet = ((System.Windows.Controls.TextBox)(target));
            
            #line 9495 "..\..\MainWindow.xaml"
            this.TextBoxWgNet.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 556:
            this.TextBoxWiki = ((System.Windows.Controls.TextBox)(target));
            
            #line 9510 "..\..\MainWindow.xaml"
            this.TextBoxWiki.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 557:
            this.TextBoxSupport = ((System.Windows.Controls.TextBox)(target));
            
            #line 9525 "..\..\MainWindow.xaml"
            this.TextBoxSupport.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 558:
            this.TextBoxRegistration = ((System.Windows.Controls.TextBox)(target));
            
            #line 9536 "..\..\MainWindow.xaml"
            this.TextBoxRegistration.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 559:
            
            #line 9549 "..\..\MainWindow.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 560:
            
            #line 9561 "..\..\MainWindow.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 561:
            
            #line 9573 "..\..\MainWindow.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 562:
            
            #line 9586 "..\..\MainWindow.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 563:
            
            #line 9599 "..\..\MainWindow.xaml"
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 564:
            ((System.Windows.Controls.ContentControl)(target)).PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TextBoxOpenLink_PreviewMouseLeftButtonDown);
            return;
            case 565:
            this.TabItemNotifications = ((System.Windows.Controls.TabItem)(target));
            
            #line 9617 "..\..\MainWindow.xaml"
            this.TabItemNotifications.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TabItem_PreviewMouseLeftButtonDown_LeftMenuAnimation);
            
            #line default
            #line hidden
            return;
            case 566:
            this.GridForNotificationsIcon = ((System.Windows.Controls.Grid)(target));
            return;
            case 567:
            
            #line 9736 "..\..\MainWindow.xaml"
            ((System.Windows.Controls.StackPanel)(target)).MouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.StackPanel_MouseWheel);
            
            #line default
            #line hidden
            
            #line 9737 "..\..\MainWindow.xaml"
            ((System.Windows.Controls.StackPanel)(target)).PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.StackPanel_PreviewMouseWheel);
            
            #line default
            #line hidden
            return;
            case 568:
            this.ListBoxQueue = ((System.Windows.Controls.ListBox)(target));
            
            #line 9753 "..\..\MainWindow.xaml"
            this.ListBoxQueue.PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.ListBoxQueue_PreviewMouseDown);
            
            #line default
            #line hidden
            
            #line 9760 "..\..\MainWindow.xaml"
            this.ListBoxQueue.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ListBoxQueue_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 572:
            this.button3 = ((System.Windows.Controls.Button)(target));
            return;
            case 573:
            this.TabItemSettings = ((System.Windows.Controls.TabItem)(target));
            
            #line 10063 "..\..\MainWindow.xaml"
            this.TabItemSettings.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TabItem_PreviewMouseLeftButtonDown_LeftMenuAnimation);
            
            #line default
            #line hidden
            return;
            case 574:
            this.GridForSettingsIcon = ((System.Windows.Controls.Grid)(target));
            return;
            case 575:
            this.StackPanelSettings = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 576:
            this.ExpanderGeneral = ((System.Windows.Controls.Expander)(target));
            
            #line 10347 "..\..\MainWindow.xaml"
            this.ExpanderGeneral.Expanded += new System.Windows.RoutedEventHandler(this.ExpanderGeneral_Expanded);
            
            #line default
            #line hidden
            return;
            case 577:
            this.TextBlockInterfaceLanguage = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 578:
            this.ComboBoxLangChange = ((System.Windows.Controls.ComboBox)(target));
            
            #line 10399 "..\..\MainWindow.xaml"
            this.ComboBoxLangChange.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.comboBoxLangChange_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 579:
            this.ComboBoxItemRussianLang = ((System.Windows.Controls.ComboBoxItem)(target));
            return;
            case 580:
            this.ComboBoxItemEnglishLang = ((System.Windows.Controls.ComboBoxItem)(target));
            return;
            case 581:
            this.DrawingLayer = ((System.Windows.Media.DrawingGroup)(target));
            return;
            case 582:
            this.stripe = ((System.Windows.Media.GeometryDrawing)(target));
            return;
            case 583:
            this.stripe_1_ = ((System.Windows.Media.GeometryDrawing)(target));
            return;
            case 584:
            this.stripe_2_ = ((System.Windows.Media.GeometryDrawing)(target));
            return;
            case 585:
            this.stripe_3_ = ((System.Windows.Media.GeometryDrawing)(target));
            return;
            case 586:
            this.stripe_4_ = ((System.Windows.Media.GeometryDrawing)(target));
            return;
            case 587:
            this.stripe_5_ = ((System.Windows.Media.GeometryDrawing)(target));
            return;
            case 588:
            this.stripe_6_ = ((System.Windows.Media.GeometryDrawing)(target));
            return;
            case 589:
            this.ComboBoxItemZhCnLang = ((System.Windows.Controls.ComboBoxItem)(target));
            return;
            case 590:
            this.ExpanderUpdates = ((System.Windows.Controls.Expander)(target));
            
            #line 10690 "..\..\MainWindow.xaml"
            this.ExpanderUpdates.Expanded += new System.Windows.RoutedEventHandler(this.ExpanderGeneral_Expanded);
            
            #line default
            #line hidden
            return;
            case 591:
            this.btnsendmail1 = ((System.Windows.Controls.Button)(target));
            return;
            case 592:
            this.btnsendsms111 = ((System.Windows.Controls.Button)(target));
            return;
            case 593:
            this.ExpanderConnections = ((System.Windows.Controls.Expander)(target));
            
            #line 10749 "..\..\MainWindow.xaml"
            this.ExpanderConnections.Expanded += new System.Windows.RoutedEventHandler(this.ExpanderGeneral_Expanded);
            
            #line default
            #line hidden
            return;
            case 594:
            this.btnsendmail122 = ((System.Windows.Controls.Button)(target));
            return;
            case 595:
            this.BlockGridForAbout = ((System.Windows.Controls.Grid)(target));
            return;
            case 596:
            this.AboutGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 597:
            this.GridForCloseAbout = ((System.Windows.Controls.Grid)(target));
            
            #line 10827 "..\..\MainWindow.xaml"
            this.GridForCloseAbout.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.GridForCloseAbout_MouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 598:
            this.CloseIcon2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 599:
            this.TextBlockAboutInfo = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 600:
            this.TextBlockVersionInfo = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 601:
            this.TextBlockWgDates = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 602:
            this.GridWithDialogs = ((System.Windows.Controls.Grid)(target));
            return;
            case 603:
            this.ModalDialog = ((TalnoNor.Controls.ModalDialog)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
