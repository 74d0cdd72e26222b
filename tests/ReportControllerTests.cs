/*
 * Checks that SaveReportFile throws InvalidOperationException, with a distinct message, when
 * either the save directory or the file type is missing.
 */
using System;
using Lorvolin.Bus.AdminConsole.ReportTool;
using Xunit;

namespace Lorvolin.Bus.AdminConsole.ReportTool.Tests
{
    public class ReportControllerTests
    {
        [Fact]
        public void SaveReportFile_WithoutSaveDirPathOrFileType_Throws()
        {
            ReportController noDir = new ReportController();
            // A valid type is set so only the missing directory can trigger the exception.
            noDir.ReportFileType = ReportController.FileType.Excel;
            Assert.Equal("SaveDirPath value can not be null or empty.",
                Assert.Throws<InvalidOperationException>(() => noDir.SaveReportFile()).Message);

            ReportController noType = new ReportController();
            noType.SaveDirPath = "reports";
            // The test expects the default ReportFileType to count as out of range.
            Assert.Equal("ReportFileType value is out of range.",
                Assert.Throws<InvalidOperationException>(() => noType.SaveReportFile()).Message);
        }
    }
}
