/*
 * Supplies one culture built from a copy of the invariant culture, with day-first dates, 24-hour
 * times with milliseconds and a space as the thousands separator. The same instance is returned on
 * every read.
 */
using System.Globalization;
using Core.Container;

namespace Core.Tools.Localization;

[Export(InstanceKind.Singleton, new [] { typeof(ICurrentCultureProvider) })]
public class CurrentCultureProvider : ICurrentCultureProvider
{
    public CurrentCultureProvider()
    {
        // The invariant culture is read-only, so it has to be cloned before its formats can be
        // changed.
        var culture = (CultureInfo) CultureInfo.InvariantCulture.Clone();
        culture.DateTimeFormat.FullDateTimePattern = "dd/MM/yyyy HH:mm:ss.fff";
        culture.DateTimeFormat.ShortDatePattern = "dd/MM/yyyy";
        culture.DateTimeFormat.ShortTimePattern = "HH:mm:ss.fff";
        culture.DateTimeFormat.LongDatePattern = "dd/MM/yyyy";
        culture.DateTimeFormat.LongTimePattern = "HH:mm:ss.fff";
        culture.NumberFormat.NumberGroupSeparator = " ";

        CurrentCulture = culture;
    }

    public CultureInfo CurrentCulture { get; }
}
