/*
 * Name of the environment variable that marks a run as a smoke test.
 */
namespace Core.Tools.SmokeTest;

public static class SmokeTestEnvironmentVariables
{
    public const string SmokeTestVariableName = "RUNNING_UNDER_SMOKE_TEST";
}
