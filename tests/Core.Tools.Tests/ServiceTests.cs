/*
 * Checks the small services: gzip round trips, MD5 digests, file writes and reads with their
 * temp-file handling, random numbers and time spans within inclusive bounds, and the formats of
 * GUIDs, UTF-8 bytes and the current culture. The file test works in a fresh directory named by a
 * GUID under the temp path and deletes it in a finally block.
 */
using System.Globalization;
using System.IO;
using System.Text;
using Core.Tools.Compression;
using Core.Tools.FileManagement;
using Core.Tools.Guid;
using Core.Tools.HashSum;
using Core.Tools.Localization;
using Core.Tools.Random;
using Core.Tools.Utf8ToBytes;

namespace Core.Tools.Tests;

public class ServiceTests
{
    [Fact]
    public void Gzip_round_trips_and_refuses_other_data()
    {
        var gzip = TestApp.Resolve<IGZipCompressionService>();
        // 100 copies of an 11-character string give 1100 highly repetitive bytes, so the
        // compressed form must be shorter.
        var bytes = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("core tools ", 100)));

        var compressed = gzip.Compress(bytes);

        Assert.True(compressed.Length < bytes.Length);
        Assert.Equal(bytes, gzip.Decompress(compressed));
        // Plain bytes lack a gzip header, so decompressing them throws InvalidDataException.
        Assert.Throws<InvalidDataException>(() => gzip.Decompress(bytes));
    }

    [Fact]
    public void Md5_gives_the_uppercase_hex_digest()
    {
        var md5 = TestApp.Resolve<IMd5HashSumService>();

        // The expected values are the standard MD5 digests of "abc" and of empty input, written in
        // uppercase hex.
        Assert.Equal("900150983CD24FB0D6963F7D28E17F72", md5.ComputeHash(Encoding.ASCII.GetBytes("abc")));
        Assert.Equal("D41D8CD98F00B204E9800998ECF8427E", md5.ComputeHash([]));
    }

    [Fact]
    public async Task Files_are_written_safely_read_back_and_compressed()
    {
        var fileService = new FileService();
        var directory = Path.Combine(Path.GetTempPath(), TestApp.Resolve<IGuidService>().CreateNewGuidStringWithoutHyphens());
        // The encoded name holds no slash, so the file sits directly in the directory; the exact
        // name is pinned by the EndsWith check below.
        var file = Path.Combine(directory, fileService.EncodeFileName("data/1.bin"));
        try
        {
            Assert.True(fileService.CreateDirectoryIfNeeded(directory));
            await fileService.WriteAllBytesSafeAsync(file, [1, 2]);
            // The second write replaces the first, so the read gives only [3].
            await fileService.WriteAllBytesSafeAsync(file, [3]);
            // A leftover "~temp" file is planted next to the target; after the safe read it no
            // longer exists.
            File.WriteAllText(file + "~temp", "left over by a crash");
            fileService.WriteGZipText(file + ".gz", "text ✓");

            Assert.Equal(new byte[] { 3 }, fileService.ReadAllBytesSafe(file));
            Assert.False(fileService.FileExists(file + "~temp"));
            Assert.Equal("text ✓", fileService.ReadGZipText(file + ".gz"));
            Assert.EndsWith("data%0471.bin", file);

            // Cleaning removes the files but keeps the directory itself.
            fileService.TryCleanDirectory(directory);
            Assert.True(fileService.DirectoryExists(directory));
            Assert.Empty(Directory.GetFiles(directory));
        }
        finally
        {
            fileService.TryDeleteDirectory(directory);
        }

        Assert.False(Directory.Exists(directory));
    }

    [Fact]
    public void Random_numbers_and_time_spans_stay_within_their_inclusive_bounds()
    {
        var numbers = TestApp.Resolve<IRandomNumbersService>();
        var timeSpans = TestApp.Resolve<IRandomTimeSpanService>();

        // 200 draws from 1..3 make a missing value very unlikely (each value is missed with
        // probability (2/3)^200), so the set must hold exactly 1, 2 and 3, showing both bounds are
        // reachable.
        var ints = Enumerable.Range(0, 200).Select(_ => numbers.GetNumberInclusive(1, 3)).ToHashSet();
        var longs = Enumerable.Range(0, 200).Select(_ => numbers.GetNumberInclusive(1L, 3L)).ToHashSet();
        var spans = Enumerable.Range(0, 50).Select(_ => timeSpans.GetTimeSpanInclusive(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(2))).ToArray();

        Assert.Equal(new[] { 1, 2, 3 }, ints.Order());
        Assert.Equal(new[] { 1L, 2L, 3L }, longs.Order());
        Assert.All(spans, span => Assert.InRange(span, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(2)));
        Assert.InRange(numbers.GetNumberInclusive(1.5m, 2.5m), 1.5m, 2.5m);
        Assert.InRange(numbers.GetNumberInclusive(), 0L, long.MaxValue);
        Assert.InRange(timeSpans.FromZeroTo60Seconds(), TimeSpan.Zero, TimeSpan.FromSeconds(60));
        // An upper bound of int.MaxValue is expected to throw OverflowException.
        Assert.Throws<OverflowException>(() => numbers.GetNumberInclusive(0, int.MaxValue));
    }

    [Fact]
    public void Guids_utf8_bytes_and_the_culture_have_their_formats()
    {
        var guids = TestApp.Resolve<IGuidService>();
        var culture = TestApp.Resolve<ICurrentCultureProvider>().CurrentCulture;

        Assert.Matches("^[0-9a-f]{8}-([0-9a-f]{4}-){3}[0-9a-f]{12}$", guids.CreateNewGuidString());
        Assert.Matches("^[0-9a-f]{32}$", guids.CreateNewGuidStringWithoutHyphens());
        Assert.NotEqual(guids.CreateNewGuid(), guids.CreateNewGuid());
        // In UTF-8, 'a' is the single byte 0x61 and ✓ (U+2713) is the three bytes E2 9C 93.
        Assert.Equal(new byte[] { 0x61, 0xE2, 0x9C, 0x93 }, TestApp.Resolve<IUtf8ToBytesService>().GetBytes("a✓"));
        Assert.Equal("1 234 567", 1234567.ToString("N0", culture));
        // For the "F" pattern this culture writes the day first, then the month, and includes
        // milliseconds.
        Assert.Equal("05/03/2026 14:07:09.120", new DateTime(2026, 3, 5, 14, 7, 9, 120).ToString("F", culture));
        Assert.Equal(CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator, culture.NumberFormat.NumberDecimalSeparator);
    }
}
