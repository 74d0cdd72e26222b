/*
 * Holds the report inputs (front page, camera blocks, two device lists) and the save location, and
 * wraps late-bound Excel access. Each helper calls Type.InvokeMember on the object's runtime type
 * with a member name and an argument array, so derived generators use Excel objects without
 * compile-time Excel types. The objects returned are COM references that the caller has to
 * release.
 */
using System.Collections.Generic;
using System.Reflection;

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
            // All data starts as null and both path strings as empty. The Make methods treat null
            // data as nothing to write, and derived constructors may overwrite SaveFileName after
            // this runs.
            FrontPageInfo = null;
            CameraSettingInfoList = null;
            DeviceInfoCameraList = null;
            DeviceInfoOthersList = null;
            SaveDirPath = string.Empty;
            SaveFileName = string.Empty;
        }

        #region Excel
        /// <summary>
        /// ターゲットのセルの取得
        /// </summary>
        /// <param name="sheet">対象のシートオブジェクト</param>
        /// <param name="row">行</param>
        /// <param name="Column">列</param>
        /// <returns>セルオブジェクト</returns>
        protected dynamic ExcelGetCell(dynamic sheet, int row, int Column)
        {
            // Reads Cells with (row, column) arguments. Excel indexes from 1, so (1, 1) is the
            // top-left cell.
            return sheet.GetType().InvokeMember("Cells",
                BindingFlags.GetProperty, null, sheet, new object[] { row, Column});
        }

        /// <summary>
        /// 選択範囲の取得
        /// </summary>
        /// <param name="sheet">対象のシートオブジェクト</param>
        /// <param name="cellStart">セル開始</param>
        /// <param name="cellEnd">セル終了</param>
        /// <returns>範囲オブジェクト</returns>
        protected dynamic ExcelGetRange(dynamic sheet, dynamic cellStart, dynamic cellEnd)
        {
            // Passing two cell objects returns the rectangle spanning them. For example, cells
            // (1,1) and (1,11) give one row of eleven cells.
            return sheet.GetType().InvokeMember
            (
                "Range", BindingFlags.GetProperty, null, sheet, new object[] { cellStart, cellEnd }
            );
        }

        /// <summary>
        /// Excelオブジェクトのプロパティ値を取得する
        /// </summary>
        /// <param name="excelObj">対象のExcelオブジェクト</param>
        /// <param name="propertyName">プロパティ名</param>
        /// <param name="indexerList">プロパティについている引数の値を配列で指定します</param>
        /// <returns>プロパティの値</returns>
        protected dynamic ExcelGetProperty(dynamic excelObj, string propertyName, object[] indexerList)
        {
            // indexerList is null for a plain property, or holds index values as in Sheets(2) or
            // Borders(9).
            return excelObj.GetType().InvokeMember(propertyName,
                BindingFlags.GetProperty, null, excelObj, indexerList);
        }

        /// <summary>
        /// プロパティに対して値を設定を行います
        /// </summary>
        /// <param name="excelObj">対象のExcelオブジェクト</param>
        /// <param name="propertyName">プロパティ名</param>
        /// <param name="parameter">プロパティに設定するオブジェクト</param>
        protected void ExcelSetProperty(dynamic excelObj, string propertyName, object[] parameter)
        {
            // The array holds the value to assign. Nothing is returned, so a failed assignment
            // shows up only as an exception from InvokeMember.
            excelObj.GetType().InvokeMember(propertyName,
                BindingFlags.SetProperty, null, excelObj, parameter);
        }

        /// <summary>
        /// メソッドの実行
        /// </summary>
        /// <param name="excelObj">対象のExcelオブジェクト</param>
        /// <param name="methodName">メソッド名</param>
        /// <param name="argumentList">引数</param>
        protected dynamic ExcelMethodExecution(dynamic excelObj, string methodName, object[] argumentList)
        {
            // Returns the method's result, such as the new workbook from Workbooks.Add or the
            // shape from AddPicture. argumentList is null for methods called with no arguments.
            return excelObj.GetType().InvokeMember(methodName,
	            BindingFlags.InvokeMethod, null, excelObj, argumentList);
        }
        #endregion // Excel
    }
}
