/*
 * Tests VoiceManager's command table: how re-initializing merges entries by voice text, how spoken
 * text resolves to a command number, and how the table survives an XML save and load.
 */
using System.Text;
using System.Xml;
using Xunit;

namespace ControlLibrary.Tests;

public class VoiceManagerTests
{
    static VoiceTable Cmd(int no, string voice, string custom = "", bool active = true)
        => new() { CmdNo = no, Voice = voice, Custom = custom, Active = active };

    /// <summary>
    /// Seeds one command with a custom phrase, one inactive command and one plain command.
    /// </summary>
    static VoiceManager Loaded()
    {
        var vm = new VoiceManager();
        vm.Initialize("ja-JP", false, [Cmd(1, "開く", "オープン"), Cmd(2, "閉じる", "", false), Cmd(3, "保存")]);
        return vm;
    }

    [Fact]
    public void Initialize_MergesByVoiceAndDropsCommandZero()
    {
        var vm = Loaded();

        // Matched voices take the new number but keep their old custom phrase and active flag,
        // entries numbered 0 are dropped even if already present, and unmatched voices are added.
        vm.Initialize("ja-JP", false, [Cmd(10, "開く"), Cmd(20, "閉じる", "クローズ", true), Cmd(0, "保存"), Cmd(0, "削除"), Cmd(40, "印刷")]);

        Assert.Equal(["開く/10/オープン/True", "閉じる/20//False", "印刷/40//True"],
            vm.Commands.Select(c => $"{c.Voice}/{c.CmdNo}/{c.Custom}/{c.Active}"));
    }

    [Fact]
    public void SearchCmd_MatchesCustomOrVoiceOfActiveCommands()
    {
        var vm = Loaded();

        Assert.Equal(1, vm.SearchCmd("オープン"));
        // A custom phrase replaces the voice text, so 開く alone no longer matches.
        Assert.Equal(-1, vm.SearchCmd("開く"));
        Assert.Equal(3, vm.SearchCmd("保存"));
        Assert.Equal(-1, vm.SearchCmd("閉じる"));
        Assert.Equal(-1, vm.SearchCmd("削除"));
    }

    [Fact]
    public void SaveData_LoadData_RoundTrips()
    {
        var vm = Loaded();
        var xml = new StringBuilder();
        using (var wt = XmlWriter.Create(xml))
            vm.SaveData(wt);

        var copy = new VoiceManager();
        using (var rd = XmlReader.Create(new StringReader(xml.ToString())))
            copy.LoadData(rd);

        // Command numbers are not compared.
        Assert.Equal(vm.Commands.Select(c => (c.Voice, c.Custom, c.Active)), copy.Commands.Select(c => (c.Voice, c.Custom, c.Active)));
    }

    [Fact]
    public void LoadData_EmptySectionLeavesTheNextSectionUnread()
    {
        var vm = Loaded();
        using var rd = XmlReader.Create(new StringReader("<Settings><VoiceData /><VoiceDlg><Data><Voice>開く</Voice></Data></VoiceDlg></Settings>"));
        rd.ReadToFollowing("VoiceData");

        vm.LoadData(rd);

        Assert.Empty(vm.Commands);
        // The reader must still be on the empty element, so the next Read lands on VoiceDlg
        // instead of skipping it.
        Assert.True(rd.Read());
        Assert.Equal("VoiceDlg", rd.Name);
    }
}
