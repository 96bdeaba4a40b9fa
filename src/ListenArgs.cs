namespace ControlLibrary;

/// <summary>
/// 音声認識のイベント
/// </summary>
public class ListenArgs : EventArgs
{
    public string Text { get; set; }       //認識した語句
}

/// <summary>
/// 音声合成のイベント
/// </summary>
public class TalkingArgs : EventArgs
{
}
