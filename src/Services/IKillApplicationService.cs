/*
 * Terminates the running application when requested.
 */
namespace Core.Tools.Services;

public interface IKillApplicationService
{
    void KillApplication();
}
