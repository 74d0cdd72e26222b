/*
 * Code-behind for a WPF user control whose only work is loading its XAML layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Lorvolin.Bus.AdminConsole.ReportTool
{
    /// <summary>
    /// XPSレポート デバイス情報リスト表示View
    /// </summary>
    public partial class ReportDeviceInfoListView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ReportDeviceInfoListView()
        {
            InitializeComponent();
        }
    }
}
