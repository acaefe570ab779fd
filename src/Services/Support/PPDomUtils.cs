/*
 * Holds single-letter string codes for equipment hierarchy levels, from enterprise down to unit,
 * and add or delete codes for calendar changes.
 */
namespace PrilaRo.Mes.WebServer.Services.Support
{
    public static class PPDomUtils
    {

        public class EquipmentLevel
        {
            public const string Enterprise = "E";
            public const string Site = "S";
            public const string Area = "A";
            public const string Line = "L";
            public const string Cell = "C";
            public const string Unit = "U";
        }

        public class CalendarChangeType
        {
            public const string Add = "A";
            public const string Delete = "D";
        }
    }

}
