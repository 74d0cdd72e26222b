/*
 * Code-behind for a WPF user control whose only work is loading its XAML layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Lorvolin.Bus.AdminConsole.ReportTool
{
    /// <summary>
    /// XPSレポート カメラ情報ページの背景表示View
    /// </summary>
    public partial class ReportCameraDataBaseView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ReportCameraDataBaseView()
        {
            InitializeComponent();
        }
    }
}
