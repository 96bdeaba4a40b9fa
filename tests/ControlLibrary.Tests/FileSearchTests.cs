/*
 * Drives FileSearch.SearchAsync over a temp tree holding a.txt, b.log and sub/c.txt. The tests
 * collect the file names it reports through IProgress. By default only the top folder is searched,
 * and the true flag adds subfolders. A search cancelled beforehand reports nothing and does not
 * throw, but a missing start folder throws DirectoryNotFoundException.
 */
using Xunit;

namespace ControlLibrary.Tests;

public class FileSearchTests : IDisposable
{
    private readonly DirectoryInfo _root = Directory.CreateTempSubdirectory("search");

    public FileSearchTests()
    {
        File.WriteAllText(Path.Combine(_root.FullName, "a.txt"), "");
        File.WriteAllText(Path.Combine(_root.FullName, "b.log"), "");
        Directory.CreateDirectory(Path.Combine(_root.FullName, "sub"));
        File.WriteAllText(Path.Combine(_root.FullName, "sub", "c.txt"), "");
    }

    public void Dispose() => _root.Delete(true);

    private sealed class Collect : IProgress<string>
    {
        public readonly List<string> Names = new();
        /// <summary>
        /// Keeps only the file name, so results compare without the temp path.
        /// </summary>
        public void Report(string value) => Names.Add(Path.GetFileName(value));
    }

    [Fact]
    public async Task ReportsMatchingFilesOfTheTopFolderByDefault()
    {
        var found = new Collect();
        await new FileSearch().SearchAsync(_root, "*.txt", found);
        Assert.Equal(new[] { "a.txt" }, found.Names);
    }

    [Fact]
    public async Task SearchesSubFoldersWhenAsked()
    {
        var found = new Collect();
        await new FileSearch(true).SearchAsync(_root, "*.txt", found);
        // The order across folders is not fixed, so the names are sorted before comparing.
        Assert.Equal(new[] { "a.txt", "c.txt" }, found.Names.OrderBy(n => n));
    }

    [Fact]
    public async Task CancelledSearchEndsQuietly()
    {
        var search = new FileSearch(true);
        // Cancelled before the search starts, so even the empty pattern, which would match
        // everything, reports nothing.
        search.Cts.Cancel();
        var found = new Collect();
        await search.SearchAsync(_root, "", found);
        Assert.Empty(found.Names);
    }

    [Fact]
    public async Task MissingFolderFailsInsteadOfEndingQuietly()
    {
        var missing = new DirectoryInfo(Path.Combine(_root.FullName, "none"));
        await Assert.ThrowsAsync<DirectoryNotFoundException>(() => new FileSearch(true).SearchAsync(missing, "", new Collect()));
    }
}
