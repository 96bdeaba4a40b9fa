/*
 * Shows the thumbnails of a ThumbnailImage in two popup lists and reports the time of the one the
 * user picks. Active must be called first to supply the source; PopupMenu then opens either list 1
 * directly, a context menu, or list 2. List 1 holds vThumb1, moves with Up/Down and allows
 * deletion. List 2 holds vThumb2, moves with Left/Right and scrolls sideways on the mouse wheel.
 * Choosing an item by click or Return closes its popup and raises SceneSelected with that item's
 * time. Clipboard copy asks the host for the media path through GetMediaPath.
 */
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using FileThumbnail;
using ControlLibrary.Properties;

namespace ControlLibrary;

public partial class ThumbList
{
    /// <summary>
    /// Receives the time of the chosen thumbnail.
    /// </summary>
    public delegate void SceneSelectedHandler(object sender, TimeSpan pos);

    /// <summary>
    /// Asked on demand for the media path; if there is no subscriber or the result is null, the
    /// clipboard copy does nothing.
    /// </summary>
    public delegate string GetMediaPathHandler();

    /// <summary>
    /// Null until Active is called; handlers either check it or run only after isReady has passed.
    /// </summary>
    private ThumbnailImage? _thumb = null;

    public bool IsOpen => popUp1.IsOpen || popUp2.IsOpen;

    public void Active(ThumbnailImage thumb)
    {
        _thumb = thumb;
    }

    public event SceneSelectedHandler? SceneSelected;
    public event GetMediaPathHandler? GetMediaPath;

    public ThumbList()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Returns false without feedback when no source is set; when thumbnails are not generated yet
    /// (isThumb false) it also shows a wait tip for 2000 ms.
    /// </summary>
    public bool isReady(Window win)
    {
        if (_thumb is null)
            return false;
        else if (!_thumb.isThumb)
        {
            MsgBox.PopupTip(win, Properties.Resources.TH_M_Wait, PlacementMode.Center, 2000, fontSize: 12);
            return false;
        }
        else
            return true;
    }

    /// <summary>
    /// With vThumb1 entries, Shift opens list 1 at once and otherwise the popScene menu opens on
    /// the window; with none, list 2 is tried, which itself returns when vThumb2 is empty.
    /// </summary>
    public void PopupMenu(Window win)
    {
        if (!isReady(win))
            return;

        if (0 < _thumb!.vThumb1.Count)
        {
            if (Keyboard.Modifiers == ModifierKeys.Shift)
                thumb1_Click(null, null);
            else
            {
                var pop = FindResource("popScene") as ContextMenu;
                pop!.PlacementTarget = win;
                pop.IsOpen = true;
            }
        }
        else
            thumb2_Click(null, null);
    }

    private void thumb1_Click(object? sender, RoutedEventArgs? e)
    {
        if (_thumb is null || _thumb.vThumb1.Count == 0)
            return;

        // ItemsSource, selection and Refresh are reset on every opening so edits made to the list
        // since the last opening show; Focus lets the key handler receive keys.
        imageList1.ItemsSource = _thumb.vThumb1;
        imageList1.SelectedIndex = -1;
        imageList1.Items.Refresh();
        popUp1.IsOpen = true;
        imageList1.Focus();
    }

    private void thumb2_Click(object? sender, RoutedEventArgs? e)
    {
        if (_thumb is null || _thumb.vThumb2.Count == 0)
            return;

        imageList2.ItemsSource = _thumb.vThumb2;
        imageList2.SelectedIndex = -1;
        imageList2.Items.Refresh();
        popUp2.IsOpen = true;
        imageList2.Focus();
    }

    /// <summary>
    /// Finds the list item the context menu was opened on and removes the first vThumb1 entry with
    /// the same time, so it matches by time, not by reference.
    /// </summary>
    private void imageDel_Click(object sender, RoutedEventArgs e)
    {
        var item = Libs.GetOwnerControlFromMenuItem((MenuItem)sender, typeof(ListBoxItem)) as ListBoxItem;
        var value = item?.DataContext as THUMB;
        if (value is null)
            return;

        int idx = _thumb!.vThumb1.FindIndex(n  => n.time == value.time);
        if (0 <= idx)
        {
            _thumb.vThumb1.RemoveAt(idx);
            imageList1.SelectedIndex = -1;
            imageList1.Items.Refresh();
        }
    }

    private async void clipCopy_Click(object sender, RoutedEventArgs e)
    {
        var item = Libs.GetOwnerControlFromMenuItem((MenuItem)sender, typeof(ListBoxItem)) as ListBoxItem;
        var value = item?.DataContext as THUMB;
        if (value is null)
            return;
        string? path = GetMediaPath?.Invoke();
        if (path is null)
            return;

        // The image is produced off the UI thread by awaiting; null means nothing is copied.
        BitmapSource? img = await ImageGenerator.Favorite(path, value.time, 0);
        if (img is not null)
        {
            // Freezing lets the bitmap be read from another thread, and the clipboard call needs
            // an STA thread, so a new thread is set to STA before it starts.
            if (img.CanFreeze)
                img.Freeze();
            var trd = new Thread(() =>
            {
                System.Windows.Clipboard.SetImage(img);
            });
            trd.SetApartmentState(ApartmentState.STA);
            trd.Start();
        }
    }

    /// <summary>
    /// Marking the right button press handled stops it from routing further.
    /// </summary>
    private void OnListBoxMouseRightButtonDown(object sender, MouseButtonEventArgs e)
    {
        e.Handled = true;
    }

    private void imageList2_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
        // Expects the list template's first child to be a Border holding a ScrollViewer; otherwise
        // the wheel is left to default handling. A positive delta (wheel up) scrolls left.
        if (VisualTreeHelper.GetChild(sender as ListBox, 0) is not Border border)
            return;
        var scroll = border.Child as ScrollViewer;
        if (0 < e.Delta)
            scroll?.LineLeft();
        else
            scroll?.LineRight();

        e.Handled = true;
    }

    private void imageList_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (popUp1.IsOpen)
        {
            // With nothing selected, the item under the mouse is selected; if there is none the
            // key is left unhandled.
            if (imageList1.SelectedIndex < 0 && !SetSelectIndex(popUp1, imageList1))
                return;

            var count = imageList1.Items.Count;
            var index = imageList1.SelectedIndex;
            switch (e.Key)
            {
                case Key.Up:
                    if (0 < index)
                        imageList1.SelectedIndex--;
                    break;

                case Key.Down:
                    if (index < count - 1)
                        imageList1.SelectedIndex++;
                    break;

                // On success the popup is already closed, so the method returns before
                // ScrollIntoView and before marking the key handled.
                case Key.Return:
                    if (Selected(popUp1, imageList1))
                        return;
                    break;

                case Key.Delete:
                    // index is at least 0 here because the guard above ensured a selection.
                    _thumb!.vThumb1.RemoveAt(index);
                    imageList1.SelectedIndex = -1;
                    imageList1.Items.Refresh();
                    break;

                case Key.Escape:
                    popUp1.IsOpen = false;
                    break;
            }
            imageList1.ScrollIntoView(imageList1.SelectedItem);
        }
        else if (popUp2.IsOpen)
        {
            if (imageList2.SelectedIndex < 0 && !SetSelectIndex(popUp2, imageList2))
                return;

            var count = imageList2.Items.Count;
            var index = imageList2.SelectedIndex;
            switch (e.Key)
            {
                case Key.Left:
                    if (0 < index)
                        imageList2.SelectedIndex--;
                    break;

                case Key.Right:
                    if (index < count - 1)
                        imageList2.SelectedIndex++;
                    break;

                case Key.Return:
                    if (Selected(popUp2, imageList2))
                        return;
                    break;

                case Key.Escape:
                    popUp2.IsOpen = false;
                    break;
            }
            imageList2.ScrollIntoView(imageList2.SelectedItem);
        }
        // Every key that reaches this point is marked handled, including ones no case uses.
        e.Handled = true;
    }

    /// <summary>
    /// A single click both selects the item under the pointer and chooses it, in whichever popup is
    /// open.
    /// </summary>
    private void imageList_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (SetSelectIndex(popUp1, imageList1))
            Selected(popUp1, imageList1);
        else if (SetSelectIndex(popUp2, imageList2))
            Selected(popUp2, imageList2);
    }

    /// <summary>
    /// Clears the selection first, hit-tests at the mouse position, then climbs visual parents
    /// until a ListBoxItem is found and selects the index of its data item. Returns false, with the
    /// selection still cleared, when nothing is under the pointer.
    /// </summary>
    private bool SetSelectIndex(Popup pop, ListBox listbox)
    {
        if (!pop.IsOpen)
            return false;

        listbox.SelectedIndex = -1;
        var target = VisualTreeHelper.HitTest(listbox, Mouse.GetPosition(listbox));
        if (target is null)
            return false;

        DependencyObject? item = target.VisualHit;
        while (item is not null && !(item is ListBoxItem))
            item = VisualTreeHelper.GetParent(item);
        if (item is null)
            return false;

        listbox.SelectedIndex = listbox.Items.IndexOf((item as ListBoxItem)!.DataContext);
        return true;
    }

    /// <summary>
    /// Does nothing unless the popup is open and the selection is a THUMB; otherwise closes the
    /// popup before raising SceneSelected.
    /// </summary>
    private bool Selected(Popup pop, ListBox listbox)
    {
        if (!pop.IsOpen || listbox.SelectedIndex < 0)
            return false;

        var thumb = listbox.SelectedItem as THUMB;
        if (thumb is null)
            return false;

        pop.IsOpen = false;
        SceneSelected?.Invoke(this, thumb.time);
        return true;
    }
}
