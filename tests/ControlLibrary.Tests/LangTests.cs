/*
 * Checks that Lang.SetCultureInfo sets isJapan for "ja-JP" and clears it for "en-US". An empty
 * code must return the current culture and make the UI culture equal to it. The finally block
 * restores the UI culture.
 */
using System.Globalization;
using Xunit;

namespace ControlLibrary.Tests;

public class LangTests
{
    [Fact]
    public void JapaneseCodeMakesIsJapanAndEmptyKeepsTheCurrentCulture()
    {
        var saved = CultureInfo.CurrentUICulture;
        try
        {
            Lang.SetCultureInfo("en-US");
            Assert.False(Lang.isJapan);

            Lang.SetCultureInfo("ja-JP");
            Assert.True(Lang.isJapan);

            Assert.Equal(CultureInfo.CurrentCulture, Lang.SetCultureInfo(""));
            Assert.Equal(CultureInfo.CurrentCulture, CultureInfo.CurrentUICulture);
        }
        finally
        {
            CultureInfo.CurrentUICulture = saved;
        }
    }
}
