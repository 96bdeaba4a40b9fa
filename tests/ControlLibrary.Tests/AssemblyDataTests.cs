/*
 * Checks that AssemblyData.GetFilePath builds a company\product folder under a given root and
 * creates it. The tests read the company and product names from this test assembly's own
 * attributes. The overload that takes a file name must move a same-named file out of the temp
 * folder into the local application data folder, but only if the destination does not already hold
 * one.
 */
using System.Reflection;
using Xunit;

namespace ControlLibrary.Tests;

public class AssemblyDataTests
{
    private static readonly Assembly Asm = typeof(AssemblyDataTests).Assembly;

    private static string ProductPath(string root) => Path.Combine(root,
        Asm.GetCustomAttribute<AssemblyCompanyAttribute>()!.Company,
        Asm.GetCustomAttribute<AssemblyProductAttribute>()!.Product);

    [Fact]
    public void BuildsAndCreatesTheCompanyProductFolder()
    {
        var root = Directory.CreateTempSubdirectory("asm").FullName;
        try
        {
            var path = AssemblyData.GetFilePath(Asm, root);
            Assert.Equal(ProductPath(root), path);
            Assert.True(Directory.Exists(path));
        }
        finally
        {
            Directory.Delete(root, true);
        }
    }

    [Fact]
    public void LoadMovesTheTempFileInWithoutOverwriting()
    {
        var root = Directory.CreateTempSubdirectory("appdata").FullName;
        // On Unix, .NET reads XDG_DATA_HOME for LocalApplicationData. That redirects it to the
        // temp root, and the finally block restores the variable.
        var old = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", root);
        var name = $"settings-{Guid.NewGuid():N}.xml";
        var temp = Path.Combine(Path.GetTempPath(), name);
        try
        {
            var dir = ProductPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));

            File.WriteAllText(temp, "first");
            // The first call moves the temp file in and returns the folder, not the file path.
            Assert.Equal(dir, AssemblyData.GetFilePath(Asm, name, true));
            Assert.False(File.Exists(temp));
            Assert.Equal("first", File.ReadAllText(Path.Combine(dir, name)));

            File.WriteAllText(temp, "second");
            // The destination already exists, so the second temp file stays where it is and the
            // first content survives.
            AssemblyData.GetFilePath(Asm, name, true);
            Assert.True(File.Exists(temp));
            Assert.Equal("first", File.ReadAllText(Path.Combine(dir, name)));
        }
        finally
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", old);
            File.Delete(temp);
            Directory.Delete(root, true);
        }
    }
}
