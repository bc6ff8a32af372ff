/*
 * String helpers for masking values in logs unless TestTools.AreEnabled, testing and substituting
 * null or empty strings, ordinal case-insensitive comparison, casing, an MD5 hex digest, and
 * file-name and password checks. SecureString falls back to ToStringOrNullValue for null or empty
 * input, and CaseInsensitiveContains relies on this class's IsNullOrEmpty.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Core.Tools.Application.Instrumentation;

namespace Core.Tools.Extensions;

[DebuggerStepThrough]
public static class StringExtensions
{
    /// <summary>
    /// Null and empty input both return an empty string; otherwise every char.IsDigit character
    /// becomes '*', so "Card 1234" becomes "Card ****".
    /// </summary>
    public static string HideAllDigitsToSecure(this string logMessage)
    {
        if (string.IsNullOrEmpty(logMessage))
        {
            return string.Empty;
        }

        // As with SecureString, the message passes through unchanged while test tools are enabled;
        // otherwise its digits are masked.
        if (TestTools.AreEnabled)
        {
            return logMessage;
        }

        var chars = logMessage.ToCharArray();
        for (var index = 0; index < chars.Length; index++)
        {
            if (char.IsDigit(chars[index]))
            {
                chars[index] = '*';
            }
        }

        return new string(chars);
    }

    public static string SecureString(this string value)
    {
        if (TestTools.AreEnabled)
        {
            return value;
        }

        // "abc" becomes "*** [TotalLength = 3]", which keeps only the length; an empty string
        // stays empty and null becomes "<NULL>".
        return !string.IsNullOrEmpty(value) ? "*** [TotalLength = " + value.Length + "]" : value.ToStringOrNullValue();
    }

    public static bool CaseInsensitiveContains(this string first, string second)
    {
        // A null or empty second string always counts as contained, even when first is null;
        // otherwise the search is ordinal and ignores case.
        return IsNullOrEmpty(second) ||
               first is not null && first.IndexOf(second, StringComparison.OrdinalIgnoreCase) >= 0;
    }

    public static bool CaseInsensitiveCompare(this string first, string second)
    {
        // Returns true when both strings are null; a null and a non-null string never compare
        // equal.
        return string.Compare(first, second, StringComparison.OrdinalIgnoreCase) == 0;
    }

    public static string ToValueOrDefault(this string? value, string @default)
    {
        return !string.IsNullOrEmpty(value) ? value : @default;
    }

    public static string NullToEmptyString(this string? value)
    {
        return value ?? string.Empty;
    }

    public static bool IsNullOrEmpty(this string? value)
    {
        return string.IsNullOrEmpty(value);
    }

    public static bool HasChars([NotNullWhen(true)] this string? value)
    {
        return !string.IsNullOrEmpty(value);
    }

    public static string Format(this string value, params object[] args)
    {
        return string.Format(value, args);
    }

    public static string RemoveSlashes(this string value)
    {
        return value.Replace("/", string.Empty).Replace("\\", string.Empty);
    }

    public static string Capitalize(this string value)
    {
        // Uses current-culture casing: "hELLO" becomes "Hello". Null, empty and whitespace-only
        // input is returned unchanged.
        return !string.IsNullOrWhiteSpace(value)
            ? $"{value.Substring(0, 1).ToUpper()}{value.Substring(1, value.Length - 1).ToLower()}"
            : value;
    }

    /// <summary>
    ///     <para>Returned only first symbol of string from stored value with upper case and the incoming value itself if it is empty or white space</para>
    /// </summary>
    /// <param name="value">Incoming string value</param>
    /// <returns></returns>
    public static string OnlyFirstLetterInUpperCase(this string value)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            return value;
        }

        // With leading whitespace the result is that first character, so " ab" returns a single
        // space.
        return value.Substring(0, 1).ToUpper();
    }

    /// <summary>
    /// Hashes the UTF-8 bytes and writes each byte as two lowercase hex digits, which gives a
    /// 32-character string.
    /// </summary>
    public static string? Md5Hash(this string input)
    {
        if (input is null)
        {
            return null;
        }

        var inputBytes = Encoding.UTF8.GetBytes(input);
        using var md5 = MD5.Create();
        var hashBytes = md5.ComputeHash(inputBytes);
        var sb = new StringBuilder();
        foreach (var hashByte in hashBytes)
        {
            sb.Append(hashByte.ToString("x2"));
        }

        return sb.ToString();
    }

    public static bool EqualsWithIgnoreCase(this string? text, string pattern)
    {
        // A null text always returns false, even when pattern is also null.
        return text is not null && text.Equals(pattern, StringComparison.InvariantCultureIgnoreCase);
    }

    public static string ToTitleCase(this string text)
    {
        return global::System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(text);
    }

    public static string GetFileNameWithoutExtension(this string filePath)
    {
        // Cuts at the last backslash first, so Windows-style paths work wherever backslash is not
        // a separator: "C:\dir\file.txt" gives "file". With no backslash, the index is -1 and the
        // whole string is used.
        var fileNameIndex = filePath.LastIndexOf('\\');
        return Path.GetFileNameWithoutExtension(filePath[(fileNameIndex + 1)..]);
    }

    public static bool ContainsBothLettersAndDigits(this string password)
    {
        // Letters and digits are tested with the Unicode-aware char methods, and each kind needs
        // at least one occurrence.
        return password.Any(char.IsLetter) && password.Any(char.IsDigit);
    }
}
