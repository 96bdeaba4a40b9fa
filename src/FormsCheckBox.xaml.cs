/*
 * A WPF check box that loads its own style dictionary when constructed and re-applies the shared
 * theme helpers to its local resources whenever Dark is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ControlLibrary;

public partial class FormsCheckBox : CheckBox
{
    private bool theme;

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
            ColorTheme.ButtonTheme(theme, base.Resources);
        }
    }

    public FormsCheckBox()
    {
        ResourceDictionary source = new ResourceDictionary();
        // The dictionary is merged before its Source is set, and both happen before
        // InitializeComponent runs.
        base.Resources.MergedDictionaries.Add(source);
        source.Source = new Uri("pack://application:,,,/ControlLibrary;component/Resources/CheckBoxStyle.xaml");
        InitializeComponent();
    }
}
