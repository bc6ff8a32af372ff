/*
 * Exposes two read-only flags that gate test tools and development-only features.
 */
namespace Core.Tools.Application.Configuration;

public interface IShowDevelopmentFeatures
{
    bool ShowTestTools { get; }
    bool ShowDevelopmentFeatures { get; }
}
