/*
 * Builds a fixed-layout report and writes it to disk as an XPS package. SaveReportFile is the one
 * entry point. It adds an optional unnumbered front page, then splits the camera settings into
 * pages of four and each device table into pages of sixty rows. Each page goes to a
 * Make...PageContent helper that fills a WPF view and wraps it in a FixedPage. The page total is
 * worked out first with the same per-page sizes, so ToPageNo can print "n / total" on every page
 * as it is made, and any of the four data sources left null is skipped.
 */
using System;
using System.Collections.Generic;
using System.IO.Packaging;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;

namespace Lorvolin.Bus.AdminConsole.ReportTool
{
    /// <summary>
    /// XPSドキュメント　レポート生成クラス
    /// </summary>
    class XPSReportGenerator : ReportGeneratorBase
    {
        /// <summary>
        /// レポートファイル名のデフォルト
        /// </summary>
        private const string REPORT_DEFAULT_FILENAME = "Report.xps";

        /// <summary>
        /// ページの横幅
        /// </summary>
        private const int PAGE_WIDTH = 794;

        /// <summary>
        /// ページの縦幅
        /// </summary>
        private const int PAGE_HEIGHT = 1123;

        /// <summary>
        /// カメラ情報表示 ページ単位のカメラ数
        /// </summary>
        private const int CAMERA_COUNT_INPAGE = 4;

        /// <summary>
        /// デバイス情報表示 ページ単位の行数
        /// </summary>
        private const int DEVICE_LIST_COUNT_INPAGE = 60;

        /// <summary>
        /// レイアウトマージン
        /// </summary>
        public int LayoutMargin { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public XPSReportGenerator() : base()
        {
            // 40 units per side. Camera pages shrink their view by twice this (794 → 714 wide,
            // 1123 → 1043 high), and device pages inset their inner grid by it, while the front
            // page ignores it. Set it before calling SaveReportFile for it to take effect.
            LayoutMargin = 40;
            // Only the file name: SaveReportFile joins it to SaveDirPath with "/" and replaces any
            // existing file of that name.
            SaveFileName = REPORT_DEFAULT_FILENAME;
        }

        /// <summary>
        /// ファイルの作成
        /// </summary>
        public void SaveReportFile()
        {
            //作成するレポートファイルの元となるドキュメント
            FixedDocument xpsDocument = new FixedDocument();
            // WPF units are 1/96 inch, so 794 x 1123 units is about 8.27 x 11.70 inches.
            xpsDocument.DocumentPaginator.PageSize = new Size(PAGE_WIDTH, PAGE_HEIGHT);

            //フロントページの作成
            if (this.FrontPageInfo != null)
            {
                // The front page is added first so it leads the document, but it is counted in
                // neither totalPageNum nor pageNo, so printed numbers start at 1 on the first data
                // page.
                PageContent frontPageContent = MakeFrontpagePageContent();
                xpsDocument.Pages.Add(frontPageContent);
            }

            // One running number is shared by all three sections; it carries on from one section
            // to the next rather than restarting.
            int pageNo = 1;                                             //印字部のページ番号
            // The total must be known before any page is built, because each page prints "n /
            // total" and pages are not revisited afterwards.
            int totalPageNum = 0;                                       //総ページ数
            if (this.CameraSettingInfoList != null)                     //カメラ部のページ数
            {
                // Ceiling division in integers: adding CAMERA_COUNT_INPAGE - 1 before dividing
                // rounds up, e.g. 6 cameras give (6 + 3) / 4 = 2 pages, 8 give 11 / 4 = 2, and 0
                // give 0. These sums must match the chunking loops below or the printed totals go
                // wrong.
                totalPageNum += (this.CameraSettingInfoList.Count + CAMERA_COUNT_INPAGE - 1) / CAMERA_COUNT_INPAGE;
            }
            if (this.DeviceInfoCameraList != null)                      //デバイス部(カメラ)のページ数
            {
                // Same rounding with 60 rows per page, e.g. 61 rows give (61 + 59) / 60 = 2 pages.
                // Each device list is paged on its own, so its last page may be part full even if
                // the next list could share it.
                totalPageNum += (this.DeviceInfoCameraList.ItemInfoList.Count + DEVICE_LIST_COUNT_INPAGE - 1) / DEVICE_LIST_COUNT_INPAGE;
            }
            if (this.DeviceInfoOthersList != null)                      //デバイス部(その他)のページ数
            {
                // The second device list is counted separately, matching its own loop further
                // down.
                totalPageNum += (this.DeviceInfoOthersList.ItemInfoList.Count + DEVICE_LIST_COUNT_INPAGE - 1) / DEVICE_LIST_COUNT_INPAGE;
            }

            //カメラ情報の作成
            if (this.CameraSettingInfoList != null)
            {
                // Holds up to four cameras; it is flushed into a page whenever it fills and
                // cleared so the next page starts empty.
                List<ReportCameraSettingInfo> cellDataList = new List<ReportCameraSettingInfo>();
                // Pages follow the order in which the key collection is enumerated; nothing is
                // sorted here.
                foreach (int key in this.CameraSettingInfoList.Keys)
                {
                    ReportCameraSettingInfo cameraInfo = this.CameraSettingInfoList[key];
                    cellDataList.Add(cameraInfo);
                    // Testing for equality is enough because the buffer is cleared right after
                    // each flush, so it never grows past four.
                    if (cellDataList.Count == CAMERA_COUNT_INPAGE)
                    {
                        // The label is formatted before pageNo is incremented, so this page shows
                        // its own number.
                        PageContent pageContent = MakeCameraDataPageContent(cellDataList, ToPageNo(totalPageNum, pageNo));
                        xpsDocument.Pages.Add(pageContent);
                        // The helper has already copied the cameras into views, so clearing the
                        // list does not change the page just added.
                        cellDataList.Clear();
                        pageNo++;
                    }
                }
                // Flushes what is left after the loop, e.g. 6 cameras leave 2 here for a second
                // page. An exact multiple of four leaves nothing and makes no empty page, which
                // the helper needs because it indexes its last child.
                if (cellDataList.Count != 0)
                {
                    PageContent pageContent = MakeCameraDataPageContent(cellDataList, ToPageNo(totalPageNum, pageNo));
                    xpsDocument.Pages.Add(pageContent);
                    pageNo++;
                }
            }

            //デバイス情報の作成 (カメラ)
            if (this.DeviceInfoCameraList != null)
            {
                // Same chunking as the camera section, but counted in table rows; each row is the
                // list of cells for one device.
                List<List<ReportColumnData>> deviceList = new List<List<ReportColumnData>>();
                foreach (int key in this.DeviceInfoCameraList.ItemInfoList.Keys)
                {
                    List<ReportColumnData> rowItemList = this.DeviceInfoCameraList.ItemInfoList[key];
                    deviceList.Add(rowItemList);
                    if (deviceList.Count == DEVICE_LIST_COUNT_INPAGE)
                    {
                        // The per-page size is passed on so the helper can fix the grid at 60 rows
                        // even when this page has fewer.
                        PageContent pageContent = MakeDeviceListPageContent(this.DeviceInfoCameraList.Title, DEVICE_LIST_COUNT_INPAGE, this.DeviceInfoCameraList.ItemTitleList, deviceList, ToPageNo(totalPageNum, pageNo));
                        xpsDocument.Pages.Add(pageContent);
                        // The rows are already laid out as cells on the page, so the list can be
                        // reused for the next chunk.
                        deviceList.Clear();
                        pageNo++;
                    }
                }
                // Leftover rows, e.g. 61 rows put 1 row on the second page.
                if (deviceList.Count != 0)
                {
                    PageContent pageContent = MakeDeviceListPageContent(this.DeviceInfoCameraList.Title, DEVICE_LIST_COUNT_INPAGE, this.DeviceInfoCameraList.ItemTitleList, deviceList, ToPageNo(totalPageNum, pageNo));
                    xpsDocument.Pages.Add(pageContent);
                    pageNo++;
                }
            }

            //デバイス情報の作成 (その他)
            if (this.DeviceInfoOthersList != null)
            {
                // Works like the device (camera) section, using this list's own title and header
                // row; its pages carry on the same numbering.
                List<List<ReportColumnData>> deviceList = new List<List<ReportColumnData>>();
                foreach (int key in this.DeviceInfoOthersList.ItemInfoList.Keys)
                {
                    List<ReportColumnData> rowItemList = this.DeviceInfoOthersList.ItemInfoList[key];
                    deviceList.Add(rowItemList);
                    if (deviceList.Count == DEVICE_LIST_COUNT_INPAGE)
                    {
                        PageContent pageContent = MakeDeviceListPageContent(this.DeviceInfoOthersList.Title, DEVICE_LIST_COUNT_INPAGE, this.DeviceInfoOthersList.ItemTitleList, deviceList, ToPageNo(totalPageNum, pageNo));
                        xpsDocument.Pages.Add(pageContent);
                        deviceList.Clear();
                        pageNo++;
                    }
                }
                if (deviceList.Count != 0)
                {
                    PageContent pageContent = MakeDeviceListPageContent(this.DeviceInfoOthersList.Title, DEVICE_LIST_COUNT_INPAGE, this.DeviceInfoOthersList.ItemTitleList, deviceList, ToPageNo(totalPageNum, pageNo));
                    xpsDocument.Pages.Add(pageContent);
                    pageNo++;
                }
            }

            //レポートファイルの保存
            var saveFilePath = SaveDirPath + "/" + SaveFileName;
            // Declared outside the try so the finally block can close whatever was opened, even if
            // a later step throws.
            Package package = null;
            XpsDocument xpsDoc = null;
            try
            {
                package = Package.Open(saveFilePath, System.IO.FileMode.Create);
                // The XPS document writes its parts into the package opened above with
                // FileMode.Create, which replaces an existing file.
                xpsDoc = new XpsDocument(package);
                // Serializes every page of the FixedDocument in one call; the views built by the
                // helpers are written into the package here.
                XpsDocument.CreateXpsDocumentWriter(xpsDoc).Write(xpsDocument);
            }
            finally
            {
                // The XPS document is closed before the package it writes into, so its parts are
                // complete when the package is flushed. The null checks cover a failure in
                // Package.Open or the XpsDocument constructor, and any exception still goes to the
                // caller after cleanup.
                xpsDoc?.Close();
                package?.Close();
            }
        }

        /// <summary>
        /// フロントページ作成
        /// </summary>
        /// <returns>ページ情報</returns>
        private PageContent MakeFrontpagePageContent()
        {
            PageContent pageContent = new PageContent();

            // Every helper sizes its FixedPage to the same constants used for the document's page
            // size, so all pages match.
            FixedPage fixedPage = new FixedPage();
            fixedPage.Width = PAGE_WIDTH;
            fixedPage.Height = PAGE_HEIGHT;

            // The front page view covers the whole page with no LayoutMargin, unlike the data
            // pages.
            ReportFrontpageView frontpageView = new ReportFrontpageView();
            frontpageView.Width = PAGE_WIDTH;
            frontpageView.Height = PAGE_HEIGHT;

            //表示情報の取得
            frontpageView.TextBlock_DateTime.Text = this.FrontPageInfo.Date;
            frontpageView.TextBlock_Recipient.Text = this.FrontPageInfo.Recipient;
            frontpageView.TextBlock_Title.Text = this.FrontPageInfo.Title;
            frontpageView.TextBlock_SiteName.Text = this.FrontPageInfo.SiteName;
            frontpageView.TextBlock_Installer.Text = this.FrontPageInfo.Installer;
            frontpageView.TextBlock_Approval.Text = this.FrontPageInfo.Approval;

            //承認欄の下線は、入力があるときだけ表示する
            if (!string.IsNullOrEmpty(this.FrontPageInfo.Approval))
            {
                // Sets only the bottom edge to 1 unit, which draws the line under the approval
                // text; otherwise the view's own thickness stays.
                frontpageView.BorderApproval.BorderThickness = new Thickness(0, 0, 0, 1);
            }

            // The view is the FixedPage's only child, and the page is attached to the PageContent
            // that SaveReportFile adds to the document.
            fixedPage.Children.Add(frontpageView);
            pageContent.Child = fixedPage;
            return pageContent;
        }

        /// <summary>
        /// カメラデータページ作成
        /// </summary>
        /// <param name="cellDataList">カメラ情報</param>
        /// <param name="pageNo">ページ番号</param>
        /// <returns>ページ情報</returns>
        private PageContent MakeCameraDataPageContent(List<ReportCameraSettingInfo> cellDataList, string pageNo)
        {
            PageContent pageContent = new PageContent();

            FixedPage fixedPage = new FixedPage();
            fixedPage.Width = PAGE_WIDTH;
            fixedPage.Height = PAGE_HEIGHT;

            ReportCameraDataBaseView cameraDataBaseView = new ReportCameraDataBaseView();
            // The base view is shrunk by the margin on both sides and then offset by the same
            // margin. With 40 it is 714 x 1043 placed at (40, 40), so it stops 40 units from each
            // page edge.
            cameraDataBaseView.Width = PAGE_WIDTH - (this.LayoutMargin * 2);
            cameraDataBaseView.Height = PAGE_HEIGHT - (this.LayoutMargin * 2);

            //ここでマージンをとる
            cameraDataBaseView.Margin = new Thickness(this.LayoutMargin);

            //ページ番号を表示する高さは各カメラのViewの高さ計算時にマイナスしておく
            double pageNoAreaHeight = cameraDataBaseView.PageNoArea.Height;

            //カメラの数だけ繰り返す
            foreach (var cameraInfo in cellDataList)
            {
                ReportCameraDataView cameraDataview = new ReportCameraDataView();
                // Each camera view takes the full inner width. Its height splits what is left
                // after the page-number strip by four, whatever the number of cameras on this
                // page, so a last page with fewer cameras keeps the same slot size and leaves
                // blank space below.
                cameraDataview.Width = cameraDataBaseView.Width;

                //カメラの数は4固定なので、高さは4で割る
                cameraDataview.Height = (cameraDataBaseView.Height - pageNoAreaHeight) / CAMERA_COUNT_INPAGE;

                //カメラのTextBlock/Border(20x4)を配列にする
                var TB = new TextBlock[][]{
                    new TextBlock[]{ cameraDataview.TextBlock_Cell_00_0, cameraDataview.TextBlock_Cell_00_1, cameraDataview.TextBlock_Cell_00_2, cameraDataview.TextBlock_Cell_00_3 },
                    new TextBlock[]{ cameraDataview.TextBlock_Cell_01_0, cameraDataview.TextBlock_Cell_01_1, cameraDataview.TextBlock_Cell_01_2, cameraDataview.TextBlock_Cell_01_3 },
                    new TextBlock[]{ cameraDataview.TextBlock_Cell_02_0, cameraDataview.TextBlock_Cell_02_1, cameraDataview.TextBlock_Cell_02_2, cameraDataview.TextBlock_Cell_02_3 },
                    new TextBlock[]{ cameraDataview.TextBlock_Cell_03_0, cameraDataview.TextBlock_Cell_03_1, cameraDataview.TextBlock_Cell_03_2, cameraDataview.TextBlock_Cell_03_3 },
                    new TextBlock[]{ cameraDataview.TextBlock_Cell_04_0, cameraDataview.TextBlock_Cell_04_1, cameraDataview.TextBlock_Cell_04_2, cameraDataview.TextBlock_Cell_04_3 },
                    new TextBlock[]{ cameraDataview.TextBlock_Cell_05_0, cameraDataview.TextBlock_Cell_05_1, cameraDataview.TextBlock_Cell_05_2, cameraDataview.TextBlock_Cell_05_3 },
                    new TextBlock[]{ cameraDataview.TextBlock_Cell_06_0, cameraDataview.TextBlock_Cell_06_1, cameraDataview.TextBlock_Cell_06_2, cameraDataview.TextBlock_Cell_06_3 },
                    new TextBlock[]{ cameraDataview.TextBlock_Cell_07_0, cameraDataview.TextBlock_Cell_07_1, cameraDataview.TextBlock_Cell_07_2, cameraDataview.TextBlock_Cell_07_3 },
                    new TextBlock[]{ cameraDataview.TextBlock_Cell_08_0, cameraDataview.TextBlock_Cell_08_1, cameraDataview.TextBlock_Cell_08_2, cameraDataview.TextBlock_Cell_08_3 },
                    new TextBlock[]{ cameraDataview.TextBlock_Cell_09_0, cameraDataview.TextBlock_Cell_09_1, cameraDataview.TextBlock_Cell_09_2, cameraDataview.TextBlock_Cell_09_3 },
                    new TextBlock[]{ cameraDataview.TextBlock_Cell_10_0, cameraDataview.TextBlock_Cell_10_1, cameraDataview.TextBlock_Cell_10_2, cameraDataview.TextBlock_Cell_10_3 },
                    new TextBlock[]{ cameraDataview.TextBlock_Cell_11_0, cameraDataview.TextBlock_Cell_11_1, cameraDataview.TextBlock_Cell_11_2, cameraDataview.TextBlock_Cell_11_3 },
                    new TextBlock[]{ cameraDataview.TextBlock_Cell_12_0, cameraDataview.TextBlock_Cell_12_1, cameraDataview.TextBlock_Cell_12_2, cameraDataview.TextBlock_Cell_12_3 },
                    new TextBlock[]{ cameraDataview.TextBlock_Cell_13_0, cameraDataview.TextBlock_Cell_13_1, cameraDataview.TextBlock_Cell_13_2, cameraDataview.TextBlock_Cell_13_3 },
                    new TextBlock[]{ cameraDataview.TextBlock_Cell_14_0, cameraDataview.TextBlock_Cell_14_1, cameraDataview.TextBlock_Cell_14_2, cameraDataview.TextBlock_Cell_14_3 },
                    new TextBlock[]{ cameraDataview.TextBlock_Cell_15_0, cameraDataview.TextBlock_Cell_15_1, cameraDataview.TextBlock_Cell_15_2, cameraDataview.TextBlock_Cell_15_3 },
                    new TextBlock[]{ cameraDataview.TextBlock_Cell_16_0, cameraDataview.TextBlock_Cell_16_1, cameraDataview.TextBlock_Cell_16_2, cameraDataview.TextBlock_Cell_16_3 },
                    new TextBlock[]{ cameraDataview.TextBlock_Cell_17_0, cameraDataview.TextBlock_Cell_17_1, cameraDataview.TextBlock_Cell_17_2, cameraDataview.TextBlock_Cell_17_3 },
                    new TextBlock[]{ cameraDataview.TextBlock_Cell_18_0, cameraDataview.TextBlock_Cell_18_1, cameraDataview.TextBlock_Cell_18_2, cameraDataview.TextBlock_Cell_18_3 },
                    new TextBlock[]{ cameraDataview.TextBlock_Cell_19_0, cameraDataview.TextBlock_Cell_19_1, cameraDataview.TextBlock_Cell_19_2, cameraDataview.TextBlock_Cell_19_3 },
                };
                // The border cells match the text cells and use the same [row][column] indexes, so
                // a cell's text and its background share coordinates. Rows run 0–19 and columns
                // 0–3; a ReportCellData outside that range makes the indexing throw.
                var BD = new Border[][]{
                    new Border[]{ cameraDataview.Border_Cell_00_0, cameraDataview.Border_Cell_00_1, cameraDataview.Border_Cell_00_2, cameraDataview.Border_Cell_00_3 },
                    new Border[]{ cameraDataview.Border_Cell_01_0, cameraDataview.Border_Cell_01_1, cameraDataview.Border_Cell_01_2, cameraDataview.Border_Cell_01_3 },
                    new Border[]{ cameraDataview.Border_Cell_02_0, cameraDataview.Border_Cell_02_1, cameraDataview.Border_Cell_02_2, cameraDataview.Border_Cell_02_3 },
                    new Border[]{ cameraDataview.Border_Cell_03_0, cameraDataview.Border_Cell_03_1, cameraDataview.Border_Cell_03_2, cameraDataview.Border_Cell_03_3 },
                    new Border[]{ cameraDataview.Border_Cell_04_0, cameraDataview.Border_Cell_04_1, cameraDataview.Border_Cell_04_2, cameraDataview.Border_Cell_04_3 },
                    new Border[]{ cameraDataview.Border_Cell_05_0, cameraDataview.Border_Cell_05_1, cameraDataview.Border_Cell_05_2, cameraDataview.Border_Cell_05_3 },
                    new Border[]{ cameraDataview.Border_Cell_06_0, cameraDataview.Border_Cell_06_1, cameraDataview.Border_Cell_06_2, cameraDataview.Border_Cell_06_3 },
                    new Border[]{ cameraDataview.Border_Cell_07_0, cameraDataview.Border_Cell_07_1, cameraDataview.Border_Cell_07_2, cameraDataview.Border_Cell_07_3 },
                    new Border[]{ cameraDataview.Border_Cell_08_0, cameraDataview.Border_Cell_08_1, cameraDataview.Border_Cell_08_2, cameraDataview.Border_Cell_08_3 },
                    new Border[]{ cameraDataview.Border_Cell_09_0, cameraDataview.Border_Cell_09_1, cameraDataview.Border_Cell_09_2, cameraDataview.Border_Cell_09_3 },
                    new Border[]{ cameraDataview.Border_Cell_10_0, cameraDataview.Border_Cell_10_1, cameraDataview.Border_Cell_10_2, cameraDataview.Border_Cell_10_3 },
                    new Border[]{ cameraDataview.Border_Cell_11_0, cameraDataview.Border_Cell_11_1, cameraDataview.Border_Cell_11_2, cameraDataview.Border_Cell_11_3 },
                    new Border[]{ cameraDataview.Border_Cell_12_0, cameraDataview.Border_Cell_12_1, cameraDataview.Border_Cell_12_2, cameraDataview.Border_Cell_12_3 },
                    new Border[]{ cameraDataview.Border_Cell_13_0, cameraDataview.Border_Cell_13_1, cameraDataview.Border_Cell_13_2, cameraDataview.Border_Cell_13_3 },
                    new Border[]{ cameraDataview.Border_Cell_14_0, cameraDataview.Border_Cell_14_1, cameraDataview.Border_Cell_14_2, cameraDataview.Border_Cell_14_3 },
                    new Border[]{ cameraDataview.Border_Cell_15_0, cameraDataview.Border_Cell_15_1, cameraDataview.Border_Cell_15_2, cameraDataview.Border_Cell_15_3 },
                    new Border[]{ cameraDataview.Border_Cell_16_0, cameraDataview.Border_Cell_16_1, cameraDataview.Border_Cell_16_2, cameraDataview.Border_Cell_16_3 },
                    new Border[]{ cameraDataview.Border_Cell_17_0, cameraDataview.Border_Cell_17_1, cameraDataview.Border_Cell_17_2, cameraDataview.Border_Cell_17_3 },
                    new Border[]{ cameraDataview.Border_Cell_18_0, cameraDataview.Border_Cell_18_1, cameraDataview.Border_Cell_18_2, cameraDataview.Border_Cell_18_3 },
                    new Border[]{ cameraDataview.Border_Cell_19_0, cameraDataview.Border_Cell_19_1, cameraDataview.Border_Cell_19_2, cameraDataview.Border_Cell_19_3 },
                };

                //各種値が入っている場合は、テキスト・装飾を設定する
                foreach (ReportCellData cellData in cameraInfo.SettingInfoList)
                {
                    // Cells not listed in SettingInfoList keep the view's defaults, so the data
                    // names only the cells it fills. A later entry for the same cell replaces the
                    // text, but bold or underline set by an earlier entry stays.
                    int row = cellData.Row;
                    int column = cellData.Column;
                    TB[row][column].Text = cellData.Text;                                                   //フレーム/セルに渡されたテキストの表示
                    if (cellData.Bold) TB[row][column].FontWeight = FontWeights.Bold;                       //太字であれば、太字の設定を入れる
                    if (cellData.UnderLine) TB[row][column].TextDecorations = TextDecorations.Underline;    //下線付きであれば、下線の設定を入れる
                    // Transparent stands for "no colour given", so the border's own background is
                    // left as it is.
                    if (cellData.BackgroundColor != System.Windows.Media.Colors.Transparent)                //背景色が入っている場合は、背景色の設定を入れる
                    {
                        BD[row][column].Background = new System.Windows.Media.SolidColorBrush(cellData.BackgroundColor);
                    }
                }

                //カメラキャプチャ画像の読み込み
                try
                {
                    // With OnLoad the whole file is read during EndInit, so the file is not held
                    // open after the page is built. Freeze makes the bitmap immutable before it is
                    // attached to the view.
                    BitmapImage captureImage = new BitmapImage();
                    captureImage.BeginInit();
                    captureImage.CacheOption = BitmapCacheOption.OnLoad;
                    captureImage.CreateOptions = BitmapCreateOptions.None;
                    // new Uri needs an absolute path or URI. A relative or null path throws, and
                    // like any load failure it ends in the empty catch, so the image area stays
                    // blank and the page is still produced.
                    captureImage.UriSource = new Uri(cameraInfo.ImagePath);
                    captureImage.EndInit();
                    captureImage.Freeze();
                    cameraDataview.Image_CaptureImage.Source = captureImage;
                }
                catch (Exception)
                {
                }

                //カメラ情報表示用の背景を持つ1つのページ(cameraDataBaseView.ChildViews_DeviceDataView)にcameraDataviewをカメラの数だけ追加
                cameraDataBaseView.ChildViews_DeviceDataView.Children.Add(cameraDataview);
            }

            //最後の1行に限り、下線を表示しない様にしておく
            ((ReportCameraDataView)cameraDataBaseView.ChildViews_DeviceDataView.Children[cellDataList.Count - 1]).LineSeparate.Visibility = Visibility.Hidden;

            //ページもろもろの設定が終わったら、最後に背景(ページ番号設定含む)を追加する
            cameraDataBaseView.TextBlock_PageNo.Text = pageNo;
            cameraDataBaseView.InvalidateVisual();                  //念のためレイアウト更新
            fixedPage.Children.Add(cameraDataBaseView);

            pageContent.Child = fixedPage;
            return pageContent;
        }

        /// <summary>
        /// デバイスリストページ作成
        /// </summary>
        /// <param name="title">リストの表題</param>
        /// <param name="deviceListInCountPage">ページ単位の行数</param>
        /// <param name="itemTitleList">表題行の項目</param>
        /// <param name="itemList">デバイス行の項目</param>
        /// <param name="pageNo">ページ番号</param>
        /// <returns>ページ情報</returns>
        private PageContent MakeDeviceListPageContent(string title, int deviceListInCountPage, List<ReportColumnData> itemTitleList, List<List<ReportColumnData>> itemList, string pageNo)
        {
            // Builds the page from scratch on every call; nothing is cached between pages.
            PageContent pageContent = new PageContent();

            FixedPage fixedPage = new FixedPage();
            fixedPage.Width = PAGE_WIDTH;
            fixedPage.Height = PAGE_HEIGHT;

            ReportDeviceInfoListView deviceInfoListView = new ReportDeviceInfoListView();
            deviceInfoListView.Width = PAGE_WIDTH;
            deviceInfoListView.Height = PAGE_HEIGHT;
            // Unlike the camera page, this view keeps the full page size and only its inner grid
            // is inset by LayoutMargin.
            deviceInfoListView.Grid_DeviceInfoListView.Margin = new Thickness(this.LayoutMargin);
            // The column count is the largest Index found in the header or any row, plus one. For
            // example, indexes 0, 2 and 5 give 6 columns, and the missing 1, 3 and 4 become empty
            // cells. Starting at 0 means input with no cells still yields one column.
            int columnNum = 0;
            foreach (ReportColumnData columnData in itemTitleList)
            {
                if (columnNum < columnData.Index)
                {
                    columnNum = columnData.Index;
                }
            }
            foreach (List<ReportColumnData> columnList in itemList)
            {
                foreach (ReportColumnData columnData in columnList)
                {
                    if (columnNum < columnData.Index)
                    {
                        columnNum = columnData.Index;
                    }
                }
            }
            columnNum++;

            deviceInfoListView.TextBlock_ListCaption.Text = title;

            //表題行のレイアウト
            deviceInfoListView.UniformGrid_ItemTitleList.Columns = columnNum;
            // Each header column gets a new Border → Viewbox → TextBlock stack, added left to
            // right, because the uniform grid places children by position.
            for (int j = 0; j < columnNum; j++)
            {
                TextBlock textBlock_ColumnData = new TextBlock();
                textBlock_ColumnData.Margin = new Thickness(5, 0, 5, 0);

                Viewbox viewBox_ColumnData = new Viewbox();

                //Uniformが大きさが規定外ならば拡大して埋める設定のため、縮小だけ&左寄せに変更
                viewBox_ColumnData.Stretch = System.Windows.Media.Stretch.Uniform;
                viewBox_ColumnData.StretchDirection = System.Windows.Controls.StretchDirection.DownOnly;
                viewBox_ColumnData.HorizontalAlignment = HorizontalAlignment.Left;

                viewBox_ColumnData.Child = textBlock_ColumnData;

                Border border_ColumnData = new Border();
                border_ColumnData.Child = viewBox_ColumnData;

                // Searches for the entry whose Index matches this column. The break means the
                // first match wins when two entries share an index, and an entry with a negative
                // index never matches and is dropped.
                foreach (ReportColumnData columnData in itemTitleList)
                {
                    if (j == columnData.Index)
                    {
                        textBlock_ColumnData.Text = columnData.Text;
                        if (columnData.Bold)
                        {
                            textBlock_ColumnData.FontWeight = FontWeights.Bold;
                        }
                        if (columnData.UnderLine)
                        {
                            textBlock_ColumnData.TextDecorations = TextDecorations.Underline;
                        }
                        if (columnData.BackgroundColor != System.Windows.Media.Colors.Transparent)
                        {
                            border_ColumnData.Background = new System.Windows.Media.SolidColorBrush(columnData.BackgroundColor);
                        }
                        break;
                    }
                }

                deviceInfoListView.UniformGrid_ItemTitleList.Children.Add(border_ColumnData);
            }

            //デバイス行のレイアウト
            deviceInfoListView.UniformGrid_ItemList.Rows = deviceListInCountPage;
            // Rows is set to the fixed page size (60), not to itemList.Count, so a part-full last
            // page keeps the same row height as full pages and leaves its lower rows empty.
            foreach (List<ReportColumnData> rowItemList in itemList)
            {
                // Uses the same count as the header grid so body cells line up under their titles;
                // each pass sets the same value.
                deviceInfoListView.UniformGrid_ItemList.Columns = columnNum;
                // Every row fills all columnNum cells, blank ones included, because the uniform
                // grid fills by position and a skipped cell would shift the rest of the row left.
                for (int j = 0; j < columnNum; j++)
                {
                    TextBlock textBlock_ColumnData = new TextBlock();
                    textBlock_ColumnData.Margin = new Thickness(5, 0, 5, 0);

                    Viewbox viewBox_ColumnData = new Viewbox();

                    //Uniformが大きさが規定外ならば拡大して埋める設定のため、縮小だけ&左寄せに変更
                    viewBox_ColumnData.Stretch = System.Windows.Media.Stretch.Uniform;
                    viewBox_ColumnData.StretchDirection = System.Windows.Controls.StretchDirection.DownOnly;
                    viewBox_ColumnData.HorizontalAlignment = HorizontalAlignment.Left;

                    viewBox_ColumnData.Child = textBlock_ColumnData;

                    Border border_ColumnData = new Border();
                    border_ColumnData.Child = viewBox_ColumnData;

                    // Uses the same first-match lookup as the header, so a row may leave out
                    // columns or list them in any order.
                    foreach (ReportColumnData columnData in rowItemList)
                    {
                        if (j == columnData.Index)
                        {
                            textBlock_ColumnData.Text = columnData.Text;
                            if (columnData.Bold)
                            {
                                textBlock_ColumnData.FontWeight = FontWeights.Bold;
                            }
                            if (columnData.UnderLine)
                            {
                                textBlock_ColumnData.TextDecorations = TextDecorations.Underline;
                            }
                            if (columnData.BackgroundColor != System.Windows.Media.Colors.Transparent)
                            {
                                border_ColumnData.Background = new System.Windows.Media.SolidColorBrush(columnData.BackgroundColor);
                            }
                            break;
                        }
                    }

                    deviceInfoListView.UniformGrid_ItemList.Children.Add(border_ColumnData);
                }
            }

            // Gets the "n / total" text that SaveReportFile built with ToPageNo.
            deviceInfoListView.TextBlock_PageNo.Text = pageNo;

            fixedPage.Children.Add(deviceInfoListView);

            pageContent.Child = fixedPage;
            return pageContent;
        }

        /// <summary>
        /// ページ番号文字列の取得
        /// </summary>
        /// <param name="totalPageNum">総ページ数</param>
        /// <param name="nowPageNo">現在のページ数</param>
        /// <returns></returns>
        private string ToPageNo(int totalPageNum, int nowPageNo)
        {
            // Plain "current / total" text, e.g. ToPageNo(7, 3) gives "3 / 7". Nothing checks that
            // the current number stays within the total; that depends on the counts in
            // SaveReportFile matching the pages it produces.
            return nowPageNo.ToString() + " / " + totalPageNum.ToString();
        }
    }
}
