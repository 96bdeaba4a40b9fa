using System.Windows;

// テーマ固有のリソースはなし、汎用リソース (Themes/Generic.xaml) はこのアセンブリ内
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
