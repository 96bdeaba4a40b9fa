namespace ControlLibrary;

/// <summary>
/// 公開中のソフトウェアのバージョン情報
/// </summary>
public class SoftVersion
{
    public string Name { get; set; }       //ソフト名
    public Version Ver { get; set; }       //バージョン
    public string DL { get; set; }         //ダウンロードページ
    public bool Result { get; set; }       //取得成功
}
