/*
 * Holds application details, with the version read from the given assembly's name.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Media.Imaging;

namespace ControlLibrary;

public class VersionInfo
{
    public string AppName;
    public string VectorUrl;
    public string Title;
    public string Copyright;
    public string Proxy;

    public Version Version;

    public BitmapImage? IconImage;
    public Rect Field;

    public bool DarkMode;

    public bool AutoMode = true;

    /// <summary>
    /// Version 1.2 gives 12.
    /// </summary>
    public int VersionNum => Version.Major * 10 + Version.Minor;

    /// <summary>
    /// Version 1.2 gives "1.2".
    /// </summary>
    public string VersionStr => $"{Version.Major}.{Version.Minor}";

    public VersionInfo(Assembly asm)
    {
        Version = asm.GetName().Version!;
    }
}
