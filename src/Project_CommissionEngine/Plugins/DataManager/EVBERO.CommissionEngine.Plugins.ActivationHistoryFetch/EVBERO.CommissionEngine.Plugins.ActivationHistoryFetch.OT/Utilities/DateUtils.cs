/*
 * Holds two 24-hour date formats, one year-first with dashes and one month-first with slashes.
 */
namespace EVBERO.CommissionEngine.Utilities
{
    public static class DateUtils
    {
        public static readonly string[] DATE_FORMATS = { "yyyy-MM-dd HH:mm:ss", "MM/dd/yyyy HH:mm:ss" };
    }
}
