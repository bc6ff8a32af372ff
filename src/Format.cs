/*
 * Shared format strings. Constants containing "{0:...}" are composite formats for string.Format,
 * while bare patterns such as "HH:mm:ss" are passed straight to ToString. Separators and month
 * names follow the current culture unless the caller supplies another one.
 */
namespace Core.Tools;

public static class Format
{
    public const string Money = "{0:n}";
    /// <summary>
    /// A count of decimal places, not a format string.
    /// </summary>
    public const int SatoshiPrecision = 8;
    public const string MoneyWithCents = "{0:n2}";
    /// <summary>
    /// Up to two decimals with trailing zeros dropped: 5.5 gives "5.5" and 5 gives "5".
    /// </summary>
    public const string MoneyWithOptionalCents = "{0:0.##}";
    public const string MoneyWithoutCents = "{0:n0}";
    const string Volume = "{0:n}";
    public const string Quantity = "{0:0.00}";
    public const string Integer = "{0:n0}";
    public const string UsdVolume = "$ {0:n}";
    public const string UsdString = "$\u00A0{0:n2}";
    public const string Pips = "{0:n1}";
    public const string MarginLevel = "{0:n}%";

    /// <summary>
    /// Backslashes escape the colons, which TimeSpan custom formats require.
    /// </summary>
    public const string TimeWithMinutesAndPlaceholder = "{0:hh\\:mm}";
    public const string TimeWithSecondsAndPlaceholder = "{0:hh\\:mm\\:ss}";
    public const string TimeWithSeconds = "HH:mm:ss";

    public const string DateOnly = "dd/MM/yyyy";
    public const string DateWithPlaceholder = "{0:dd/MM/yyyy}";
    public const string ShortDateWithPlaceholder = "{0:dd/MM/yy}";
    public const string DateTimeWithMilliseconds = "dd/MM/yyyy HH:mm:ss.fff";
    public const string DateTimeWithSeconds = "dd/MM/yyyy HH:mm:ss";
    public const string DateTimeWithSecondsAndPlaceholder = "{0:dd/MM/yyyy HH:mm:ss}";
    public const string DateTimeWithMinutes = "dd/MM/yyyy HH:mm";
    public const string DayMonthHourMinute = "dd MMM HH:mm";
    public const string TrimmedDayMonthHourMinute = "d MMM HH:mm";
    public const string EntryDateTime = "{0:HH:mm dd.MM.yyyy}";
    public const string LongDate = "MMM dd yyyy";
    public const string DayAndMonth = "dd MMMM";
    /// <summary>
    /// hh is the 12-hour clock, paired with tt for the AM/PM designator.
    /// </summary>
    public const string DateTimeWithMiddaySign = "MMM dd hh:mm tt";
    /// <summary>
    /// The % specifier multiplies by 100, so 0.1234 gives "12.34%".
    /// </summary>
    public const string Percentage = "{0:0.00%}";
    public const string Leverage = "1:{0}";
    /// <summary>
    /// Three sections for positive, negative and zero values: 1.5 gives "+1.50%", -2 gives "-2.00%"
    /// and 0 gives "0.00%".
    /// </summary>
    public const string Roi = "{0:+0.00;-0.00;0.00}%";
    public const string TimeHoursMinutes24HourFormat = "HH\\:mm";
    /// <summary>
    /// Group separators and up to three decimals: 1234.5 gives "1,234.5" under invariant culture.
    /// </summary>
    public const string PriceDistance = "#,##0.###";
    public const string WatchlistPriceDistance = "0.0##";
}
