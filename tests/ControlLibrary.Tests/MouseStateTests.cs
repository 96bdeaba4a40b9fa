/*
 * Checks that the internal MouseState type has ExtraInfo at the native structure's offset and the
 * native size, both depending on pointer size.
 */
using System.Runtime.InteropServices;
using Xunit;

namespace ControlLibrary.Tests;

public class MouseStateTests
{
    [Fact]
    public void ExtraInfoSitsWhereTheNativeHookStructureHasIt()
    {
        var type = typeof(Crypt).Assembly.GetType("ControlLibrary.MouseState")!;
        Assert.Equal(IntPtr.Size == 8 ? 24 : 20, (int)Marshal.OffsetOf(type, "ExtraInfo"));
        Assert.Equal(IntPtr.Size == 8 ? 32 : 24, Marshal.SizeOf(type));
    }
}
