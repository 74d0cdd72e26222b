/*
 * Fills a Kazool workbook through late-bound COM automation of Excel. SaveReportFile opens the
 * template at ExcelBasePath and writes the basic info into its first sheet. It then appends sheets
 * for people counts, areas, groups, one sheet per groupSheetInfo key, and count errors, and saves
 * to SaveDirPath plus ExcelFileName. Every cell write goes through WriteCell; WriteBlock,
 * WriteTable, WriteRow and WriteRowList only work out row and column numbers. Each COM object is
 * released by the method that fetched it, except sheets from AddSheet, which SaveReportFile
 * releases. All properties must be set before SaveReportFile is called; DispWord must be set,
 * while any data collection may be null and is then skipped.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Lorvolin.Bus.AdminConsole.ReportTool
{
    /// <summary>
    /// KAZOOLレポート生成クラス (Excelファイル用)
    /// </summary>
    internal class ExcelKazoolGenerator : ReportGeneratorBase
    {
        /// <summary>
        /// ベースとなるExcelファイルのパス
        /// </summary>
        public string ExcelBasePath { get; set; }

        /// <summary>
        /// 保存ファイル名
        /// </summary>
        public string ExcelFileName { get; set; }

        /// <summary>
        /// 入場人数
        /// </summary>
        public List<List<string>> OutPutIn { get; set; }

        /// <summary>
        /// 退場人数
        /// </summary>
        public List<List<string>> OutPutOut { get; set; }

        /// <summary>
        /// 比較用 入場人数
        /// </summary>
        public List<List<string>> CompareIn { get; set; }

        /// <summary>
        /// 比較用 退場人数
        /// </summary>
        public List<List<string>> CompareOut { get; set; }

        /// <summary>
        /// エリア別 入場人数
        /// </summary>
        public List<List<string>> AreaIn { get; set; }

        /// <summary>
        /// エリア別 退場人数
        /// </summary>
        public List<List<string>> AreaOut { get; set; }

        /// <summary>
        /// 比較用 エリア別 入場人数
        /// </summary>
        public List<List<string>> CompareAreaIn { get; set; }

        /// <summary>
        /// 比較用 エリア別 退場人数
        /// </summary>
        public List<List<string>> CompareAreaOut { get; set; }

        /// <summary>
        /// グループ別 入場人数
        /// </summary>
        public List<List<string>> OutPutGroupIn { get; set; }

        /// <summary>
        /// グループ別 退場人数
        /// </summary>
        public List<List<string>> OutPutGroupOut { get; set; }

        /// <summary>
        /// 比較用 グループ別 入場人数
        /// </summary>
        public List<List<string>> CompareGroupIn { get; set; }

        /// <summary>
        /// 比較用 グループ別 退場人数
        /// </summary>
        public List<List<string>> CompareGroupOut { get; set; }

        /// <summary>
        /// グループ内エリア別 入場人数
        /// </summary>
        public List<List<string>> AreaGroupIn { get; set; }

        /// <summary>
        /// グループ内エリア別 退場人数
        /// </summary>
        public List<List<string>> AreaGroupOut { get; set; }

        /// <summary>
        /// 比較用 グループ内エリア別 入場人数
        /// </summary>
        public List<List<string>> CompareAreaGroupIn { get; set; }

        /// <summary>
        /// 比較用 グループ内エリア別 退場人数
        /// </summary>
        public List<List<string>> CompareAreaGroupOut { get; set; }

        /// <summary>
        /// グループ名リスト
        /// </summary>
        public List<string> GroupName { get; set; }

        /// <summary>
        /// 表示情報
        /// </summary>
        public Dictionary<int, string> DispInfo { get; set; }

        /// <summary>
        /// 設定情報
        /// </summary>
        public Dictionary<int, string> ConfigInfo { get; set; }

        /// <summary>
        /// カメラ情報リスト
        /// </summary>
        public List<Dictionary<int, string>> camInfoList { get; set; }

        /// <summary>
        /// グループ別シート情報 (シート名 → 行の見出し → 行)
        /// </summary>
        public Dictionary<string, Dictionary<string, Dictionary<int, string>>> groupSheetInfo { get; set; }

        /// <summary>
        /// 人数カウントエラー詳細
        /// </summary>
        public List<Dictionary<int, string>> gErrDetail { get; set; }

        /// <summary>
        /// 表示文言
        /// </summary>
        public KazoolWord DispWord { get; set; }

        /// <summary>
        /// グループ毎の行数 (グループ内エリア別の表の見出し用)
        /// </summary>
        public Dictionary<string, int> AreaGroupCount { get; set; }

        /// <summary>
        /// レポートファイルを保存
        /// </summary>
        public void SaveReportFile()
        {
            // The COM references live outside the try so the finally block can quit Excel and
            // release whatever was created before a failure.
            dynamic xlApp = null;
            dynamic bookList = null;
            dynamic workbook = null;
            dynamic sheet = null;
            // row carries the next free row that WriteBlock returns between blocks on the same
            // sheet.
            int row = 0;

            // 例外発生フラグ
            bool errorFlag = false;

            try
            {
                // Excelアプリケーションオブジェクト生成
                Type excelType = Type.GetTypeFromProgID("Excel.Application");
                // GetTypeFromProgID returns null when the ProgID is not registered, so a missing
                // Excel shows up as this exception and not as a failure inside CreateInstance.
                if (excelType == null)
                {
                    throw new InvalidOperationException("EXCEL is not installed.");
                }

                xlApp = Activator.CreateInstance(excelType);
                bookList = ExcelGetProperty(xlApp, "Workbooks", null);
                // The template is opened rather than a new workbook created, so its existing
                // sheets become part of the saved file and new sheets are added after them.
                workbook = ExcelMethodExecution(bookList, "Open", new object[] { ExcelBasePath });

                // 基本情報(ベースファイルの1シート目)
                sheet = ExcelGetProperty(workbook, "Sheets", new object[] { 1 });
                // WriteRow puts key k at column 1+k, so DispInfo keys 0 and 1 land in A1 and B1,
                // and ConfigInfo key 0 lands in A2.
                WriteRow(sheet, 1, 1, DispInfo);
                WriteRow(sheet, 2, 1, ConfigInfo);
                // Camera rows start at row 4, one camera per row from column A, which leaves row 3
                // empty.
                WriteRowList(sheet, 4, camInfoList);
                // Each sheet is released and set to null before the next AddSheet. The null keeps
                // the outer finally from releasing it a second time.
                Marshal.ReleaseComObject(sheet);
                sheet = null;

                // 人数シート
                sheet = AddSheet(workbook, DispWord.NumberPeople);
                // WriteBlock returns the heading row plus the table height plus 2. With 2 entry
                // rows, the heading is at row 1, the data is in rows 2 to 3, and 5 is returned, so
                // the Exits block starts at row 5 after one blank row.
                row = WriteBlock(sheet, 1, 1, DispWord.Enters, OutPutIn, CompareIn);
                WriteBlock(sheet, row, 1, DispWord.Exits, OutPutOut, CompareOut);
                Marshal.ReleaseComObject(sheet);
                sheet = null;

                // エリアシート
                sheet = AddSheet(workbook, DispWord.Area);
                row = WriteBlock(sheet, 1, 1, DispWord.Enters, AreaIn, CompareAreaIn);
                WriteBlock(sheet, row, 1, DispWord.Exits, AreaOut, CompareAreaOut);
                Marshal.ReleaseComObject(sheet);
                sheet = null;

                // グループシート
                sheet = AddSheet(workbook, DispWord.Group);
                // Group names go across row 1 from column A, which is why the blocks on this sheet
                // start at row 3.
                if (GroupName != null)
                {
                    for (int i = 0; i < GroupName.Count; i++)
                    {
                        WriteCell(sheet, 1, i + 1, GroupName[i]);
                    }
                }
                row = WriteBlock(sheet, 3, 1, DispWord.Enters, OutPutGroupIn, CompareGroupIn);
                row = WriteBlock(sheet, row, 1, DispWord.Exits, OutPutGroupOut, CompareGroupOut);
                // This call must come before row is reassigned on the next line. It uses row+1
                // because WriteBlock puts its table one row below the heading. The area tables
                // start in column 2, so the group names in column 1 sit beside their rows; for
                // example, Doors→2 and Cabin→1 put Doors at row+1 and Cabin at row+3.
                WriteAreaGroupName(sheet, row + 1);
                row = WriteBlock(sheet, row, 2, DispWord.Area + " " + DispWord.Enters, AreaGroupIn, CompareAreaGroupIn);
                WriteAreaGroupName(sheet, row + 1);
                WriteBlock(sheet, row, 2, DispWord.Area + " " + DispWord.Exits, AreaGroupOut, CompareAreaGroupOut);
                Marshal.ReleaseComObject(sheet);
                sheet = null;

                // グループ別シート
                if (groupSheetInfo != null)
                {
                    // Each key becomes one sheet, added in dictionary enumeration order. Within a
                    // sheet, each row's heading goes in column A and its values follow from column
                    // B, with key k in column 2+k.
                    foreach (string sheetName in groupSheetInfo.Keys)
                    {
                        sheet = AddSheet(workbook, sheetName);
                        // Rows restart at 1 on every group sheet.
                        row = 1;
                        foreach (KeyValuePair<string, Dictionary<int, string>> rowInfo in groupSheetInfo[sheetName])
                        {
                            WriteCell(sheet, row, 1, rowInfo.Key);
                            WriteRow(sheet, row, 2, rowInfo.Value);
                            row++;
                        }
                        Marshal.ReleaseComObject(sheet);
                        sheet = null;
                    }
                }

                // 人数カウントエラーシート
                sheet = AddSheet(workbook, DispWord.PeopleCntErr);
                WriteCell(sheet, 1, 1, DispWord.Time);
                WriteCell(sheet, 1, 2, DispWord.IPAddr);
                WriteCell(sheet, 1, 3, DispWord.TravellingDirection);
                WriteCell(sheet, 1, 4, DispWord.ErrorDescription);
                // Detail rows start at row 2 under the four headings. Key k goes to column 1+k, so
                // keys 0 to 3 line up with the Time, IP address, direction and description
                // headings. This last sheet stays in sheet and is released by the outer finally.
                WriteRowList(sheet, 2, gErrDetail);
            }
            catch (Exception)
            {
                // The flag stops the finally block from saving a half-written workbook, and the
                // exception is rethrown to the caller unchanged.
                errorFlag = true;
                throw;
            }
            finally
            {
                // ファイル保存先
                string filePath = SaveDirPath + "/" + ExcelFileName;

                // The inner try/finally makes sure the COM references are released and GC runs
                // even if SaveAs, Close or Quit throws. Quit runs whether or not the save
                // happened.
                try
                {
                    if (xlApp != null)
                    {
                        ExcelSetProperty(xlApp, "DisplayAlerts", new object[] { false });    //保存時の上書き確認メッセージ非表示

                        if (workbook != null && errorFlag == false)
                        {
                            ExcelMethodExecution(workbook, "SaveAs", new object[] { filePath });        // ファイルを保存
                            ExcelMethodExecution(workbook, "Close", new object[] { false });            //ファイルを閉じる
                        }

                        ExcelMethodExecution(xlApp, "Quit", null);                                      // Excelアプリケーション終了
                    }
                }
                finally
                {
                    //メンバ変数リリース
                    if (sheet != null)
                    {
                        // References are released from child to parent: sheet, workbook, workbook
                        // list, then the application.
                        Marshal.ReleaseComObject(sheet);
                    }

                    if (workbook != null)
                    {
                        Marshal.ReleaseComObject(workbook);
                    }

                    if (bookList != null)
                    {
                        Marshal.ReleaseComObject(bookList);
                    }

                    if (xlApp != null)
                    {
                        Marshal.ReleaseComObject(xlApp);
                    }

                    // GCされるまではタスクマネージャー上にプロセスが残ったままになるので強制GC
                    GC.Collect();
                }
            }
        }

        /// <summary>
        /// 最後のシートの後ろにシートを追加
        /// </summary>
        /// <param name="workbook">対象のブック</param>
        /// <param name="sheetName">シート名</param>
        /// <returns>追加したシート(本メソッド使用者がクローズ対象)</returns>
        private dynamic AddSheet(dynamic workbook, string sheetName)
        {
            dynamic sheetList = null;
            dynamic lastSheet = null;
            dynamic sheet = null;

            try
            {
                // Sheets.Count is also the 1-based index of the last sheet, so Sheets(count)
                // fetches it.
                sheetList = ExcelGetProperty(workbook, "Sheets", null);
                int count = (int)ExcelGetProperty(sheetList, "Count", null);
                lastSheet = ExcelGetProperty(workbook, "Sheets", new object[] { count });
                // Sheets.Add takes Before and then After; passing Missing for Before and the last
                // sheet for After appends the new sheet at the end.
                sheet = ExcelMethodExecution(sheetList, "Add", new object[] { Type.Missing, lastSheet });
                ExcelSetProperty(sheet, "Name", new object[] { sheetName });
                return sheet;
            }
            catch (Exception)
            {
                // On failure the new sheet is released here because the caller never receives it.
                // On success it is returned unreleased and the caller owns it, while lastSheet and
                // sheetList are always released in the finally block.
                if (sheet != null)
                {
                    Marshal.ReleaseComObject(sheet);
                }
                throw;
            }
            finally
            {
                if (lastSheet != null)
                {
                    Marshal.ReleaseComObject(lastSheet);
                }

                if (sheetList != null)
                {
                    Marshal.ReleaseComObject(sheetList);
                }
            }
        }

        /// <summary>
        /// 見出しと表(左に本表、右に比較表)を記載
        /// </summary>
        /// <param name="sheet">対象のシート(本メソッド使用者がクローズ対象)</param>
        /// <param name="row">見出しの行</param>
        /// <param name="column">表の開始列</param>
        /// <param name="caption">見出し</param>
        /// <param name="table">本表</param>
        /// <param name="compareTable">比較表</param>
        /// <returns>次の見出しの行(1行空ける)</returns>
        private int WriteBlock(dynamic sheet, int row, int column, string caption, List<List<string>> table, List<List<string>> compareTable)
        {
            // Width is measured on the main table only. The compare table starts at column + width
            // + 1, leaving one blank column; for example, 2-cell rows at column 1 put the compare
            // table at column 4.
            int tableWidth = 0;
            int tableHeight = 0;

            // The heading always goes in column 1, even when the tables start further right.
            WriteCell(sheet, row, 1, caption);

            if (table != null)
            {
                foreach (List<string> entry in table)
                {
                    tableWidth = Math.Max(tableWidth, entry.Count);
                }
                tableHeight = table.Count;
            }
            if (compareTable != null)
            {
                // Height is the row count of the taller table, so the next block clears both.
                tableHeight = Math.Max(tableHeight, compareTable.Count);
            }

            WriteTable(sheet, row + 1, column, table);
            WriteTable(sheet, row + 1, column + tableWidth + 1, compareTable);

            // When both tables are null the height is 0, and the next heading comes 2 rows down.
            return row + tableHeight + 2;
        }

        /// <summary>
        /// グループ内エリア別の表の見出し(グループ名)を1列目に記載
        /// </summary>
        /// <param name="sheet">対象のシート(本メソッド使用者がクローズ対象)</param>
        /// <param name="row">表の開始行</param>
        private void WriteAreaGroupName(dynamic sheet, int row)
        {
            if (AreaGroupCount == null)
            {
                return;
            }

            // Dictionary enumeration order must match the row order of the area tables. Each count
            // moves the next group name down by that many rows.
            foreach (KeyValuePair<string, int> group in AreaGroupCount)
            {
                WriteCell(sheet, row, 1, group.Key);
                row += group.Value;
            }
        }

        /// <summary>
        /// 表を記載 (項目iのj番目を開始行+i、開始列+jへ)
        /// </summary>
        /// <param name="sheet">対象のシート(本メソッド使用者がクローズ対象)</param>
        /// <param name="row">開始行</param>
        /// <param name="column">開始列</param>
        /// <param name="table">表</param>
        private void WriteTable(dynamic sheet, int row, int column, List<List<string>> table)
        {
            if (table == null)
            {
                return;
            }

            // Item i goes to row row+i and its j-th value to column column+j. Rows of different
            // lengths are written as they are.
            for (int i = 0; i < table.Count; i++)
            {
                for (int j = 0; j < table[i].Count; j++)
                {
                    WriteCell(sheet, row + i, column + j, table[i][j]);
                }
            }
        }

        /// <summary>
        /// 複数行を記載 (1項目1行、1列目から)
        /// </summary>
        /// <param name="sheet">対象のシート(本メソッド使用者がクローズ対象)</param>
        /// <param name="row">開始行</param>
        /// <param name="rowList">行のリスト</param>
        private void WriteRowList(dynamic sheet, int row, List<Dictionary<int, string>> rowList)
        {
            if (rowList == null)
            {
                return;
            }

            // Item i goes to row row+i, starting in column 1.
            for (int i = 0; i < rowList.Count; i++)
            {
                WriteRow(sheet, row + i, 1, rowList[i]);
            }
        }

        /// <summary>
        /// 1行を記載 (キーkの値を開始列+kへ)
        /// </summary>
        /// <param name="sheet">対象のシート(本メソッド使用者がクローズ対象)</param>
        /// <param name="row">行</param>
        /// <param name="column">開始列</param>
        /// <param name="rowData">行のデータ</param>
        private void WriteRow(dynamic sheet, int row, int column, Dictionary<int, string> rowData)
        {
            if (rowData == null)
            {
                return;
            }

            // Keys need not be contiguous. A missing key leaves its cell empty, and a negative key
            // would place the cell left of the start column.
            foreach (KeyValuePair<int, string> data in rowData)
            {
                WriteCell(sheet, row, column + data.Key, data.Value);
            }
        }

        /// <summary>
        /// セルに文字列を記載
        /// </summary>
        /// <param name="sheet">対象のシート(本メソッド使用者がクローズ対象)</param>
        /// <param name="row">行</param>
        /// <param name="column">列</param>
        /// <param name="text">文字列</param>
        private void WriteCell(dynamic sheet, int row, int column, string text)
        {
            dynamic cell = null;

            try
            {
                cell = ExcelGetCell(sheet, row, column);
                // "@" is Excel's text number format. It is set before the value so strings such as
                // 12/01 or 0012 are stored as typed and not turned into dates or numbers.
                ExcelSetProperty(cell, "NumberFormat", new object[] { "@" });
                ExcelSetProperty(cell, "Value2", new object[] { text });
            }
            finally
            {
                // Each cell fetched is its own COM reference, so it is released right after the
                // write.
                if (cell != null)
                {
                    Marshal.ReleaseComObject(cell);
                }
            }
        }
    }
}
