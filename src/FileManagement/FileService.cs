/*
 * Wraps System.IO file and directory calls behind IFileService and adds tolerant variants that log
 * or swallow failures. The safe write path first writes to a sibling "~temp" file, then deletes
 * the target and moves the temp file into its place. The safe read paths first delete any leftover
 * "~temp" sibling before reading the target. Delete and clean helpers go through SafeExecute,
 * which drops every exception silently.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Extensions;

namespace Core.Tools.FileManagement;

public class FileService : IFileService
{
    private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(FileService));

    public bool DirectoryExists(string directoryPath)
    {
        return Directory.Exists(directoryPath);
    }

    /// <summary>
    /// Returns true when the directory already exists or was created. Disk and permission failures
    /// are logged at Info and return false; exceptions of any other type are not caught and reach
    /// the caller.
    /// </summary>
    public bool CreateDirectoryIfNeeded(string directoryFullName)
    {
        if (DirectoryExists(directoryFullName))
        {
            return true;
        }

        try
        {
            CreateDirectory(directoryFullName);
            return true;

        }
        catch (IOException e)
        {
            _logger.Info(e, "Failed to create directory, probably not enough space on disk");
            return false;
        }
        catch (UnauthorizedAccessException e)
        {
            _logger.Info(e, "Failed to create directory, unauthorized access");
            return false;
        }
    }

    /// <summary>
    /// Directory.CreateDirectory throws if a plain file already occupies the path, so that file is
    /// deleted first and its contents are lost.
    /// </summary>
    private static void CreateDirectory(string directoryFullName)
    {
        if (File.Exists(directoryFullName))
            File.Delete(directoryFullName);
        Directory.CreateDirectory(directoryFullName);
    }

    /// <summary>
    /// Deletes recursively. Any failure, such as a locked file, is swallowed and can leave the tree
    /// partly removed.
    /// </summary>
    public void TryDeleteDirectory(string directoryFullName)
    {
        if (DirectoryExists(directoryFullName))
            SafeExecute(() => { Directory.Delete(directoryFullName, true); });
    }

    /// <summary>
    /// Deletes the directory recursively and then recreates it empty. The two steps are guarded
    /// separately, so the create still runs after a failed delete, and the directory may then keep
    /// its old contents.
    /// </summary>
    public void TryCleanDirectory(string directoryFullName)
    {
        SafeExecute(() =>
        {
            if (DirectoryExists(directoryFullName))
            {
                Directory.Delete(directoryFullName, true);
            }
        });

        SafeExecute(() => Directory.CreateDirectory(directoryFullName));
    }

    public void TryDeleteFile(string fullName)
    {
        SafeExecute(() => File.Delete(fullName));
    }

    public bool FileExists(string fullFilePath)
    {
        return File.Exists(fullFilePath);
    }

    public byte[] ReadAllBytes(string fullFileName)
    {
        return File.ReadAllBytes(fullFileName);
    }

    /// <summary>
    /// Removes a stale temp file before reading. Unlike the async variant, read failures are not
    /// logged here.
    /// </summary>
    public byte[] ReadAllBytesSafe(string fullFileName)
    {
        EnsureTempFileDoesNotExist(fullFileName);
        return File.ReadAllBytes(fullFileName);
    }

    public Task<byte[]> ReadAllBytesAsync(string path)
    {
        return File.ReadAllBytesAsync(path);
    }

    /// <summary>
    /// Read failures are logged with the path and then rethrown with their original stack by the
    /// bare throw.
    /// </summary>
    public async Task<byte[]> ReadAllBytesSafeAsync(string path)
    {
        EnsureTempFileDoesNotExist(path);

        try
        {
            return await File.ReadAllBytesAsync(path);
        }
        catch (Exception e)
        {
            _logger.DevError($"{e.Message} while reading file {path}");
            throw;
        }
    }

    public Task WriteAllBytesAsync(string fullFileName, byte[] bytes, CancellationToken cancellationToken = default)
    {
        return File.WriteAllBytesAsync(fullFileName, bytes, cancellationToken);
    }

    /// <summary>
    /// Example: saving "data.bin" writes "data.bin~temp" first, and only after that succeeds is the
    /// old "data.bin" replaced, so the target never holds partially written bytes.
    /// </summary>
    public async Task WriteAllBytesSafeAsync(string fullFileName, byte[] bytes, CancellationToken cancellationToken = default)
    {
        var tempFileName = fullFileName + "~temp";
        try
        {
            await File.WriteAllBytesAsync(tempFileName, bytes, cancellationToken);
        }
        catch (Exception e)
        {
            // The partial temp file is removed before rethrowing, so later reads do not find it.
            if (File.Exists(tempFileName))
                File.Delete(tempFileName);

            _logger.Info($"{e.Message} while writing file {fullFileName}.");
            // Disk-full and cancellation are logged at Info together with the exception; any other
            // failure goes to DevError.
            if (e.IsDiskFullException() || e is OperationCanceledException)
            {
                _logger.Info(e, "File was not written.");
            }
            else
            {
                _logger.DevError("File was not written.");
            }

            throw;
        }

        // File.Move without overwrite throws if the destination exists, so the old file is deleted
        // first. Between these two calls the target path is absent.
        if (File.Exists(fullFileName))
            File.Delete(fullFileName);

        File.Move(tempFileName, fullFileName);
    }

    /// <summary>
    /// Deletes a leftover "~temp" sibling and logs its creation time plus a warning. The target
    /// file itself is left untouched.
    /// </summary>
    private static void EnsureTempFileDoesNotExist(string fullPath)
    {
        string tempFileName = fullPath + "~temp";
        if (File.Exists(tempFileName))
        {
            DateTime creationTime = File.GetCreationTime(tempFileName);
            _logger.Info(
                $"Temp file found on path: {tempFileName} created on {creationTime}.");

            File.Delete(tempFileName);
            _logger.Info("Temp file deleted");
            _logger.Warn("Unexpected temp file found while reading.");
        }
    }

    /// <summary>
    /// Decompresses the whole gzip file and decodes it as UTF-8. The using declarations dispose the
    /// reader, the gzip stream and the file stream in reverse order when the method returns.
    /// </summary>
    public string ReadGZipText(string fileName)
    {
        using var fileStream = File.OpenRead(fileName);
        using var zipStream = new GZipStream(fileStream, CompressionMode.Decompress);
        using var textReader = new StreamReader(zipStream, Encoding.UTF8);

        return textReader.ReadToEnd();
    }

    /// <summary>
    /// Creates or truncates the file and writes content as UTF-8 through gzip. The using
    /// declarations dispose the writer first, which pushes its buffered text into the gzip stream
    /// before that stream and then the file close.
    /// </summary>
    public void WriteGZipText(string fileName, string content)
    {
        using var fileStream = File.Create(fileName);
        using var zipStream = new GZipStream(fileStream, CompressionMode.Compress);
        using var textWriter = new StreamWriter(zipStream, Encoding.UTF8);
        textWriter.Write(content);
        zipStream.Flush();
    }

    public Task<string> ReadAllTextAsync(string fullPath, CancellationToken cancellationToken)
    {
        return File.ReadAllTextAsync(fullPath, cancellationToken);
    }

    public string ReadAllText(string fullPath)
    {
        return File.ReadAllText(fullPath);
    }

    public Task WriteAllTextAsync(string fullPath, string content, CancellationToken cancellationToken)
    {
        return File.WriteAllTextAsync(fullPath, content, cancellationToken);
    }

    public void WriteAllText(string fullPath, string content)
    {
        File.WriteAllText(fullPath, content);
    }

    /// <summary>
    /// Replaces each invalid file-name character except NUL with a percent sign and its three-digit
    /// decimal code. For example, '/' is 47, so "a/b" becomes "a%047b". The checked byte cast
    /// throws OverflowException for any invalid character above 255.
    /// </summary>
    public string EncodeFileName(string fileName)
    {
        foreach (var invalidFileNameChar in Path.GetInvalidFileNameChars().Except("\0"))
        {
            fileName = fileName.Replace(invalidFileNameChar.ToString(), $"%{checked((byte) invalidFileNameChar):D3}");
        }

        return fileName;
    }

    /// <summary>
    /// Runs the action and discards every exception, so callers get no signal that it failed.
    /// </summary>
    private static void SafeExecute(Action actionToExecute)
    {
        try
        {
            actionToExecute();
        }
        catch
        {
        }
    }
    
    /// <summary>
    /// Lambdas whose body returns a value, such as Directory.CreateDirectory, bind to this overload
    /// rather than the Action one; the result is discarded.
    /// </summary>
    private static void SafeExecute<T>(Func<T> funcToExecute)
    {
        try
        {
            funcToExecute();
        }
        catch
        {
        }
    }
}
