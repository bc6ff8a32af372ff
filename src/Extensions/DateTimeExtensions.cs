/*
 * Calendar helpers built on Monday-start weeks: week number, week boundaries, neighbouring days,
 * age, day comparisons against a caller-supplied now, and wrappers over TimeZoneInfo conversion.
 * LastWeekMonday, NextWeekMonday and EndOfTheWeek all derive from ThisWeekMonday, so changing it
 * moves them too.
 */
using System;
using System.Globalization;

namespace Core.Tools.Extensions
{
    public static class DateTimeExtensions
    {
        public static int WeekOfYear(this DateTime dateTime)
        {
            var day = CultureInfo.InvariantCulture.Calendar.GetDayOfWeek(dateTime);
            // Moving Monday to Wednesday forward three days lands on that week's Thursday, which
            // decides the ISO week, so a late-December Monday whose Thursday falls in January
            // reports week 1 rather than 53.
            if (day is >= DayOfWeek.Monday and <= DayOfWeek.Wednesday)
            {
                dateTime = dateTime.AddDays(3);
            }

            return CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(
                dateTime,
                CalendarWeekRule.FirstFourDayWeek,
                DayOfWeek.Monday);
        }

        public static int GetAge(this DateTime dateOfBirth)
        {
            var today = DateTime.Today;
            if (dateOfBirth >= today)
            {
                return 0;
            }

            // Dates become yyyymmdd integers, so the difference divided by 10000 counts full
            // years: someone born on the 16th who is checked on the 15th of the same month 34
            // years later gives 339999, hence 33.
            var now = checked((today.Year * 100 + today.Month) * 100 + today.Day);
            var dob = checked((dateOfBirth.Year * 100 + dateOfBirth.Month) * 100 + dateOfBirth.Day);

            return checked(now - dob) / 10000;
        }

        public static DateTime LastWeekMonday(this DateTime dateTime)
        {
            return dateTime.ThisWeekMonday().AddDays(-7);
        }

        public static DateTime ThisWeekMonday(this DateTime dateTime)
        {
            // Converts DayOfWeek, where Sunday is 0, into days since Monday: Monday 0, Saturday 5,
            // Sunday 6.
            var dateTimeIsoOffset = dateTime.DayOfWeek == DayOfWeek.Sunday ? 6 : (int)dateTime.DayOfWeek - 1;
            return dateTime.Date.AddDays(-dateTimeIsoOffset);
        }

        public static DateTime NextWeekMonday(this DateTime dateTime)
        {
            return dateTime.ThisWeekMonday().AddDays(7);
        }

        public static DateTime Yesterday(this DateTime dateTime)
        {
            return dateTime.Date.AddDays(-1);
        }

        public static DateTime Tomorrow(this DateTime dateTime)
        {
            return dateTime.Date.AddDays(1);
        }

        public static DateTime EndOfTheDay(this DateTime dateTime)
        {
            // This is one millisecond before the next midnight, 23:59:59.999, not the last tick of
            // the day.
            return dateTime.Date.AddDays(1).AddMilliseconds(-1);
        }

        public static DateTime EndOfTheWeek(this DateTime dateTime)
        {
            return dateTime.ThisWeekMonday().AddDays(7).AddMilliseconds(-1);
        }

        public static DateTime GetStartOfTheWeekInLocal(this DateTime dateTime, DayOfWeek dayOfWeek)
        {
            dateTime = dateTime.Date;

            // Days back to the requested start day, wrapped into 0 to 6; Tuesday with a Sunday
            // start goes back 2, and Sunday with a Monday start goes back 6.
            var offset = (int)dateTime.DayOfWeek - (int)dayOfWeek;
            if (offset < 0)
            {
                offset += 7;
            }

            return dateTime.AddDays(-offset);
        }

        public static DateTime NextWeekSunday(this DateTime dateTime)
        {
            var current = dateTime.Date;

            // A Sunday input stays put, so the result is the end of the Sunday seven days later;
            // any other day gives the end of the Sunday after the coming one.
            while (current.DayOfWeek != DayOfWeek.Sunday)
            {
                current = current.AddDays(1);
            }

            return current.AddDays(7).EndOfTheDay();
        }

        public static bool IsToday(this DateTime dateTime, DateTime userNow)
        {
            return dateTime.Date == userNow.Date;
        }

        public static bool IsYesterday(this DateTime dateTime, DateTime userNow)
        {
            return dateTime.Date == userNow.Date.AddDays(-1);
        }

        public static bool IsTomorrow(this DateTime dateTime, DateTime userNow)
        {
            return dateTime.Date == userNow.Date.AddDays(1);
        }

        public static DateTime Min(DateTime first, DateTime second)
        {
            return first < second ? first : second;
        }

        public static DateTime Max(DateTime first, DateTime second)
        {
            return first > second ? first : second;
        }

        public static DateTime ConvertTime(this DateTime dateTime, TimeZoneInfo source, TimeZoneInfo target)
        {
            // The Kind of dateTime must agree with source, otherwise TimeZoneInfo throws
            // ArgumentException.
            return TimeZoneInfo.ConvertTime(dateTime, source, target);
        }

        public static DateTime ConvertTimeToUtc(this DateTime dateTime, TimeZoneInfo source)
        {
            return TimeZoneInfo.ConvertTimeToUtc(dateTime, source);
        }

        public static DateTime ConvertTimeFromUtc(this DateTime dateTime, TimeZoneInfo source)
        {
            return TimeZoneInfo.ConvertTimeFromUtc(dateTime, source);
        }
    }
}
