/*
 * Bindable pair of optional text values, each stored through the base class's SetProperty.
 */
namespace ControlLibrary;

public class ThumbTip : ViewModelBase
{
    private string? _thumbPos;
    private string? _timePos;

    public string? ThumbPosition
    {
        get => _thumbPos;
        set => SetProperty(ref _thumbPos, value);
    }

    public string? TimePosition
    {
        get => _timePos;
        set => SetProperty(ref _timePos, value);
    }
}
