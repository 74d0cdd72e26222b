/*
 * Builds a four-sheet Excel workbook through late-bound COM calls and saves it as an .xlsx file.
 * SaveReportFile starts Excel, names the sheets and sets their print margins, then fills each
 * sheet from the data properties of the base class: front page, camera info blocks with pictures,
 * and two tabular lists. Every Excel object obtained along the way is a COM reference, and each
 * method releases its own before returning. On success the workbook is saved to SaveDirPath plus
 * SaveFileName; on failure Excel is quit without saving. The base class helpers perform all
 * property reads, writes and method calls by name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Lorvolin.Bus.AdminConsole.ReportTool
{
    /// <summary>
    /// レポート生成クラス (Excelファイル用)
    /// </summary>
    internal class ExcelReportGenerator : ReportGeneratorBase
    {
        /// <summary>
        /// 保存ファイル名
        /// </summary>
        private const string REPORT_DEFAULT_FILENAME = "Report.xlsx";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ExcelReportGenerator() : base()
        {
            // The base constructor runs first and sets SaveFileName to an empty string, so the
            // default name must be assigned here, after it.
            SaveFileName = REPORT_DEFAULT_FILENAME;
        }

        /// <summary>
        /// レポートファイルを保存
        /// </summary>
        public void SaveReportFile()
        {
            // All COM references are declared before the try so the finally block can release
            // whichever of them were obtained before a failure.
            dynamic xlApp = null;
            dynamic bookList = null;
            dynamic workbook = null;
            dynamic sheetFront = null;
            dynamic sheetInfo = null;
            dynamic sheetProject = null;
            dynamic sheetOthers = null;

            // 例外発生フラグ
            bool errorFlag = false;

            // Each step below needs the object produced by the step before it: application, then
            // Workbooks, then the new workbook, then its sheets.
            try
            {
                // Excelアプリケーションオブジェクト生成
                Type excelType = Type.GetTypeFromProgID("Excel.Application");
                if (excelType == null)
                {
                    // Thrown inside the try, so the catch sets errorFlag and rethrows. The finally
                    // block then finds xlApp null, skips saving and quitting, and only calls
                    // GC.Collect.
                    throw new InvalidOperationException("EXCEL is not installed.");
                }

                xlApp = Activator.CreateInstance(excelType);
                // Setting this before Workbooks.Add makes the new workbook start with four sheets,
                // so Sheets(1) through Sheets(4) below all exist.
                ExcelSetProperty(xlApp, "SheetsInNewWorkbook", new object[] { 4 });
                bookList = ExcelGetProperty(xlApp, "Workbooks", null);
                workbook = ExcelMethodExecution(bookList, "Add", null);
                // Sheet indexes start at 1. Each returned sheet is a separate COM reference
                // released in the finally block.
                sheetFront = ExcelGetProperty(workbook, "Sheets", new object[] { 1 });
                sheetInfo = ExcelGetProperty(workbook, "Sheets", new object[] { 2 });
                sheetProject = ExcelGetProperty(workbook, "Sheets", new object[] { 3 });
                sheetOthers = ExcelGetProperty(workbook, "Sheets", new object[] { 4 });
                ExcelSetProperty(sheetFront, "Name", new object[] { "Front Page" });
                // Each of the four sheets gets a margin of 16 on every side, passed as left,
                // right, top, bottom to SetSheetPrintMargin.
                SetSheetPrintMargin(sheetFront, 16, 16, 16, 16);
                ExcelSetProperty(sheetInfo, "Name", new object[] { "Camera Info" });
                SetSheetPrintMargin(sheetInfo, 16, 16, 16, 16);
                ExcelSetProperty(sheetProject, "Name", new object[] { "Camera List" });
                SetSheetPrintMargin(sheetProject, 16, 16, 16, 16);
                ExcelSetProperty(sheetOthers, "Name", new object[] { "Others" });
                SetSheetPrintMargin(sheetOthers, 16, 16, 16, 16);

                // Excelファイル作成
                MakeFrontPageSheet(sheetFront);
                // Each Make method returns early when its data is null or empty, so a sheet can
                // end up named and margined but blank. Both list sheets share one layout routine
                // and differ only in the data passed.
                MakeCameraInfoSheet(sheetInfo);
                MakeCameraListOthersSheet(sheetProject, DeviceInfoCameraList);
                MakeCameraListOthersSheet(sheetOthers, DeviceInfoOthersList);
            }
            catch (Exception e)
            {
                // errorFlag is read in the finally block: when it is true, the half-built workbook
                // is not saved and Excel is simply quit.
                errorFlag = true;
                throw;
            }
            finally
            {
                // ファイル保存先
                string filePath = SaveDirPath + "/" + SaveFileName;

                // This cleanup runs on both success and failure. An exception thrown here is
                // rethrown, and the inner finally still releases every reference.
                try
                {
                    if (xlApp != null)
                    {
                        ExcelSetProperty(xlApp, "DisplayAlerts", new object[] { false });    //保存時の上書き確認メッセージ非表示

                        // SaveAs is called only when the workbook exists and no exception
                        // occurred. Close(false) then closes it without saving again, because it
                        // was just written.
                        if (workbook != null && errorFlag == false)
                        {
                            ExcelMethodExecution(workbook, "SaveAs", new object[] { filePath });        // ファイルを保存
                            ExcelMethodExecution(workbook, "Close", new object[] { false });            //ファイルを閉じる
                        }

                        // Quit runs whether or not the save happened, so no Excel window is left
                        // open after an error.
                        ExcelMethodExecution(xlApp, "Quit", null);                                      // Excelアプリケーション終了
                    }
                }
                catch (Exception e)
                {
                    throw;
                }
                finally
                {
                    //メンバ変数リリース
                    if (sheetFront != null)
                    {
                        // References are released from the innermost objects (sheets) out to the
                        // workbook, the Workbooks collection and finally the application.
                        Marshal.ReleaseComObject(sheetFront);
                    }

                    if (sheetInfo != null)
                    {
                        Marshal.ReleaseComObject(sheetInfo);
                    }

                    if (sheetProject != null)
                    {
                        Marshal.ReleaseComObject(sheetProject);
                    }

                    if (sheetOthers != null)
                    {
                        Marshal.ReleaseComObject(sheetOthers);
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
        /// フロントページを作成(空のセルは入力しない)
        /// </summary>
        /// <param name="sheet">対象のシート(本メソッド使用者がクローズ対象)</param>
        private void MakeFrontPageSheet(dynamic sheet)
        {
            // Each block below reuses these locals. Keeping them outside the try lets the finally
            // block release whatever a failed step left assigned.
            dynamic cellStart = null;
            dynamic cellEnd = null;
            dynamic range = null;
            dynamic font = null;
            dynamic rowObj = null;
            // Receives the RowHeight read back from Excel and is multiplied by 3 for the rows that
            // wrap text.
            double row = 0.0;

            //引数のチェック
            if (FrontPageInfo == null)
            {
                // フロントページの情報は空を返す
                return;
            }

            // Every field follows one pattern: take the first cell and the cell in the end column
            // of the same row, merge them, align, write the value, then release and null all
            // references before the next field.
            try
            {
                //フロントページ 日付欄
                cellStart = ExcelGetCell(sheet, 1, 1);
                // The text format "@" makes Excel keep the value as typed, so a date string is not
                // converted into a date serial.
                ExcelSetProperty(cellStart, "NumberFormat", new object[] { "@" });
                font = ExcelGetProperty(cellStart, "Font", null);
                ExcelSetProperty(font, "Size", new object[] { 16 });
                cellEnd = ExcelGetCell(sheet, 1, 11);
                // Cells (1,1) to (1,11) span columns A to K; the merged block is written through
                // its top-left cell.
                range = ExcelGetRange(sheet, cellStart, cellEnd);
                //セル結合
                ExcelMethodExecution(range, "Merge", null);
                //水平位置の計算(xlRight = - 4152)
                ExcelSetProperty(range, "HorizontalAlignment", new object[] { -4152 });
                //テキスト格納
                ExcelSetProperty(cellStart, "Value2", new object[] { FrontPageInfo.Date });
                //セル幅にて文字縮小
                ExcelSetProperty(range, "ShrinkToFit", new object[] { true });

                //Nullをしないと, 同じ番地に何か入れようとすると、例外が出てしまう為
                Marshal.ReleaseComObject(font);
                // The release order among these four objects does not matter; they are independent
                // references.
                Marshal.ReleaseComObject(range);
                Marshal.ReleaseComObject(cellStart);
                Marshal.ReleaseComObject(cellEnd);

                // Nulling after release keeps the finally block from releasing the same reference
                // a second time.
                font = null;
                range = null;
                cellStart = null;
                cellEnd = null;

                //フロントページ 顧客名
                cellStart = ExcelGetCell(sheet, 5, 1);
                // The recipient occupies row 5, merged across columns 1 to 11, with wrapping
                // instead of shrinking.
                ExcelSetProperty(cellStart, "NumberFormat", new object[] { "@" });
                font = ExcelGetProperty(cellStart, "Font", null);
                ExcelSetProperty(font, "Size", new object[] { 24 });
                cellEnd = ExcelGetCell(sheet, 5, 11);
                range = ExcelGetRange(sheet, cellStart, cellEnd);
                //セル結合
                ExcelMethodExecution(range, "Merge", null);
                //水平位置の計算(xlLeft = -4131)
                ExcelSetProperty(range, "HorizontalAlignment", new object[] { -4131 });
                //テキスト格納
                ExcelSetProperty(cellStart, "Value2", new object[] { FrontPageInfo.Recipient });
                //折り返し記載
                ExcelSetProperty(range, "WrapText", new object[] { true });
                //行の高さ取得
                rowObj = ExcelGetProperty(cellStart, "EntireRow", null);
                // RowHeight is read back as a double and tripled so that up to three wrapped lines
                // fit. For example, a height of 15 becomes 45.
                row = (double)ExcelGetProperty(rowObj, "RowHeight", null);
                ExcelSetProperty(rowObj, "RowHeight", new object[] { row * 3 });

                //Nullをしないと, 同じ番地に何か入れようとすると、例外が出てしまう為
                Marshal.ReleaseComObject(font);
                Marshal.ReleaseComObject(range);
                Marshal.ReleaseComObject(cellStart);
                Marshal.ReleaseComObject(cellEnd);
                // rowObj is used only by the blocks that resize the row, so only those blocks
                // release it here.
                Marshal.ReleaseComObject(rowObj);

                font = null;
                range = null;
                cellStart = null;
                cellEnd = null;
                rowObj = null;

                //フロントページ タイトル
                cellStart = ExcelGetCell(sheet, 15, 1);
                // The title in row 15 gets the largest font on the page (50, bold) and is centred
                // across columns 1 to 11.
                ExcelSetProperty(cellStart, "NumberFormat", new object[] { "@" });
                font = ExcelGetProperty(cellStart, "Font", null);
                ExcelSetProperty(font, "Size", new object[] { 50 });
                ExcelSetProperty(font, "Bold", new object[] { true });
                cellEnd = ExcelGetCell(sheet, 15, 11);
                range = ExcelGetRange(sheet, cellStart, cellEnd);
                //セル結合
                ExcelMethodExecution(range, "Merge", null);
                //水平位置の計算(xlCenter = -4108)
                ExcelSetProperty(range, "HorizontalAlignment", new object[] { -4108 });
                //テキスト格納
                ExcelSetProperty(cellStart, "Value2", new object[] { FrontPageInfo.Title });
                //セル幅にて文字縮小
                ExcelSetProperty(range, "ShrinkToFit", new object[] { true });

                //Nullをしないと, 同じ番地に何か入れようとすると、例外が出てしまう為
                Marshal.ReleaseComObject(font);
                Marshal.ReleaseComObject(range);
                Marshal.ReleaseComObject(cellStart);
                Marshal.ReleaseComObject(cellEnd);

                font = null;
                range = null;
                cellStart = null;
                cellEnd = null;

                //フロントページ 企項
                cellStart = ExcelGetCell(sheet, 34, 1);
                // The site name in row 34 uses the same wrapped, tripled-height layout as the
                // recipient.
                ExcelSetProperty(cellStart, "NumberFormat", new object[] { "@" });
                font = ExcelGetProperty(cellStart, "Font", null);
                ExcelSetProperty(font, "Size", new object[] { 24 });
                cellEnd = ExcelGetCell(sheet, 34, 11);
                range = ExcelGetRange(sheet, cellStart, cellEnd);
                //セル結合
                ExcelMethodExecution(range, "Merge", null);
                //水平位置の計算(xlLeft = -4131)
                ExcelSetProperty(range, "HorizontalAlignment", new object[] { -4131 });
                //テキスト格納
                ExcelSetProperty(cellStart, "Value2", new object[] { FrontPageInfo.SiteName });
                //折り返し記載
                ExcelSetProperty(range, "WrapText", new object[] { true });
                //行の高さ取得
                rowObj = ExcelGetProperty(cellStart, "EntireRow", null);
                row = (double)ExcelGetProperty(rowObj, "RowHeight", null);
                ExcelSetProperty(rowObj, "RowHeight", new object[] { row * 3 });

                //Nullをしないと, 同じ番地に何か入れようとすると、例外が出てしまう為
                Marshal.ReleaseComObject(font);
                Marshal.ReleaseComObject(range);
                Marshal.ReleaseComObject(cellStart);
                Marshal.ReleaseComObject(cellEnd);
                Marshal.ReleaseComObject(rowObj);

                font = null;
                range = null;
                cellStart = null;
                cellEnd = null;
                rowObj = null;

                //フロントページ 設置施工
                cellStart = ExcelGetCell(sheet, 36, 1);
                // The installer in row 36 repeats the site-name layout: size 24, left aligned,
                // wrapped, row height tripled.
                ExcelSetProperty(cellStart, "NumberFormat", new object[] { "@" });
                font = ExcelGetProperty(cellStart, "Font", null);
                ExcelSetProperty(font, "Size", new object[] { 24 });
                cellEnd = ExcelGetCell(sheet, 36, 11);
                range = ExcelGetRange(sheet, cellStart, cellEnd);
                //セル結合
                ExcelMethodExecution(range, "Merge", null);
                //水平位置の計算(xlLeft = -4131)
                ExcelSetProperty(range, "HorizontalAlignment", new object[] { -4131 });
                //テキスト格納
                ExcelSetProperty(cellStart, "Value2", new object[] { FrontPageInfo.Installer });
                //折り返し記載
                ExcelSetProperty(range, "WrapText", new object[] { true });
                //行の高さ取得
                rowObj = ExcelGetProperty(cellStart, "EntireRow", null);
                row = (double)ExcelGetProperty(rowObj, "RowHeight", null);
                ExcelSetProperty(rowObj, "RowHeight", new object[] { row * 3 });

                //Nullをしないと, 同じ番地に何か入れようとすると、例外が出てしまう為
                Marshal.ReleaseComObject(font);
                Marshal.ReleaseComObject(range);
                Marshal.ReleaseComObject(cellStart);
                Marshal.ReleaseComObject(cellEnd);
                Marshal.ReleaseComObject(rowObj);

                font = null;
                range = null;
                cellStart = null;
                cellEnd = null;
                rowObj = null;

                //フロントページ 承認印
                cellStart = ExcelGetCell(sheet, 44, 2);
                // The approval field spans columns 2 to 10 instead of 1 to 11, and its value is
                // written before the cell is formatted and merged.
                ExcelSetProperty(cellStart, "NumberFormat", new object[] { "@" });
                ExcelSetProperty(cellStart, "Value2", new object[] { FrontPageInfo.Approval });
                font = ExcelGetProperty(cellStart, "Font", null);
                ExcelSetProperty(font, "Size", new object[] { 24 });
                cellEnd = ExcelGetCell(sheet, 44, 10);
                range = ExcelGetRange(sheet, cellStart, cellEnd);
                //セル結合
                ExcelMethodExecution(range, "Merge", null);
                //水平位置の計算(xlLeft = -4131)
                ExcelSetProperty(range, "HorizontalAlignment", new object[] { -4131 });
                //セル幅にて文字縮小
                ExcelSetProperty(range, "ShrinkToFit", new object[] { true });

                if (string.IsNullOrEmpty(FrontPageInfo.Approval) == false)
                {
                    //一文字以上ある場合は下線を記載。記載無の場合は、何も書かない様に。(コピーすると、下線のみが残ってしまう為)
                    SetSeparateLine(sheet, 44, 2, 10, 1);
                }

                //Nullをしないと, 同じ番地に何か入れようとすると、例外が出てしまう為
                Marshal.ReleaseComObject(font);
                Marshal.ReleaseComObject(range);
                Marshal.ReleaseComObject(cellStart);
                Marshal.ReleaseComObject(cellEnd);

                font = null;
                range = null;
                cellStart = null;
                cellEnd = null;
            }
            catch (Exception e)
            {
                // Rethrows unchanged; the finally block releases any reference still held and the
                // caller's finally closes Excel.
                throw;
            }
            finally
            {
                // Only references not yet nulled by a completed block are non-null here, which
                // happens when an exception interrupted a block.
                if (font != null)
                {
                    Marshal.ReleaseComObject(font);
                }

                if (range != null)
                {
                    Marshal.ReleaseComObject(range);
                }

                if (cellStart != null)
                {
                    Marshal.ReleaseComObject(cellStart);
                }

                if (cellEnd != null)
                {
                    Marshal.ReleaseComObject(cellEnd);
                }

                if (rowObj != null)
                {
                    Marshal.ReleaseComObject(rowObj);
                }
            }
        }

        /// <summary>
        /// カメラ情報シートを作成
        /// </summary>
        /// <param name="sheet">対象のシート(本メソッド使用者がクローズ対象)</param>
        private void MakeCameraInfoSheet(dynamic sheet)
        {
            // cell, pictures and picture are reused for every group and released in the finally
            // blocks when an exception leaves them set.
            dynamic cell = null;
            dynamic pictures = null;
            dynamic picture = null;
            double cellHeight = 0;
            double maxPictureHeight = 0;
            double maxPictureWidth = 0;
            // row moves down by columnSpace (22) for each group, while column stays at 2 as the
            // left edge of the text area.
            int row = 2;
            int column = 2;
            // Pictures are anchored in column 7, to the right of the four text columns (2 to 5).
            const int columnImageInsertNum = 7;
            const int columnSpace = 22;
            const int columnWidth = 25;

            //引数のチェック
            if (CameraSettingInfoList == null || CameraSettingInfoList.Count == 0)
            {
                // 空のデータを返す
                return;
            }

            //画像サイズの基準を取得
            try
            {
                // Cell A1's height and width serve as the unit for the picture bounds, so the
                // bounds follow the sheet's default cell size.
                cell = ExcelGetCell(sheet, 1, 1);
                cellHeight = (double)ExcelGetProperty(cell, "Height", null);
                double cellWidth = (double)ExcelGetProperty(cell, "Width", null);
                //Nullをしないと, 同じ番地に何か入れようとすると、例外が出てしまう為
                Marshal.ReleaseComObject(cell);
                cell = null;

                // The bounds are 20 cell heights by 8 cell widths. For example, a 15-by-64 cell
                // gives a 300-by-512 box.
                maxPictureHeight = cellHeight * 20;
                maxPictureWidth = cellWidth * 8;

                //列幅を調整
                for (int i = 2; i <= 5; i++)
                {
                    //列NO番目の番地へ
                    cell = ExcelGetCell(sheet, row, i);
                    //列幅を変更
                    ExcelSetProperty(cell, "ColumnWidth", new object[] { columnWidth });
                    //Nullをしないと, 同じ番地に何か入れようとすると、例外が出てしまう為
                    Marshal.ReleaseComObject(cell);
                    // Columns 2 to 5 are widened to 25, which matches the four text columns
                    // allowed by the Column check below.
                    cell = null;
                }
            }
            catch (Exception e)
            {
                throw;
            }
            finally
            {
                if (cell != null)
                {
                    Marshal.ReleaseComObject(cell);
                }
            }

            //チャンネル情報記載
            try
            {
                // Groups are laid out in the dictionary's enumeration order, each taking one
                // 22-row band.
                foreach (int group in CameraSettingInfoList.Keys)
                {
                    ReportCameraSettingInfo info = CameraSettingInfoList[group];

                    //データの書き込み
                    foreach (ReportCellData data in info.SettingInfoList)
                    {
                        // Data rows may use offsets 0 to 19 from the band top. That keeps the text
                        // above the separator drawn at row + 20, because the band is 22 rows.
                        if (data.Row >= 20)
                        {
                            throw new InvalidOperationException("Row value should be less than 20.");
                        }
                        // Column offsets 0 to 3 map to sheet columns 2 to 5, the columns widened
                        // above.
                        if (data.Column >= 4)
                        {
                            throw new InvalidOperationException("Column value should be less than 4.");
                        }

                        // With row = 2 for the first group, data at Row 3 and Column 1 lands in
                        // sheet cell (5, 3).
                        cell = ExcelGetCell(sheet, row + data.Row, column + data.Column);
                        ExcelSetProperty(cell, "Value2", new object[] { data.Text });
                        // Transparent marks a cell with no fill. Other colours are copied channel
                        // by channel into a System.Drawing.Color for SetCellBackColor.
                        if (data.BackgroundColor != System.Windows.Media.Colors.Transparent)
                        {
                            System.Drawing.Color c = System.Drawing.Color.FromArgb(data.BackgroundColor.A,
                                data.BackgroundColor.R, data.BackgroundColor.G, data.BackgroundColor.B);
                            SetCellBackColor(cell, c);
                        }

                        if (data.Bold)
                        {
                            SetCellFontBold(cell, true);
                        }

                        if (data.UnderLine)
                        {
                            SetCellFontUnderline(cell, true);
                        }

                        // Formatting as text keeps numeric-looking strings unchanged, and
                        // ShrinkToFit keeps long text within the width-25 column.
                        ExcelSetProperty(cell, "NumberFormat", new object[] { "@" });
                        ExcelSetProperty(cell, "ShrinkToFit", new object[] { true });

                        //Nullをしないと, 同じ番地に何か入れようとすると、例外が出てしまう為
                        Marshal.ReleaseComObject(cell);
                        cell = null;
                    }

                    //画像挿入位置を取得
                    cell = ExcelGetCell(sheet, row, columnImageInsertNum);

                    // A picture is added only when the path is non-empty and IsImageFile can load
                    // it as a bitmap; otherwise the group has text only.
                    if (string.IsNullOrEmpty(info.ImagePath) == false && IsImageFile(info.ImagePath) == true)
                    {
                        pictures = ExcelGetProperty(sheet, "Shapes", null);
                        double cellPosX = (double)ExcelGetProperty(cell, "Left", null);
                        double cellPosY = (double)ExcelGetProperty(cell, "Top", null);
                        // The picture's top-left corner is placed at the Left and Top of cell
                        // (row, 7). Width and height are set here and then rescaled below.
                        picture = ExcelMethodExecution(pictures, "AddPicture", new object[] {
                            info.ImagePath,     //ファイルパス
                            0,                  //LinkToFile
                            -1,                 //SaveWithDocument
                            cellPosX,           //Left
                            cellPosY,           //Top
                            0,                  //Width
                            0                   //Height
                        });

                        //高さによる調整
                        ExcelMethodExecution(picture, "ScaleHeight", new object[] { 1, -1 });
                        //幅による調整
                        ExcelMethodExecution(picture, "ScaleWidth", new object[] { 1, -1 });
                        //固定比
                        ExcelSetProperty(picture, "LockAspectRatio", new object[] { -1 });

                        // Height and Width are read back after the scaling calls above and are
                        // then used only as an aspect ratio.
                        float pictureHeight = (float)ExcelGetProperty(picture, "Height", null);
                        float pictureWidth = (float)ExcelGetProperty(picture, "Width", null);
                        double setHeight = 0;
                        double setWidth = 0;
                        // If the picture is relatively taller than the box, it is fitted to the
                        // box height; otherwise to the box width. With a 300-by-512 box: a
                        // 100-by-100 picture has ratio 1 < 1.71 and becomes 300 by 300, while a
                        // 100-tall, 400-wide picture has ratio 4 and becomes 512 wide by 128 tall.
                        if ((double)pictureWidth / (double)pictureHeight < (maxPictureWidth / maxPictureHeight))
                        {
                            //高さに合わせて
                            setHeight = maxPictureHeight;
                            setWidth = maxPictureHeight * pictureWidth / pictureHeight;
                        }
                        else
                        {
                            //幅に合わせて
                            setHeight = (maxPictureWidth * pictureHeight) / pictureWidth;
                            setWidth = maxPictureWidth;
                        }

                        // Setting both dimensions gives the exact fitted size computed above.
                        ExcelSetProperty(picture, "Height", new object[] { setHeight });
                        ExcelSetProperty(picture, "Width", new object[] { setWidth });

                        Marshal.ReleaseComObject(picture);
                        Marshal.ReleaseComObject(pictures);    // 開放しないとメモリリークする

                        picture = null;
                        pictures = null;
                    }

                    // After the first group, row goes from 2 to 24, so the next band starts 22
                    // rows lower.
                    row += columnSpace;
                    Marshal.ReleaseComObject(cell);
                    cell = null;

                    //区切り線
                    SetSeparateLine(sheet, row - 2, 2, 14, 16);
                }
            }
            catch (Exception e)
            {
                throw;
            }
            finally
            {
                if (picture != null)
                {
                    Marshal.ReleaseComObject(picture);
                }

                if (pictures != null)
                {
                    Marshal.ReleaseComObject(pictures);
                }

                if (cell != null)
                {
                    Marshal.ReleaseComObject(cell);
                }
            }
        }

        /// <summary>
        /// カメラリスト or その他シートを作成
        /// </summary>
        /// <param name="sheet">対象のシート(本メソッド使用者がクローズ対象)</param>
        /// <param name="deviceInfo">対象のデータ</param>
        private void MakeCameraListOthersSheet(dynamic sheet, ReportDeviceInfo deviceInfo)
        {
            // Columns of each list row come from each item's Index offset from colStart, so items
            // do not need to arrive in column order.
            dynamic cell = null;
            dynamic font = null;

            int rowStart = 2;
            int colStart = 2;

            // Despite its name, maxRow ends up as the largest number of entries in the title list
            // or any item list, and is used to count the columns to widen.
            int maxRow = 0;

            //引数のチェック
            if (deviceInfo == null || deviceInfo.ItemInfoList.Count == 0)
            {
                // 空のデータを返す
                return;
            }

            //見出しの記載
            try
            {
                // The heading goes in cell (2,2) at size 20, with no text format or shrinking
                // applied.
                cell = ExcelGetCell(sheet, rowStart, colStart);
                ExcelSetProperty(cell, "Value2", new object[] { deviceInfo.Title });
                font = ExcelGetProperty(cell, "Font", null);
                ExcelSetProperty(font, "Size", new object[] { 20 });

                //Nullをしないと, 同じ番地に何か入れようとすると、例外が出てしまう為
                Marshal.ReleaseComObject(font);
                Marshal.ReleaseComObject(cell);
                font = null;
                cell = null;

                //タイトルの記載
                foreach (ReportColumnData title in deviceInfo.ItemTitleList)
                {
                    // Column titles sit two rows below the heading, in row 4. A title with Index 0
                    // lands in column 2.
                    cell = ExcelGetCell(sheet, rowStart + 2, colStart + title.Index);
                    ExcelSetProperty(cell, "Value2", new object[] { title.Text });
                    if (title.Bold)
                    {
                        SetCellFontBold(cell, true);
                    }

                    if (title.UnderLine)
                    {
                        SetCellFontUnderline(cell, true);
                    }

                    ExcelSetProperty(cell, "NumberFormat", new object[] { "@" });
                    ExcelSetProperty(cell, "ShrinkToFit", new object[] { true });
                    if (title.BackgroundColor != System.Windows.Media.Colors.Transparent)
                    {
                        System.Drawing.Color c = System.Drawing.Color.FromArgb(title.BackgroundColor.A,
                            title.BackgroundColor.R, title.BackgroundColor.G, title.BackgroundColor.B);
                        SetCellBackColor(cell, c);
                    }

                    //Nullをしないと, 同じ番地に何か入れようとすると、例外が出てしまう為
                    Marshal.ReleaseComObject(cell);
                    cell = null;

                    // This compares against the same count on every pass, so after the loop maxRow
                    // is at least the number of titles.
                    if (maxRow < deviceInfo.ItemTitleList.Count)
                    {
                        maxRow = deviceInfo.ItemTitleList.Count;
                    }
                }

                //カメラ内容の記載
                int cameraIndex = 0;
                // Each dictionary entry becomes one row, starting at row 5 in enumeration order.
                // cameraIndex, not the key, chooses the row, so the key values do not affect
                // placement.
                foreach (int camera in deviceInfo.ItemInfoList.Keys)
                {
                    List<ReportColumnData> info = deviceInfo.ItemInfoList[camera];

                    foreach (ReportColumnData data in info)
                    {
                        cell = ExcelGetCell(sheet, rowStart + 3 + cameraIndex, colStart + data.Index);
                        ExcelSetProperty(cell, "Value2", new object[] { data.Text });
                        if (data.Bold)
                        {
                            SetCellFontBold(cell, true);
                        }

                        if (data.UnderLine)
                        {
                            SetCellFontUnderline(cell, true);
                        }

                        ExcelSetProperty(cell, "NumberFormat", new object[] { "@" });
                        ExcelSetProperty(cell, "ShrinkToFit", new object[] { true });
                        if (data.BackgroundColor != System.Windows.Media.Colors.Transparent)
                        {
                            System.Drawing.Color c = System.Drawing.Color.FromArgb(data.BackgroundColor.A,
                                data.BackgroundColor.R, data.BackgroundColor.G, data.BackgroundColor.B);
                            SetCellBackColor(cell, c);
                        }

                        //Nullをしないと, 同じ番地に何か入れようとすると、例外が出てしまう為
                        Marshal.ReleaseComObject(cell);
                        cell = null;
                    }

                    // For example, with 6 titles and item lists of 5 and 8 entries, maxRow becomes
                    // 8.
                    cameraIndex++;
                    if (maxRow < info.Count)
                    {
                        maxRow = info.Count;
                    }
                }

                // 列幅設定
                for (int i = colStart; i < colStart + maxRow; i++)
                {
                    //列NO番目の番地へ
                    cell = ExcelGetCell(sheet, 1, i);
                    //列幅を変更
                    ExcelSetProperty(cell, "ColumnWidth", new object[] { 22 });
                    //Nullをしないと, 同じ番地に何か入れようとすると、例外が出てしまう為
                    Marshal.ReleaseComObject(cell);
                    cell = null;
                }
            }
            catch (Exception e)
            {
                throw;
            }
            finally
            {
                // Only set when an exception occurred between obtaining the heading font and
                // releasing it.
                if (font != null)
                {
                    Marshal.ReleaseComObject(font);
                }

                if (cell != null)
                {
                    Marshal.ReleaseComObject(cell);
                }
            }
        }

        /// <summary>
        /// セットにしたいセルを選択して作業を行うため、罫線を記載するのではなく、塗りつぶしを行う(格子になる)
        /// のを避ける様に、下線しか塗りつぶさない様に対応。
        /// </summary>
        /// <param name="sheet">対象のシート(本メソッド使用者がクローズ対象)</param>
        /// <param name="row">行</param>
        /// <param name="colStart">開始列</param>
        /// <param name="colEnd">終了列</param>
        /// <param name="colorIndex">色番号</param>
        private void SetSeparateLine(dynamic sheet, int row, int colStart, int colEnd, int colorIndex)
        {
            // There is no catch block: exceptions pass straight to the caller after the finally
            // block releases these four references.
            dynamic cellStart = null;
            dynamic cellEnd = null;
            dynamic range = null;
            dynamic lineObj = null;

            try
            {
                cellStart = ExcelGetCell(sheet, row, colStart);
                cellEnd = ExcelGetCell(sheet, row, colEnd);
                range = ExcelGetRange(sheet, cellStart, cellEnd);

                // Borders is read with the index 9, and the line style and colour index are
                // applied only to that border of the range.
                lineObj = ExcelGetProperty(range, "Borders", new object[] { 9 });
                ExcelSetProperty(lineObj, "LineStyle", new object[] { 1 });
                ExcelSetProperty(lineObj, "ColorIndex", new object[] { colorIndex });
            }
            finally
            {
                if (lineObj != null)
                {
                    Marshal.ReleaseComObject(lineObj);
                }

                if (range != null)
                {
                    Marshal.ReleaseComObject(range);
                }

                if (cellStart != null)
                {
                    Marshal.ReleaseComObject(cellStart);
                }

                if (cellEnd != null)
                {
                    Marshal.ReleaseComObject(cellEnd);
                }
            }
        }

        /// <summary>
        ///  フォント(太さ)を指定
        /// </summary>
        /// <param name="cell">対象のセル</param>
        /// <param name="bold">太み</param>
        private void SetCellFontBold(dynamic cell, bool bold)
        {
            // The Font object is fetched for each call and released at once, so callers never hold
            // a reference to it.
            dynamic font = null;
            try
            {
                font = ExcelGetProperty(cell, "Font", null);
                ExcelSetProperty(font, "Bold", new object[] { bold });
            }
            finally
            {
                if (font != null)
                {
                    Marshal.ReleaseComObject(font);
                }
            }
        }

        /// <summary>
        ///  フォント(下線)を指定
        /// </summary>
        /// <param name="cell">対象のセル</param>
        /// <param name="underline">下線</param>
        private void SetCellFontUnderline(dynamic cell, bool underline)
        {
            dynamic font = null;

            try
            {
                font = ExcelGetProperty(cell, "Font", null);
                // The bool is passed directly as the Underline value.
                ExcelSetProperty(font, "Underline", new object[] { underline });
            }
            finally
            {
                if (font != null)
                {
                    Marshal.ReleaseComObject(font);
                }
            }
        }

        /// <summary>
        ///  背景色を指定
        /// </summary>
        /// <param name="cell">対象のセル</param>
        /// <param name="color">色</param>
        private void SetCellBackColor(dynamic cell, Color color)
        {
            dynamic interior = null;

            try
            {
                interior = ExcelGetProperty(cell, "Interior", null);
                // ColorTranslator.ToOle packs the colour as red + green × 256 + blue × 65536 and
                // drops alpha. For example, pure red gives 255 and pure blue gives 16711680.
                ExcelSetProperty(interior, "Color", new object[] { ColorTranslator.ToOle(color) });
            }
            finally
            {
                if (interior != null)
                {
                    Marshal.ReleaseComObject(interior);
                }
            }
        }

        /// <summary>
        /// 文字の設定 フォントの変更
        /// </summary>
        /// <param name="sheet">対象のシート(本メソッド使用者がクローズ対象)</param>
        /// <param name="fontName">フォント名</param>
        private void SetSheetFont(dynamic sheet, string fontName)
        {
            dynamic cellCollection = null;
            dynamic font = null;

            try
            {
                //文字の設定
                cellCollection = ExcelGetProperty(sheet, "Cells", null);
                font = ExcelGetProperty(cellCollection, "Font", null);
                ExcelSetProperty(font, "Name", new object[] { fontName });
            }
            finally
            {
                if (font != null)
                {
                    Marshal.ReleaseComObject(font);
                }

                if (cellCollection != null)
                {
                    Marshal.ReleaseComObject(cellCollection);
                }
            }
        }

        /// <summary>
        /// 文字の設定 フォントとサイズの変更
        /// </summary>
        /// <param name="sheet">対象のシート(本メソッド使用者がクローズ対象)</param>
        /// <param name="fontName">フォント名</param>
        /// <param name="fontSize">フォントサイズ</param>
        private void SetSheetFont(dynamic sheet, string fontName, int fontSize)
        {
            dynamic cellCollection = null;
            dynamic font = null;

            try
            {
                //文字の設定
                cellCollection = ExcelGetProperty(sheet, "Cells", null);
                font = ExcelGetProperty(cellCollection, "Font", null);
                ExcelSetProperty(font, "Name", new object[] { fontName });
                ExcelSetProperty(font, "Size", new object[] { fontSize });
            }
            finally
            {
                if (font != null)
                {
                    Marshal.ReleaseComObject(font);
                }

                if (cellCollection != null)
                {
                    Marshal.ReleaseComObject(cellCollection);
                }
            }
        }

        /// <summary>
        /// 文字の設定 印刷時の余白の修正
        /// </summary>
        /// <param name="sheet">対象のシート(本メソッド使用者がクローズ対象)</param>
        /// <param name="left">左余白</param>
        /// <param name="right">右余白</param>
        /// <param name="top">上余白</param>
        /// <param name="bottom">下余白</param>
        private void SetSheetPrintMargin(dynamic sheet, int left, int right, int top, int bottom)
        {
            dynamic pageSetup = null;

            try
            {
                // The four margins are written to the sheet's PageSetup object in the order left,
                // right, top, bottom.
                pageSetup = ExcelGetProperty(sheet, "PageSetup", null);
                ExcelSetProperty(pageSetup, "LeftMargin", new object[] { left });
                ExcelSetProperty(pageSetup, "RightMargin", new object[] { right });
                ExcelSetProperty(pageSetup, "TopMargin", new object[] { top });
                ExcelSetProperty(pageSetup, "BottomMargin", new object[] { bottom });
            }
            finally
            {
                if (pageSetup != null)
                {
                    Marshal.ReleaseComObject(pageSetup);
                }
            }
        }

        /// <summary>
        /// 画像ファイルかを確認
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        /// <returns>画像として読み込めた場合true</returns>
        private bool IsImageFile(string filePath)
        {
            // 拡張子だけで判定すると、改ざんされたファイル等が
            // 判定できない場合があるので、実際に画像を読み込んで判定してみる
            bool ret = true;

            try
            {
                // Decoding the file is the test: any exception, such as a missing file or a
                // non-image file, turns the result into false. The using block disposes the bitmap
                // immediately, so the file is not held open while Excel inserts it.
                using (var image = new System.Drawing.Bitmap(filePath))
                {
                }
            }
            catch (Exception)
            {
                ret = false;
            }

            return ret;
        }
    }
}
