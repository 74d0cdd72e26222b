using System.Collections.Generic;

namespace Lorvolin.Bus.AdminConsole.ReportTool
{
    /// <summary>
    /// レポート生成基本クラス
    /// </summary>
    internal abstract class ReportGeneratorBase
    {
        //========================================
        // プロパティ定義
        //========================================
        /// <summary>
        /// フロントページ情報リスト
        /// </summary>
        public ReportFrontPageInfo FrontPageInfo
        {
            get; set;
        }

        /// <summary>
        /// カメラ情報リスト
        /// </summary>
        public Dictionary<int, ReportCameraSettingInfo> CameraSettingInfoList
        {
            get; set;
        }

        /// <summary>
        /// カメラリスト情報
        /// </summary>
        public ReportDeviceInfo DeviceInfoCameraList
        {
            get; set;
        }

        /// <summary>
        /// その他項目情報
        /// </summary>
        public ReportDeviceInfo DeviceInfoOthersList
        {
            get; set;
        }

        /// <summary>
        /// 保存ディレクトリ
        /// </summary>
        public string SaveDirPath
        {
            get; set;
        }

        /// <summary>
        /// 保存ファイル名
        /// </summary>
        public string SaveFileName
        {
            get; set;
        }

        //========================================
        // メソッド定義
        //========================================
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ReportGeneratorBase()
        {
            FrontPageInfo = null;
            CameraSettingInfoList = null;
            DeviceInfoCameraList = null;
            DeviceInfoOthersList = null;
            SaveDirPath = string.Empty;
            SaveFileName = string.Empty;
        }
    }
}
