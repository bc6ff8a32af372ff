namespace Core.Tools.Utils;

/// <summary>
/// Takes an object in through CreateLeak and releases it through Dispose.
/// </summary>
public interface IMemoryLeakStrategy
{
    void CreateLeak(object o);
    void Dispose(object o);
}
