/*
 * Builds one sample data set for the report library and saves it three times. It fills a single
 * ReportController with front page fields, a settings grid for each of three cameras, two device
 * lists and the Kazool count tables. Main then changes only ReportFileType between three
 * SaveReportFile calls, so every output is made from the same data. The folder comes from the
 * first argument. The exit code is 1 when no argument is given and 0 after all three saves.
 * MakeList turns plain string arrays into a ReportDeviceInfo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media;
using Lorvolin.Bus.AdminConsole.ReportTool;

namespace ReportToolExample
{
    /// <summary>
    /// ReportController one data set, saved as Excel, XPS and Kazool reports
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// WPF objects, such as the report views in this library, can only be created on a
        /// single-threaded apartment thread, so Main runs in one.
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            // With no output folder the program prints usage and returns 1 without touching the
            // report library.
            if (args.Length == 0)
            {
                Console.WriteLine("usage: ReportToolExample <output folder>");
                return 1;
            }

            ReportController report = new ReportController();
            // GetFullPath turns a relative argument into an absolute path against the current
            // directory, so the saved files and the printed paths agree.
            report.SaveDirPath = Path.GetFullPath(args[0]);

            report.FrontPageInfo = new ReportFrontPageInfo
            {
                Date = "2026/12/11",
                Recipient = "Harbour Line Bus Co.",
                Title = "Camera Setup Report",
                SiteName = "North Depot",
                Installer = "Lorvolin Field Service",
                Approval = "J. Smith",
            };

            report.CameraSettingInfoList = new Dictionary<int, ReportCameraSettingInfo>();
            // The cameras are keyed 1 to 3 in the dictionary, and Dictionary.Add would throw on a
            // repeated key.
            for (int camera = 1; camera <= 3; camera++)
            {
                ReportCameraSettingInfo info = new ReportCameraSettingInfo();
                info.SettingInfoList.Add(new ReportCellData(0, 0, "Camera " + camera, true, false));
                info.SettingInfoList.Add(new ReportCellData(1, 0, "IP address"));
                info.SettingInfoList.Add(new ReportCellData(1, 1, "192.0.2." + (10 + camera)));
                info.SettingInfoList.Add(new ReportCellData(2, 0, "Resolution"));
                info.SettingInfoList.Add(new ReportCellData(2, 1, "1920x1080", Colors.LightYellow));
                report.CameraSettingInfoList.Add(camera, info);
            }

            report.DeviceInfoCameraList = MakeList("Camera List", new[] { "No", "Name", "IP address" },
                new[] { "1", "Front door", "192.0.2.11" }, new[] { "2", "Rear door", "192.0.2.12" }, new[] { "3", "Cabin", "192.0.2.13" });
            report.DeviceInfoOthersList = MakeList("Others", new[] { "Device", "Model" },
                new[] { "Recorder", "NR-400" }, new[] { "Monitor", "MX-7" });

            // The template is looked up beside the executable through the application base
            // directory, not in the current working directory.
            report.ExcelBasePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "KazoolBase.xlsx");
            report.ExcelFileName = "Kazool.xlsx";
            report.DispWord = new KazoolWord
            {
                Group = "Group", Enters = "Enters", Exits = "Exits", Area = "Area", NumberPeople = "People",
                PeopleCntErr = "Errors", Time = "Time", IPAddr = "IP address", TravellingDirection = "Direction",
                ErrorDescription = "Description",
            };
            report.DispInfo = new Dictionary<int, string> { { 0, "North Depot" }, { 1, "2026/12/01 - 2026/12/07" } };
            report.ConfigInfo = new Dictionary<int, string> { { 0, "Daily" } };
            report.camInfoList = new List<Dictionary<int, string>>
            {
                new Dictionary<int, string> { { 0, "Front door" }, { 1, "192.0.2.11" } },
                new Dictionary<int, string> { { 0, "Rear door" }, { 1, "192.0.2.12" } },
            };
            report.OutPutIn = new List<List<string>> { new List<string> { "12/01", "120" }, new List<string> { "12/02", "98" } };
            report.OutPutOut = new List<List<string>> { new List<string> { "12/01", "117" }, new List<string> { "12/02", "101" } };
            report.CompareIn = new List<List<string>> { new List<string> { "11/24", "110" }, new List<string> { "11/25", "95" } };
            report.GroupName = new List<string> { "Doors", "Cabin" };
            report.AreaGroupIn = new List<List<string>>
            {
                new List<string> { "Front door", "60" }, new List<string> { "Rear door", "60" }, new List<string> { "Cabin", "30" },
            };
            // The counts must follow the row order of AreaGroupIn: Doors covers its first 2 rows
            // (front and rear door) and Cabin covers the next 1.
            report.AreaGroupCount = new Dictionary<string, int> { { "Doors", 2 }, { "Cabin", 1 } };
            report.groupSheetInfo = new Dictionary<string, Dictionary<string, Dictionary<int, string>>>
            {
                { "Doors", new Dictionary<string, Dictionary<int, string>> { { "12/01", new Dictionary<int, string> { { 0, "120" }, { 1, "117" } } } } },
            };
            report.gErrDetail = new List<Dictionary<int, string>>
            {
                new Dictionary<int, string> { { 0, "12/01 08:15" }, { 1, "192.0.2.12" }, { 2, "Exits" }, { 3, "No response" } },
            };

            // The same controller is reused for each format, so only the file type changes between
            // saves.
            report.ReportFileType = ReportController.FileType.Excel;
            report.SaveReportFile();
            // The printed path is built here from a fixed name; SaveReportFile returns nothing.
            Console.WriteLine(Path.Combine(report.SaveDirPath, "Report.xlsx"));

            report.ReportFileType = ReportController.FileType.XPS;
            report.SaveReportFile();
            Console.WriteLine(Path.Combine(report.SaveDirPath, "Report.xps"));

            report.ReportFileType = ReportController.FileType.Kazool;
            report.SaveReportFile();
            Console.WriteLine(Path.Combine(report.SaveDirPath, report.ExcelFileName));
            return 0;
        }

        /// <summary>
        /// Header cells are numbered 0, 1, 2… by column. Each data row is stored under its index in
        /// rows, and its cells are numbered the same way. Row lengths are not checked against the
        /// number of headers.
        /// </summary>
        private static ReportDeviceInfo MakeList(string title, string[] itemTitles, params string[][] rows)
        {
            ReportDeviceInfo list = new ReportDeviceInfo();
            list.Title = title;
            for (int i = 0; i < itemTitles.Length; i++)
            {
                list.ItemTitleList.Add(new ReportColumnData(i, itemTitles[i], Colors.LightGray, true, false));
            }
            for (int row = 0; row < rows.Length; row++)
            {
                List<ReportColumnData> columns = new List<ReportColumnData>();
                for (int i = 0; i < rows[row].Length; i++)
                {
                    columns.Add(new ReportColumnData(i, rows[row][i]));
                }
                list.ItemInfoList.Add(row, columns);
            }
            return list;
        }
    }
}
