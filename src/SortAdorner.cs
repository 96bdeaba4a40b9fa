using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace ControlLibrary;

/// <summary>
/// Draws the sort mark (▲ ascending, ▼ descending) at the right end of a column header.
/// </summary>
public class SortAdorner : Adorner
{
    public ListSortDirection Direction { get; }

    public SortAdorner(GridViewColumnHeader header, ListSortDirection dir) : base(header)
    {
        Direction = dir;
        IsHitTestVisible = false;
    }

    protected override void OnRender(DrawingContext dc)
    {
        var size = AdornedElement.RenderSize;
        // 幅が狭すぎる時は描かない
        if (size.Width < 20)
            return;

        var mark = Geometry.Parse(Direction == ListSortDirection.Ascending ? "M0,5 L4.5,0 L9,5 Z" : "M0,0 L4.5,5 L9,0 Z");
        dc.PushTransform(new TranslateTransform(size.Width - 15, (size.Height - 5) / 2));
        dc.DrawGeometry(((GridViewColumnHeader)AdornedElement).Foreground ?? Brushes.Gray, null, mark);
        dc.Pop();
    }
}
