/*
 * Round-trips Crypt's string and file encryption with a password. A wrong password must not
 * recover the text. A file hidden behind a disguise file must keep that file's bytes as its prefix
 * and come back whole through Separation and DecryptFile. Each file operation must return false
 * rather than throw when its source is missing. Files live in a per-instance temp folder that
 * Dispose removes.
 */
using System.Security.Cryptography;
using Xunit;

namespace ControlLibrary.Tests;

public class CryptTests : IDisposable
{
    private readonly string _dir = Directory.CreateTempSubdirectory("crypt").FullName;

    public void Dispose() => Directory.Delete(_dir, true);

    private string PathOf(string name) => Path.Combine(_dir, name);

    [Fact]
    public void StringRoundTripsOnlyWithItsPassword()
    {
        const string text = "暗号化テスト: Hello 世界";
        var enc = Crypt.EncryptString(text, "pass");

        Assert.NotEqual(text, enc);
        Assert.Equal(text, Crypt.DecryptString(enc, "pass"));

        // A wrong password may throw CryptographicException or return other text. The test accepts
        // either, as long as the original does not come back.
        string? wrong = null;
        try
        {
            wrong = Crypt.DecryptString(enc, "other");
        }
        catch (CryptographicException)
        {
        }
        Assert.NotEqual(text, wrong);
    }

    [Fact]
    public void FileRoundTrips()
    {
        var data = RandomNumberGenerator.GetBytes(5000);
        File.WriteAllBytes(PathOf("plain.bin"), data);

        // The 5000 random bytes are unlikely to match the encrypted output.
        Assert.True(Crypt.EncryptFile(PathOf("plain.bin"), PathOf("enc.bin"), "pass"));
        Assert.NotEqual(data, File.ReadAllBytes(PathOf("enc.bin")));
        Assert.True(Crypt.DecryptFile(PathOf("enc.bin"), PathOf("dec.bin"), "pass"));
        Assert.Equal(data, File.ReadAllBytes(PathOf("dec.bin")));
    }

    [Fact]
    public void DisguisedFileSeparatesBackToTheOriginal()
    {
        var data = RandomNumberGenerator.GetBytes(3000);
        var disguise = RandomNumberGenerator.GetBytes(2500);
        File.WriteAllBytes(PathOf("plain.bin"), data);
        File.WriteAllBytes(PathOf("dummy.png"), disguise);

        Assert.True(Crypt.EncryptFile(PathOf("plain.bin"), PathOf("out.png"), PathOf("dummy.png"), "pass"));
        // The output starts with the disguise file's bytes unchanged, and the ciphertext follows
        // them.
        Assert.Equal(disguise, File.ReadAllBytes(PathOf("out.png")).Take(disguise.Length));

        Assert.True(Crypt.Separation(PathOf("out.png"), PathOf("sep.bin")));
        Assert.True(Crypt.DecryptFile(PathOf("sep.bin"), PathOf("dec.bin"), "pass"));
        Assert.Equal(data, File.ReadAllBytes(PathOf("dec.bin")));
    }

    [Fact]
    public void DecryptUTF8ReadsTextAndGivesEmptyForTheWrongPassword()
    {
        const string text = "設定ファイル\nline2";
        File.WriteAllText(PathOf("plain.txt"), text);
        Assert.True(Crypt.EncryptFile(PathOf("plain.txt"), PathOf("enc.bin"), "pass"));

        Assert.Equal(text, Crypt.DecryptUTF8(PathOf("enc.bin"), "pass"));
        // Unlike DecryptString, a wrong password here yields an empty string and does not throw.
        Assert.Equal("", Crypt.DecryptUTF8(PathOf("enc.bin"), "wrong"));
    }

    [Fact]
    public void MissingSourceGivesFalse()
    {
        Assert.False(Crypt.EncryptFile(PathOf("none"), PathOf("a"), "pass"));
        Assert.False(Crypt.DecryptFile(PathOf("none"), PathOf("b"), "pass"));
        Assert.False(Crypt.EncryptFile(PathOf("none"), PathOf("c"), PathOf("none"), "pass"));
        Assert.False(Crypt.Separation(PathOf("none"), PathOf("d")));
    }
}
