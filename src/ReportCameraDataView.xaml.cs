using System.Windows.Controls;

namespace Lorvolin.Bus.AdminConsole.ReportTool
{
    /// <summary>
    /// XPSレポート カメラ情報表示View
    /// </summary>
    public partial class ReportCameraDataView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ReportCameraDataView()
        {
            InitializeComponent();
        }
    }
}
