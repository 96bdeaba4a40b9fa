/*
 * Hosts a themed WPF text box inside WinForms. FormsTextBox loads two resource dictionaries, takes
 * its style from them and forwards a dark flag to ColorTheme. WPFTextBoxHost wraps one
 * FormsTextBox as its child and passes the length, read-only, text, tooltip and theme properties
 * straight through to it.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms.Integration;

namespace ControlLibrary;

/// <summary>
/// FormsTextBox.xaml の相互作用ロジック
/// </summary>
public partial class FormsTextBox : TextBox
{
    public FormsTextBox()
    {
        // 共通リソース
        ResourceDictionary commonResDict = new ResourceDictionary();
        // Common.xaml is merged before TextBoxStyle.xaml, so for a key defined in both the later
        // dictionary wins. Both are merged before InitializeComponent runs and before the style is
        // looked up by key.
        Resources.MergedDictionaries.Add(commonResDict);
        commonResDict.Source = new Uri("pack://application:,,,/ControlLibrary;component/Resources/Common.xaml");

        // テキストボックスのスタイル
        ResourceDictionary styleResDict = new ResourceDictionary();
        Resources.MergedDictionaries.Add(styleResDict);
        styleResDict.Source = new Uri("pack://application:,,,/ControlLibrary;component/Resources/TextBoxStyle.xaml");

        InitializeComponent();

        // テキストボックスのスタイルの適用
        Style = Resources["TextBoxStyle"] as Style;
    }

    /// <summary>
    /// <para>ダーク テーマの有無を示す値を取得・設定します。</para>
    /// </summary>
    public bool Dark
    {
        get => theme;
        set
        {
            theme = value;
            // The flag and this control's own resource dictionary go to ColorTheme for the tooltip
            // and text box resources; the getter only returns the stored flag.
            ColorTheme.ToolTipTheme(theme, Resources);
            ColorTheme.TextBoxTheme(theme, Resources);
        }
    }

    bool theme = false;
}

/// <summary>
/// WPFTextBoxホスト
/// </summary>
public class WPFTextBoxHost : ElementHost
{
    public WPFTextBoxHost()
    {
        Child = _wpfTextBox;
        BackColorTransparent = true;
        HandleCreated += delegate (object o, EventArgs e)
        {
            // Runs once the window handle exists and copies the host's Name onto the WPF root
            // visual for UI Automation, so renaming the host later does not update it.
            AutomationProperties.SetName(PresentationSource.FromVisual(Child)?.RootVisual, Name);
        };
    }

    private readonly FormsTextBox _wpfTextBox = new FormsTextBox();

    /// <summary>
    /// 内部のWPFテキストボックス コントロールへの参照を取得します。
    /// </summary>
    public FormsTextBox O => _wpfTextBox;

    /// <summary>
    /// テキストボックスに入力する最大文字数を取得または設定します。
    /// </summary>
    public int MaxLength
    {
        get => _wpfTextBox.MaxLength;
        set => _wpfTextBox.MaxLength = value;
    }

    /// <summary>
    /// コンテンツの編集を読み取り専用にするかどうかを示す値を取得または設定します。
    /// </summary>
    public bool ReadOnly
    {
        get => _wpfTextBox.IsReadOnly;
        set => _wpfTextBox.IsReadOnly = value;
    }

    /// <summary>
    /// Gets or sets the textbox text associated with this <see cref="WPFTextBoxHost"/>.
    /// </summary>
    public override string Text
    {
        // In design mode the getter returns an empty string instead of the inner text; the setter
        // always writes through.
        get => DesignMode ? "" : _wpfTextBox.Text;
        set => _wpfTextBox.Text = value;
    }

    /// <summary>
    /// テキストボックスのヒントを取得または設定します。
    /// </summary>
    public string Tips
    {
        get => DesignMode ? "" : (string)_wpfTextBox.ToolTip;
        set => _wpfTextBox.ToolTip = value;
    }

    /// <summary>
    /// ダーク テーマの有無を示す値を取得・設定します。
    /// </summary>
    public bool Dark
    {
        get => _wpfTextBox.Dark;
        set => _wpfTextBox.Dark = value;
    }
}
