/*
 * Parses decimal strings under a strict pattern. Commas become points, and the text must match the
 * digits-and-spaces pattern with an optional fraction and must not start with a redundant zero.
 * decimal.TryParse then runs with the current culture from CurrentCultureProvider. StringToDecimal
 * wraps the try form and throws FormatException on failure.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Core.Tools.Localization;

namespace Core.Tools.Extensions;

public static class StringToDecimalConverter
{
    private static readonly Regex _decimalValidation = new(@"^[+\-]?[0-9 ]+(\.[0-9]*)?$");
    /// <summary>
    /// Matches a zero followed by another digit before any point: "05", "00" and "0 5" are
    /// rejected, while "0", "0.5" and "10" pass.
    /// </summary>
    private static readonly Regex _invalidZeroAmountBeforePointRegex = new(@"^[+\-]?(0)*((0){1}( )*[0-9]{1})[1-9]*(\.)?[0-9 ]*$");
    private static readonly ICurrentCultureProvider _currentCultureProvider = new CurrentCultureProvider();

    public static bool TryStringToDecimal(this string source, out decimal result, bool allowNegative = false)
    {
        // Both patterns accept only a point as separator, so "1,5" is checked as "1.5", and
        // "1,000.5" becomes "1.000.5" and fails.
        var preparedSource = source.Replace(",",".");

        if (!_decimalValidation.IsMatch(preparedSource)
            || _invalidZeroAmountBeforePointRegex.IsMatch(preparedSource))
        {
            result = default;
            return false;
        }

        var style = NumberStyles.AllowLeadingWhite
                    | NumberStyles.AllowTrailingWhite
                    | NumberStyles.AllowDecimalPoint
                    | NumberStyles.AllowThousands;

        // A leading + or - passes the regex, but TryParse rejects it unless allowNegative adds
        // AllowLeadingSign.
        if (allowNegative)
        {
            style |= NumberStyles.AllowLeadingSign;
        }
        return decimal.TryParse(preparedSource, style, _currentCultureProvider.CurrentCulture, out result);
    }

    public static decimal StringToDecimal(this string source, bool allowNegative = false)
    {
        if (source.TryStringToDecimal(out var result, allowNegative))
        {
            return result;
        }

        throw new FormatException("Error has occurred while parsing decimal");
    }
}
