using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ControlLibrary;

/// <summary>
/// Small helpers for settings values, visual tree searches and resource dictionaries.
/// </summary>
public static class Libs
{
    /// <summary>
    /// 設定値が空なら既定値を返す
    /// </summary>
    public static string CheckValue(string value, string def = "")
        => string.IsNullOrEmpty(value) ? def : value;

    /// <summary>
    /// 設定値をboolに変換し、変換できなければ既定値を返す
    /// </summary>
    public static bool CheckValue(string value, bool def)
        => bool.TryParse(value, out bool result) ? result : def;

    // T is constrained to class, not a WPF type: a WPF constraint would make loading Libs need the
    // WPF assemblies even for CheckValue.

    /// <summary>
    /// Nearest visual ancestor of type T, or null.
    /// </summary>
    public static T? FindAncestor<T>(DependencyObject current) where T : class
    {
        do
        {
            current = VisualTreeHelper.GetParent(current);
        }
        while (current is not null and not T);
        return current as T;
    }

    /// <summary>
    /// First visual descendant of type T (depth first), or null.
    /// </summary>
    public static T? FindChild<T>(DependencyObject parent) where T : class
    {
        int count = VisualTreeHelper.GetChildrenCount(parent);
        for (int i = 0; i < count; i++)
        {
            var child = VisualTreeHelper.GetChild(parent, i);
            if (child is T found)
                return found;
            if (FindChild<T>(child) is T inner)
                return inner;
        }
        return null;
    }

    /// <summary>
    /// From a context-menu item to the element of the given type that the menu was opened on,
    /// or one of its visual ancestors.
    /// </summary>
    public static DependencyObject? GetOwnerControlFromMenuItem(MenuItem item, Type type)
    {
        DependencyObject? node = item;
        while (node is not null and not ContextMenu)
            node = LogicalTreeHelper.GetParent(node);

        node = (node as ContextMenu)?.PlacementTarget;
        while (node is not null && !type.IsInstanceOfType(node))
            node = VisualTreeHelper.GetParent(node);
        return node;
    }

    /// <summary>
    /// Scrolls the list view's own ScrollViewer by the wheel; true when it scrolled.
    /// </summary>
    public static bool LVWheel(ListView listView, MouseWheelEventArgs e)
    {
        if (listView is null || FindChild<ScrollViewer>(listView) is not ScrollViewer scroll)
            return false;

        // 1ノッチあたりシステム設定の行数だけスクロール
        int lines = Math.Max(1, Math.Abs(e.Delta) / Mouse.MouseWheelDeltaForOneLine) * Math.Max(1, SystemParameters.WheelScrollLines);
        for (int n = 0; n < lines; n++)
        {
            if (e.Delta < 0)
                scroll.LineDown();
            else
                scroll.LineUp();
        }
        return true;
    }

    /// <summary>
    /// Merges Resources/NAME.xaml of this assembly into res for each name.
    /// </summary>
    public static void addResource(string[] names, ResourceDictionary res)
    {
        foreach (string name in names)
        {
            res.MergedDictionaries.Add(new ResourceDictionary
            {
                Source = new Uri($"pack://application:,,,/ControlLibrary;component/Resources/{name}.xaml")
            });
        }
    }
}
