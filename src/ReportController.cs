/*
 * Collects report inputs through public properties, then writes a report in the format chosen by
 * ReportFileType. SaveReportFile rejects an empty SaveDirPath or a None file type, creates the
 * save folder, and copies the properties into a new Excel, XPS or Kazool generator before calling
 * that generator's own SaveReportFile. The Excel and XPS branches use the front-page, camera and
 * device properties. The Kazool branch uses only the Kazool table and dictionary properties. The
 * caller must set the properties before calling SaveReportFile, because each call builds a fresh
 * generator from their current values.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using System.IO;
using System.Printing;
using System.Windows.Xps.Packaging;
using System.Windows.Xps;

namespace Lorvolin.Bus.AdminConsole.ReportTool
{
    public class ReportController
    {
        /// <summary>
        /// None is the constructor default, and SaveReportFile rejects it, so a caller must choose
        /// one of the other three values.
        /// </summary>
        public enum FileType
        {
            None,
            Excel,
            XPS,
            Kazool,
        }

        private const string REPORT_FOLDERNAME = "Report";

        //Parameters
        public ReportFrontPageInfo FrontPageInfo { get; set; }
        /// <summary>
        /// Passed as the same reference to the Excel and XPS generators and never read by the
        /// Kazool branch.
        /// </summary>
        public Dictionary<int, ReportCameraSettingInfo> CameraSettingInfoList { get; set; }
        public ReportDeviceInfo DeviceInfoCameraList { get; set; }
        public ReportDeviceInfo DeviceInfoOthersList { get; set; }
        public FileType ReportFileType { get; set; }
        /// <summary>
        /// May be relative, because MakeSaveDir resolves it to an absolute path before any
        /// generator sees it.
        /// </summary>
        public string SaveDirPath { get; set; }
        /// <summary>
        /// When left empty, the generator's own SaveFileName is not overwritten. The Kazool branch
        /// never reads this property and uses ExcelFileName instead.
        /// </summary>
        public string SaveFileName { get; set; }
        /// <summary>
        /// Defaults to 40 and is copied only into the XPS generator.
        /// </summary>
        public int LayoutMargin { get; set; }

        //KAZOOL
        public string          ExcelBasePath {get;set;}
        public string          ExcelFileName {get;set;}
        /// <summary>
        /// These table properties are handed to ExcelKazoolGenerator by reference without any null
        /// or size checks here, so their shape is whatever that generator expects.
        /// </summary>
        public List<List<string>> OutPutIn{get;set;}
        public List<List<string>> OutPutOut{get;set;}
        public List<List<string>> CompareIn{get;set;}
        public List<List<string>> CompareOut{get;set;}
        public List<List<string>> AreaIn{get;set;}
        public List<List<string>> AreaOut{get;set;}
        public List<List<string>> CompareAreaIn{get;set;}
        public List<List<string>> CompareAreaOut{get;set;}
        public List<List<string>> OutPutGroupIn{get;set;}
        public List<List<string>> OutPutGroupOut{get;set;}
        public List<List<string>> CompareGroupIn{get;set;}
        public List<List<string>> CompareGroupOut{get;set;}
        public List<List<string>> AreaGroupIn{get;set;}
        public List<List<string>> AreaGroupOut{get;set;}
        public List<List<string>> CompareAreaGroupIn{get;set;}
        public List<List<string>> CompareAreaGroupOut{get;set;}
        public List<string>    GroupName { get; set; }
        public Dictionary<int, string> DispInfo { get; set; }
        public Dictionary<int, string> ConfigInfo { get; set; }
        public List<Dictionary<int, string>> camInfoList {get;set;}
        /// <summary>
        /// Nested lookup from a string key, then a second string key, to an int-keyed dictionary.
        /// It is passed through unchanged to the Kazool generator.
        /// </summary>
        public Dictionary<string, Dictionary<string, Dictionary<int, string>>> groupSheetInfo {get;set;}
        public List<Dictionary<int, string>> gErrDetail {get;set;}
        public KazoolWord DispWord {get;set;}
        public Dictionary<string, int> AreaGroupCount {get;set;}

        /// <summary>
        /// Sets defaults only for the Excel/XPS inputs and the shared settings. Every Kazool
        /// property stays null until the caller assigns it.
        /// </summary>
        public ReportController()
        {
            FrontPageInfo = null;
            CameraSettingInfoList = null;
            DeviceInfoCameraList = null;
            DeviceInfoOthersList = null;
            SaveDirPath = string.Empty;
            ReportFileType = FileType.None;
            SaveFileName = string.Empty;
            LayoutMargin = 40;
        }
        public void SaveReportFile()
        {
            // Both checks run before MakeSaveDir, so invalid settings throw without creating any
            // folder.
            if (string.IsNullOrEmpty(SaveDirPath) == true)
            {   //保存パスが設定されていない場合は、System.InvalidOperationException()(保存先が未設定)で処理を終了
                throw new System.InvalidOperationException("SaveDirPath value can not be null or empty.");
            }
            if (ReportFileType == FileType.None)
            {   //ファイル形式が設定されていない場合は、System.InvalidOperationException()(保存ファイル形式が未設定)で処理を終了
                throw new System.InvalidOperationException("ReportFileType value is out of range.");
            }
            try
            {
                // Runs before the switch, so the folder is created even if the chosen generator
                // later throws.
                string saveDirPath = MakeSaveDir();
                switch (ReportFileType)
                {   //ファイル形式に応じて、Excelレポート生成処理、XPSレポート生成処理、またはKAZOOLレポート生成処理を実施

                    case FileType.Excel:
                        ExcelReportGenerator excelReport = new ExcelReportGenerator();
                        excelReport.FrontPageInfo = this.FrontPageInfo;
                        excelReport.CameraSettingInfoList = this.CameraSettingInfoList;
                        excelReport.DeviceInfoCameraList = this.DeviceInfoCameraList;
                        excelReport.DeviceInfoOthersList = this.DeviceInfoOthersList;
                        excelReport.SaveDirPath = saveDirPath;
                        // Only a non-empty name is copied, so the generator keeps its default name
                        // otherwise. The XPS branch below applies the same rule.
                        if (string.IsNullOrEmpty(this.SaveFileName) == false)
                        {   //ファイル名が指定されている場合は、指定した名前でレポート生成
                            excelReport.SaveFileName = this.SaveFileName;
                        }
                        excelReport.SaveReportFile();
                        excelReport = null;
                        break;

                    case FileType.XPS:
                        XPSReportGenerator xpsReport = new XPSReportGenerator();
                        // The XPS branch is the only one that receives LayoutMargin.
                        xpsReport.LayoutMargin = this.LayoutMargin;
                        xpsReport.FrontPageInfo = this.FrontPageInfo;
                        xpsReport.CameraSettingInfoList = this.CameraSettingInfoList;
                        xpsReport.DeviceInfoCameraList = this.DeviceInfoCameraList;
                        xpsReport.DeviceInfoOthersList = this.DeviceInfoOthersList;
                        xpsReport.SaveDirPath = saveDirPath;
                        if (string.IsNullOrEmpty(this.SaveFileName) == false)
                        {   //ファイル名が指定されている場合は、指定した名前でレポート生成
                            xpsReport.SaveFileName = this.SaveFileName;
                        }
                        xpsReport.SaveReportFile();
                        xpsReport = null;
                        break;

                    // This branch does not pass FrontPageInfo, the device lists, SaveFileName or
                    // LayoutMargin. It copies only the save folder and the Kazool properties.
                    case FileType.Kazool:
                        ExcelKazoolGenerator xlsgen = new ExcelKazoolGenerator();
                        xlsgen.SaveDirPath = saveDirPath;
                        xlsgen.ExcelBasePath = ExcelBasePath;
                        xlsgen.ExcelFileName = ExcelFileName;
                        xlsgen.OutPutIn = OutPutIn;
                        xlsgen.OutPutOut = OutPutOut;
                        xlsgen.CompareIn = CompareIn;
                        xlsgen.CompareOut = CompareOut;
                        xlsgen.AreaIn = AreaIn;
                        xlsgen.AreaOut = AreaOut;
                        xlsgen.CompareAreaIn = CompareAreaIn;
                        xlsgen.CompareAreaOut = CompareAreaOut;
                        xlsgen.OutPutGroupIn = OutPutGroupIn;
                        xlsgen.OutPutGroupOut = OutPutGroupOut;
                        xlsgen.CompareGroupIn = CompareGroupIn;
                        xlsgen.CompareGroupOut = CompareGroupOut;
                        xlsgen.AreaGroupIn = AreaGroupIn;
                        xlsgen.AreaGroupOut = AreaGroupOut;
                        xlsgen.CompareAreaGroupIn = CompareAreaGroupIn;
                        xlsgen.CompareAreaGroupOut = CompareAreaGroupOut;
                        xlsgen.GroupName = GroupName;
                        xlsgen.DispInfo = DispInfo;
                        xlsgen.ConfigInfo = ConfigInfo;
                        xlsgen.camInfoList = camInfoList;
                        xlsgen.groupSheetInfo = groupSheetInfo;
                        xlsgen.gErrDetail = gErrDetail;
                        xlsgen.DispWord = DispWord;
                        xlsgen.AreaGroupCount = AreaGroupCount;
                        xlsgen.SaveReportFile();

                        xlsgen = null;
                        break;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Returns SaveDirPath as an absolute path. For example, "out\reports" with a current
        /// directory of C:\app becomes C:\app\out\reports. Directory.CreateDirectory also creates
        /// any missing parent folders.
        /// </summary>
        private string MakeSaveDir()
        {
            string returnDirPath = this.SaveDirPath;
            if (Directory.Exists(returnDirPath) == false)
            {   //保存先フォルダが存在しない場合はフォルダ生成
                Directory.CreateDirectory(returnDirPath);
            }
            return Path.GetFullPath(returnDirPath);
        }
    }
}
