/*
 * Holds a set of string properties, each null until a caller assigns it. ReportController keeps
 * one instance in DispWord and passes that same reference to ExcelKazoolGenerator when a Kazool
 * report is saved, so any values set before SaveReportFile reach that generator.
 */
namespace Lorvolin.Bus.AdminConsole.ReportTool
{
    /// <summary>
    /// Has no logic or validation, so any property can still be null when the generator reads it.
    /// </summary>
    public class KazoolWord
    {
        /// <summary>
        /// Every property uses a null initializer rather than an empty string, so readers must
        /// treat null as "not set".
        /// </summary>
        public string NickName { get; set; } = null;
        public string Group { get; set; } = null;
        public string Year { get; set; } = null;
        public string Month { get; set; } = null;
        public string Day { get; set; } = null;
        public string PeopleCntType { get; set; } = null;
        public string Total { get; set; } = null;
        public string IncreaseDecreaseRatio { get; set; } = null;
        public string CompositionRatio { get; set; } = null;
        public string SelectGraph { get; set; } = null;
        public string Enters { get; set; } = null;
        public string Exits { get; set; } = null;
        public string Visitor { get; set; } = null;
        public string AllSelect { get; set; } = null;
        public string Draw { get; set; } = null;
        public string UpdateGraph { get; set; } = null;
        public string NumberPeople { get; set; } = null;
        public string PeopleCntErr { get; set; } = null;
        public string Time { get; set; } = null;
        public string IPAddr { get; set; } = null;
        public string TravellingDirection { get; set; } = null;
        public string ErrorDescription { get; set; } = null;
        public string Enter { get; set; } = null;
        public string Exit { get; set; } = null;
        public string Area { get; set; } = null;
        /// <summary>
        /// Leaves every property null, matching the initializers above.
        /// </summary>
        public KazoolWord() { }
    }
}
