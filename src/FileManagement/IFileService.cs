namespace Core.Tools.FileManagement;

/// <summary>
/// Сервис для работы с файлами. Когда к нему может быть обращение с разных потоков - это окружается блокировками.
/// Сервис учитывает, что приложение может упасть в любой момент, в результате чего может пропасть любой файл.
/// Поэтому файлы всегда сохраняются во временный, а затем его имя заменяется.
/// При каждом запуске приложения в дирректории с файлами файлы с типом .tmp чистятся.
/// </summary>
public interface IFileService
{
    /// <summary>
    /// The Try methods are expected to swallow their failures, because cleanup must not stop the
    /// caller.
    /// </summary>
    bool DirectoryExists(string directoryPath);
    /// <summary>
    /// Returns whether the directory exists after the call.
    /// </summary>
    bool CreateDirectoryIfNeeded(string directoryFullName);
    void TryDeleteDirectory(string directoryFullName);
    void TryCleanDirectory(string directoryFullName);

    void TryDeleteFile(string fullName);
    bool FileExists(string fullFilePath);

    Task WriteAllBytesAsync(string fullFileName, byte[] bytes, CancellationToken cancellationToken = default);
    /// <summary>
    /// The Safe variants write to a temporary file and then rename it into place, so a crash in the
    /// middle of writing never leaves a truncated file behind.
    /// </summary>
    Task WriteAllBytesSafeAsync(string fullFileName, byte[] bytes, CancellationToken cancellationToken = default);
    byte[] ReadAllBytes(string fullFileName);
    /// <summary>
    /// The Safe read methods go with the Safe writes. Prefer them for files written by
    /// WriteAllBytesSafeAsync.
    /// </summary>
    byte[] ReadAllBytesSafe(string fullFileName);
    Task<byte[]> ReadAllBytesAsync(string path);
    Task<byte[]> ReadAllBytesSafeAsync(string path);
    /// <summary>
    /// GZip text is compressed on disk. Use the same pair of methods to read and write it.
    /// </summary>
    string ReadGZipText(string fileName);
    void WriteGZipText(string fileName, string content);
    /// <summary>
    /// The async text methods take a required token, while the async byte writes default to none.
    /// </summary>
    Task<string> ReadAllTextAsync(string fullPath, CancellationToken cancellationToken);
    string ReadAllText(string fullPath);
    Task WriteAllTextAsync(string fullPath, string content, CancellationToken cancellationToken);
    void WriteAllText(string fullPath, string content);
    /// <summary>
    /// Turns a name into one that can be used as a file name.
    /// </summary>
    string EncodeFileName(string fileName);
}
