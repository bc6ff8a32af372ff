/*
 * Pins down small extension and value helpers with concrete inputs and expected outputs. It covers
 * collection edits and multiset comparison, colour and number formatting, decimal parsing, date
 * ranges and time display strings, string and JSON helpers, and the run-once and
 * exception-handling helpers for disposables, events, tasks and results. The tests only call
 * helpers and assert, so the expected values below are the behaviour a change must keep.
 */
using System.Globalization;
using System.Text.Json;
using Core.Tools.Disposables;
using Core.Tools.Extensions;
using Core.Tools.Monads;
using Core.Tools.System;

namespace Core.Tools.Tests;

public class ExtensionTests
{
    [Fact]
    public void Collections_compare_as_multisets_and_edit_in_place()
    {
        var list = new List<int> { 1, 2, 3, 4 };
        var dictionary = new Dictionary<string, int>();
        var created = 0;

        // RemoveMatchingItems returns the removed items in the order 4, 2. The list keeps 1 and 3,
        // and the later reverse makes it 3, 1.
        var removed = list.RemoveMatchingItems(item => item % 2 == 0);
        // The factory runs only when the key is missing, so created ends at 1.
        dictionary.GetOrCreateItem("a", () => ++created);
        dictionary.GetOrCreateItem("a", () => ++created);
        list.ReverseContentWithoutBoxing();

        // Equivalence counts duplicates: 1, 2, 2 matches 2, 1, 2 but not 1, 1, 2. Nulls are
        // counted the same way.
        Assert.True(new[] { 1, 2, 2 }.AreEquivalent(new[] { 2, 1, 2 }));
        Assert.False(new[] { 1, 2, 2 }.AreEquivalent(new[] { 1, 1, 2 }));
        Assert.True(new[] { "a", null }.AreEquivalent(new[] { null, "a" }));
        Assert.Equal(new[] { 4, 2 }, removed);
        Assert.Equal(new[] { 3, 1 }, list);
        Assert.Equal(1, created);
        Assert.Equal(new[] { "a", ",", "b", ",", "c" }, new[] { "a", "b", "c" }.InsertSeparator(","));
        // Except with one item gives distinct results: 1, 2, 2, 3 without 3 yields 1, 2.
        Assert.Equal(new[] { 1, 2 }, new[] { 1, 2, 2, 3 }.Except(3));
        Assert.Equal(1, new[] { 5, 6 }.IndexOf(item => item > 5));
        Assert.True(new Dictionary<int, string> { [1] = "a", [2] = "b" }.AreEquivalent(new Dictionary<int, string> { [2] = "b", [1] = "a" }));
        // FormatForLog prints only the count, here the two items left in list.
        Assert.Equal("[2 items]", list.FormatForLog());
    }

    [Fact]
    public void Numbers_formats_and_colours_convert_by_their_rules()
    {
        // From takes alpha first. ToHexString writes alpha, red, green and blue as lowercase
        // pairs, so 0x7F, 1, 2, 3 gives 7f010203.
        var colour = Argb.From(0x7F, 1, 2, 3);

        Assert.Equal("7f010203", colour.ToHexString());
        // FromRgbHex sets alpha to ff.
        Assert.Equal("ff00ff00", Argb.FromRgbHex(0x00FF00).ToHexString());
        Assert.Equal(Argb.From(0x10, 1, 2, 3), colour.WithAlpha(0x10));
        Assert.Equal("(255,16,32,48)", Argb.TryFromHexString("ff102030").ToString());
        // A leading # makes TryFromHexString return null. Upper and lower case digits both parse.
        Assert.Null(Argb.TryFromHexString("#ff102030"));
        Assert.Equal(Argb.From(0xFF, 0x10, 0x20, 0x30), Argb.TryFromHexString("FF102030"));

        // A negative precision truncates left of the point: 1234.5 at -2 gives 1200.
        Assert.Equal(12.34m, 12.3456m.TruncateWithPrecision(2));
        Assert.Equal(1200m, 1234.5m.TruncateWithPrecision(-2));
        // A prefix keeps the mantissa small: 1234 gives 1.2k and 500000 gives 0.5m. 0.254 takes no
        // suffix and keeps two digits.
        Assert.Equal("1.2k", 1234m.ToAmountWithPowerPrefixString(1));
        Assert.Equal("0.5m", 500000m.ToAmountWithPowerPrefixString(1));
        Assert.Equal("0.25", 0.254m.ToAmountWithPowerPrefixString(2));
        // Rounds up to the next multiple of ten, so 41.5 becomes 50.
        Assert.Equal(50m, 41.5m.RoundUpToNextTen());
        // Cutting 0.29 to two places must return exactly 0.29, with no hundredth lost.
        Assert.Equal(0.29, 0.29.CutFractionalPart(2));

        // Spaces group thousands and a comma is the decimal separator. A leading zero, a minus
        // sign without allowNegative, and exponent notation are rejected.
        Assert.Equal(1000.5m, "1 000,5".StringToDecimal());
        Assert.False("05".TryStringToDecimal(out _));
        Assert.False("-1".TryStringToDecimal(out _));
        Assert.Equal(-1m, "-1".StringToDecimal(allowNegative: true));
        Assert.Throws<FormatException>(() => "1e5".StringToDecimal());

        // Roi shows a sign and two decimals; MoneyWithOptionalCents rounds 5.126 to 5.13.
        Assert.Equal("+1.50%", string.Format(CultureInfo.InvariantCulture, Format.Roi, 1.5));
        Assert.Equal("5.13", string.Format(CultureInfo.InvariantCulture, Format.MoneyWithOptionalCents, 5.126));
    }

    [Fact]
    public void Dates_and_times_have_inclusive_ranges_weeks_and_display_forms()
    {
        var from = new DateTime(2026, 12, 1);
        var to = new DateTime(2026, 12, 31);
        var range = new DateTimeRange.DateTimeRange(from, to);

        // Both ends are inclusive and one tick past the end is out. A range whose start is after
        // its end includes nothing in between.
        Assert.True(range.Includes(from) && range.Includes(to));
        Assert.False(range.Includes(to.AddTicks(1)));
        Assert.False(new DateTimeRange.DateTimeRange(to, from).Includes(new DateTime(2026, 12, 15)));
        // ThisWeekMonday goes back to the Monday of the week and drops the time of day.
        Assert.Equal(new DateTime(2026, 12, 7), new DateTime(2026, 12, 13).ThisWeekMonday());
        Assert.Equal(new DateTime(2026, 12, 14), new DateTime(2026, 12, 14, 10, 0, 0).ThisWeekMonday());
        // Both ends are enumerated: two days apart in one-day steps yields 3 values.
        Assert.Equal(3, EnumerableExtensions.DateTimeRange(from, from.AddDays(2), TimeSpan.FromDays(1)).Count());

        // Offsets are written as a sign, the hours, a colon and two-digit minutes; the short name
        // adds UTC in front.
        Assert.Equal("-0:30", TimeSpan.FromMinutes(-30).GetFormattedOffset());
        Assert.Equal("UTC+5:30", new TimeSpan(5, 30, 0).GetShortOffsetName());
        // The log display form changes with size: 1500 ms gives 1.500 sec., 2 h 5 min gives 2
        // hours 5 min., and 1 h 5 s lists all three units.
        Assert.Equal("1.500 sec.", 1500.Milliseconds().ToLogsDisplayString());
        Assert.Equal("2 hours 5 min.", (2.Hours() + 5.Minutes()).ToLogsDisplayString());
        Assert.Equal("1 h. 0 min. 5 sec.", (1.Hour() + 5.Seconds()).ToLogsDisplayString());
        // Days and milliseconds are dropped: 1 day 2:03:04.900 gives 2:03:04.
        Assert.Equal(new TimeSpan(2, 3, 4), new TimeSpan(1, 2, 3, 4, 900).TimeOfDaySecondsPrecision());
    }

    [Fact]
    public void Strings_and_json_follow_their_rules()
    {
        using var json = JsonDocument.Parse("""{"Name":"core","count":2}""");

        // The first letter is upper-cased and the rest lower-cased.
        Assert.Equal("Hello", "hELLO".Capitalize());
        // A backslash counts as a path separator.
        Assert.Equal("b", @"a\b.txt".GetFileNameWithoutExtension());
        Assert.True("abc1".ContainsBothLettersAndDigits());
        Assert.False("abc".ContainsBothLettersAndDigits());
        // SecureString masks every character and appends the length. HideAllDigitsToSecure stars
        // only the digits.
        Assert.Equal("*** [TotalLength = 3]", "abc".SecureString());
        Assert.Equal("PIN ****", "PIN 1234".HideAllDigitsToSecure());
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", "abc".Md5Hash());
        Assert.Equal("fallback", ((string?)null).ToValueOrDefault("fallback"));
        Assert.Equal(StringComparison.Ordinal, "Ordinal".ToEnum<StringComparison>());
        // Property lookup ignores case, and a missing name throws InvalidOperationException.
        Assert.Equal("core", json.RootElement.GetPropertyCaseInsensitive("name").GetString());
        Assert.True(json.RootElement.TryGetPropertyCaseInsensitive("COUNT", out var count) && count.GetInt32() == 2);
        Assert.Throws<InvalidOperationException>(() => json.RootElement.GetPropertyCaseInsensitive("missing"));
    }

    [Fact]
    public async Task Tasks_events_disposables_and_results_behave_once_and_safely()
    {
        var disposed = 0;
        var relay = new RelayDisposable(() => disposed++);
        var counter = new DisposableTokensCounter();
        var lastDisposed = 0;
        counter.LastTokenDisposed += () => lastDisposed++;
        var handled = new TaskCompletionSource<Exception>();
        var cancelled = new TaskCompletionSource<Exception>();
        Action? noHandlers = null;

        // The relay runs its action once, even when disposed twice.
        relay.Dispose();
        relay.Dispose();
        // LastTokenDisposed fires only when the final open token is disposed. While one of the two
        // is open, the counter still has undisposed tokens.
        var first = counter.CreateToken();
        var second = counter.CreateToken();
        first.Dispose();
        var hadUndisposed = counter.HasUndisposedTokens;
        second.Dispose();
        // Raise on a null delegate must not throw.
        noHandlers.Raise();
        // The callback receives the fault, and its base exception is the original
        // InvalidOperationException.
        Task.FromException(new InvalidOperationException()).HandleException(exception => handled.SetResult(exception));
        Task.FromCanceled(new CancellationToken(true)).HandleTaskCanceledException(exception => cancelled.SetResult(exception));
        Result<int> result = new Ok<int>(5);

        Assert.Equal(1, disposed);
        Assert.True(hadUndisposed);
        Assert.Equal(1, lastDisposed);
        Assert.IsType<InvalidOperationException>((await handled.Task.WaitAsync(TestApp.Timeout)).GetBaseException());
        Assert.IsType<TaskCanceledException>(await cancelled.Task.WaitAsync(TestApp.Timeout));
        // HandleCancellation absorbs the cancellation and yields the default result, null for
        // string.
        await Task.FromCanceled(new CancellationToken(true)).HandleCancellation();
        Assert.Null(await Task.FromCanceled<string>(new CancellationToken(true)).HandleCancellation());
        Assert.Equal(5, result is Ok<int> ok ? ok.Value : 0);
        // Error instances compare by value.
        Assert.Equal(new Tasks.Error(), new Tasks.Error());
        Assert.IsAssignableFrom<Result>(new Ok());
    }
}
