using System;

namespace AccessLogic.AccessCore
{
    public partial class CommonMethods
    {
        /// <summary>
        /// The Monday of the week of date, at the same time of day.
        /// </summary>
        public static DateTime GetFirstWeekDayDate(DateTime date)
        {
            return date.AddDays(-(((int)date.DayOfWeek + 6) % 7));
        }
    }
}
