/*
 * A WPF combo box that lists each public property of the WPF Colors class, read by reflection, and
 * exposes the selection as a System.Drawing color. Setting Value selects the entry whose RGB
 * matches, or appends an unnamed entry for a color that is not in the list. Rebinding ItemsSource
 * after each list change lets the box show the edited list.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace ControlLibrary;

public partial class FormsColorCmb : ComboBox
{
    private Color _Value = Color.Black;

    private bool theme;

    private List<ColorData> vColorList = new List<ColorData>();

    public Color Value
    {
        get
        {
            // With no selection, the getter returns the last color given to the setter, which is
            // Black if none has been set. The result is always opaque, because the three-argument
            // FromArgb sets alpha to 255.
            if (!(base.SelectedItem is ColorData colorData))
            {
                return _Value;
            }
            return Color.FromArgb(colorData.Code.R, colorData.Code.G, colorData.Code.B);
        }
        set
        {
            // The incoming alpha is dropped and the WPF color is built opaque, so only opaque
            // entries can match.
            System.Windows.Media.Color tCode = System.Windows.Media.Color.FromRgb(value.R, value.G, value.B);
            base.SelectedItem = vColorList.Find((ColorData s) => s.Code == tCode);
            if (base.SelectedItem == null)
            {
                // A List raises no change notifications, so the box is unbound and rebound to show
                // the appended entry. FindLast then picks the new entry rather than an earlier
                // one.
                vColorList.Add(new ColorData(tCode, ""));
                base.ItemsSource = null;
                base.ItemsSource = vColorList;
                base.SelectedItem = vColorList.FindLast((ColorData s) => s.Code == tCode);
            }
            _Value = value;
        }
    }

    public bool Dark
    {
        get
        {
            return theme;
        }
        set
        {
            theme = value;
            ColorTheme.BaseTheme(theme, base.Resources);
            ColorTheme.ToolTipTheme(theme, base.Resources);
            ColorTheme.ScrollTheme(theme, base.Resources);
            ColorTheme.ComboBoxTheme(theme, base.Resources);
        }
    }

    public FormsColorCmb()
    {
        Libs.addResource(["Common", "ComboBoxStyle", "ScrollBarStyle"], base.Resources);
        InitializeComponent();
        PropertyInfo[] properties = typeof(System.Windows.Media.Colors).GetProperties();
        foreach (PropertyInfo propertyInfo in properties)
        {
            vColorList.Add(new ColorData((System.Windows.Media.Color)propertyInfo.GetValue(null, null), propertyInfo.Name));
        }
        base.ItemsSource = vColorList;
    }

    public void RemoveTransparent()
    {
        // Unbinding before RemoveAll and rebinding afterwards makes the box show the shortened
        // list.
        base.ItemsSource = null;
        vColorList.RemoveAll((ColorData x) => "Transparent" == x.Name);
        base.ItemsSource = vColorList;
    }
}
