/*
 * Exposes the CultureInfo that callers should treat as the current culture.
 */
using System.Globalization;

namespace Core.Tools.Localization;

public interface ICurrentCultureProvider
{
    CultureInfo CurrentCulture { get; }
}
