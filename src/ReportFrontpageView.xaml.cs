using System.Windows.Controls;

namespace Lorvolin.Bus.AdminConsole.ReportTool
{
    /// <summary>
    /// XPSレポート フロントページ表示View
    /// </summary>
    public partial class ReportFrontpageView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ReportFrontpageView()
        {
            InitializeComponent();
        }
    }
}
