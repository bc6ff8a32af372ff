/*
 * Looks up a JSON object property by name regardless of case. It scans the properties in document
 * order and returns the first match; one method throws when the name is absent, the other reports
 * through a bool.
 */
using System.Text.Json;

namespace Core.Tools.Extensions;

public static class JsonElementExtensions
{
    public static JsonElement GetPropertyCaseInsensitive(this JsonElement element, string propertyName)
    {
        // EnumerateObject throws InvalidOperationException when the element is not a JSON object.
        foreach (var property in element.EnumerateObject())
        {
            if (string.Equals(property.Name, propertyName, StringComparison.OrdinalIgnoreCase))
            {
                return property.Value;
            }
        }

        throw new InvalidOperationException($"Property '{propertyName}' not found.");
    }

    public static bool TryGetPropertyCaseInsensitive(this JsonElement element, string propertyName, out JsonElement value)
    {
        foreach (var property in element.EnumerateObject())
        {
            if (string.Equals(property.Name, propertyName, StringComparison.OrdinalIgnoreCase))
            {
                value = property.Value;
                return true;
            }
        }

        // value is left as default(JsonElement), whose ValueKind is Undefined.
        value = default;
        return false;
    }
}
