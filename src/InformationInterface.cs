/*
 * Plain data holders for report content: front-page text fields, camera-setting sheets built from
 * cells placed by row and column with an optional image path, and device-information sheets built
 * from column entries placed by index. Device sheets keep a separate title list of column entries,
 * and group further lists of column entries under integer keys in a dictionary. The types hold no
 * logic, and constructors only fill defaults, so callers populate the collections and properties
 * after construction. Formatting uses WPF Color values, which default to Colors.Transparent, with
 * bold and underline off.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace Lorvolin.Bus.AdminConsole.ReportTool
{
    /// <summary>
    /// Class to keep Front page Report information
    /// </summary>
    public class ReportFrontPageInfo
    {
        public string Title { get; set; }
        public string SiteName { get; set; }
        public string Date { get; set; }
        public string Recipient { get; set; }
        public string Installer { get; set; }
        public string Approval { get; set; }

        /// <summary>
        /// Every text field starts as an empty string rather than null, so reading any of them
        /// before assignment yields "".
        /// </summary>
        public ReportFrontPageInfo()
        {
            Title = string.Empty;

            SiteName = string.Empty;

            Date = string.Empty;

            Recipient = string.Empty;

            Installer = string.Empty;
            Approval = string.Empty;
        }
    }

    /// <summary>
    /// Class for keep Camera setup info
    /// </summary>
    public class ReportCellData
    {
        public string Text { get; set; }
        public int Row { get; set; }
        public int Column { get; set; }

        public Color BackgroundColor { get; set; }
        public bool Bold { get; set; }
        public bool UnderLine { get; set; }

        /// <summary>
        /// Row and Column give the cell's position, background defaults to Colors.Transparent and
        /// Bold to false. UnderLine is not assigned here, so it keeps the bool default of false.
        /// </summary>
        public ReportCellData(int row, int col, string text)
        {
            Row = row;
            Column = col;
            Text = text;
            BackgroundColor = Colors.Transparent;
            Bold = false;
        }

        /// <summary>
        /// Same as the basic overload but with a caller-chosen background, and UnderLine again
        /// stays at its default of false.
        /// </summary>
        public ReportCellData(int row, int col, string text, Color backgroundColor)
        {
            Row = row;
            Column = col;
            Text = text;
            BackgroundColor = backgroundColor;
            Bold = false;
        }

        public ReportCellData(int row, int col, string text, bool bold, bool underline)
        {
            Row = row;
            Column = col;
            Text = text;
            BackgroundColor = Colors.Transparent;

            Bold = bold;
            UnderLine = underline;
        }

        public ReportCellData(int row, int col, string text, Color backgroundColor, bool bold, bool underline)
        {
            Row = row;
            Column = col;
            Text = text;
            BackgroundColor = backgroundColor;

            Bold = bold;
            UnderLine = underline;
        }
    }

    /// <summary>
    /// Base of Camera Configuration sheet
    /// </summary>
    public class ReportCameraSettingInfo
    {
        public List<ReportCellData> SettingInfoList { get; set; }

        public string ImagePath { get; set; }

        /// <summary>
        /// The list starts empty, not null, so callers can add cells straight away, while ImagePath
        /// stays null until set.
        /// </summary>
        public ReportCameraSettingInfo()
        {
            SettingInfoList = new List<ReportCellData>();

            ImagePath = null;
        }
    }

    /// <summary>
    /// Class to keep Device Info Data
    /// </summary>
    public class ReportColumnData
    {
        public string Text { get; set; }
        public int Index { get; set; }
        public Color BackgroundColor { get; set; }
        public bool Bold { get; set; }
        public bool UnderLine { get; set; }
        /// <summary>
        /// Columns are placed by Index alone. Unlike ReportCellData, every overload here sets
        /// UnderLine explicitly, to false unless the caller passes it in.
        /// </summary>
        public ReportColumnData(int index, string text)
        {
            Index = index;
            Text = text;
            BackgroundColor = Colors.Transparent;
            Bold = false;
            UnderLine = false;
        }

        public ReportColumnData(int index, string text, Color backgroundColor)
        {
            Index = index;
            Text = text;
            BackgroundColor = backgroundColor;
            Bold = false;
            UnderLine = false;
        }

        public ReportColumnData(int index, string text, bool bold, bool underline)
        {
            Index = index;
            Text = text;
            BackgroundColor = Colors.Transparent;
            Bold = bold;
            UnderLine = underline;
        }

        public ReportColumnData(int index, string text, Color backgroundColor, bool bold, bool underline)
        {
            Index = index;
            Text = text;
            BackgroundColor = backgroundColor;
            Bold = bold;
            UnderLine = underline;
        }
    }

    /// <summary>
    /// Base of Device Information sheet
    /// </summary>
    public class ReportDeviceInfo
    {
        public string Title { get; set; }
        public List<ReportColumnData> ItemTitleList { get; set; }
        public Dictionary<int, List<ReportColumnData>> ItemInfoList { get; set; }

        /// <summary>
        /// Both collections start empty so callers can add to them directly, while Title is not
        /// assigned and stays null until set. Each dictionary key holds its own list of column
        /// entries, so calling Add with a key already present throws rather than merging the lists.
        /// </summary>
        public ReportDeviceInfo()
        {
            ItemTitleList = new List<ReportColumnData>();
            ItemInfoList = new Dictionary<int, List<ReportColumnData>>();
        }
    }
}
