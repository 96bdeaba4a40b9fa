/*
 * Shows the commands held by a VoiceManager in a sortable, column-reorderable list where each row
 * gets an optional custom phrase and an active flag. On OK, the phrases are checked for
 * duplicates, and only a clean list is written back to the VoiceManager, followed by UpdateRule.
 * Speech results from VListen select the matching row while the dialog is open. Window position,
 * column order, column widths and sort state live in static strings. VoiceSetDlg_Closing fills
 * them, SourceInitialized and Loaded apply them, and LoadDlgInfo/SaveDlgInfo move them to and from
 * XML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shell;
using System.Xml;
using ControlLibrary.Properties;

namespace ControlLibrary
{
	public partial class VoiceSetDlg : Window
	{
		/// <summary>
		/// Becomes true only after btnOK_Click passes the duplicate check and writes the rows back;
		/// btnOK_Click does not close the window itself.
		/// </summary>
		public bool isUpdate { get; private set; }
		/// <summary>
		/// A new WindowInteropHelper is made on each read, so this is only meaningful from
		/// SourceInitialized onward, once the HWND exists.
		/// </summary>
		private nint Handle
		{
			get
			{
				return new WindowInteropHelper(this).Handle;
			}
		}
		/// <summary>
		/// Null when the "systemMenu" resource is missing or is not a ContextMenu, in which case
		/// ShowContextMenu does nothing.
		/// </summary>
		private ContextMenu? SystemMenu
		{
			get
			{
				return this.Resources["systemMenu"] as ContextMenu;
			}
		}
		/// <summary>
		/// Row model copied from one VoiceTable. Edits stay here until btnOK_Click writes the
		/// trimmed Custom and Active back to the VoiceTable with the same Voice.
		/// </summary>
		public class CommandData : ViewModelBase
		{
			public static int gridType
			{
				get
				{
					return MAX_COLUMN;
				}
			}
			public CommandData(VoiceTable data)
			{
				this._active = data.Active;
				this._voice = data.Voice;
				this._custom = data.Custom;
			}
			public string Voice
			{
				get => _voice;
				set => SetProperty(ref _voice, value);
			}
			public string Custom
			{
				get => _custom;
				set => SetProperty(ref _custom, value);
			}
			/// <summary>
			/// Turned gray by btnOK_Click when this row's built-in Voice is part of a duplicate
			/// pair, and reset to transparent by TextBox_TextChanged.
			/// </summary>
			public Brush Deflt
			{
				get => _deflt;
				set => SetProperty(ref _deflt, value);
			}
			/// <summary>
			/// Turned red by btnOK_Click for rows whose trimmed custom phrase is part of a
			/// duplicate pair, and reset by TextBox_TextChanged.
			/// </summary>
			public Brush Judge
			{
				get => _judge;
				set => SetProperty(ref _judge, value);
			}
			public bool Active
			{
				get => _active;
				set => SetProperty(ref _active, value);
			}
			public override string ToString()
			{
				return $"Check:{_active},Voice:{_voice},Custom:{_custom},Brush:{_judge}";
			}
			private string _voice = "";
			private string _custom = "";
			private Brush _deflt = Brushes.Transparent;
			private Brush _judge = Brushes.Transparent;
			private bool _active = true;
		}

		public VoiceSetDlg(VoiceManager info, bool auto = true, bool dark = false)
		{
			this.InitializeComponent();
			this.Loaded += VoiceSetDlg_Loaded;
			AutoMode = auto;
			DarkMode = dark;
			// The using declaration disposes the Icon when the constructor ends, after the window
			// icon has been built from its handle.
			using var appIcon = System.Drawing.Icon.ExtractAssociatedIcon(Environment.ProcessPath);
			this.Icon = Imaging.CreateBitmapSourceFromHIcon(appIcon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
			Title = ControlLibrary.Properties.Resources.VM_Title;
			this._info = info;
			// This handler is attached here and detached when the dialog closes.
			this._info.VListen.EventRecognition += this.EventRecognition;
			Closed += (s, e) => this._info.VListen.EventRecognition -= this.EventRecognition;
			if (this.Owner == null)
			{
				this.Owner = Application.Current.MainWindow;
			}

			// One row per VoiceTable, in the VoiceManager's order.
			foreach (VoiceTable data in this._info.Commands)
			{
				this._commands.Add(new CommandData(data));
			}
			this.Comdlist.ItemsSource = this._commands;
			// If the view is not a GridView, _gridColumns stays null, and SetListColumn and
			// Comdlist_SizeChanged return early.
			if (Comdlist.View is GridView gridView)
			{
				// Get the collection of columns
				this._gridColumns = gridView.Columns;
			}
			closeBtn.hovBack = Brushes.Red;
			closeBtn.hovPath = Brushes.White;
			// Runs once the HWND exists, which the style change and the chrome worker lookup both
			// need.
			SourceInitialized += delegate(object s, EventArgs e)
			{
				// Clears the minimize and maximize bits in the window style.
				var curStyle = Win32API.GetWindowLongPtr(Handle, Win32API.GWL_STYLE);
				curStyle &= ~(Win32API.WS_MINIMIZEBOX | Win32API.WS_MAXIMIZEBOX); // マキシマイズボックスプロパティを取得、不要なビット列を消して再設定
				Win32API.SetWindowLongPtr(Handle, Win32API.GWL_STYLE, (nint)curStyle);
				// WindowChromeWorkerの取得
				Type type = typeof(WindowChrome).Assembly.GetType("System.Windows.Shell.WindowChromeWorker");
				MethodInfo methodGetWindowChromeWorker = type.GetMethod("GetWindowChromeWorker", BindingFlags.Static | BindingFlags.Public);
				FieldInfo fieldMessageTable = type.GetField("_messageTable", BindingFlags.NonPublic | BindingFlags.Instance);

				// System.Windows.Shell.WindowChromeWorkerの取得
				DependencyObject worker = (DependencyObject)methodGetWindowChromeWorker.Invoke(null, new object[] { this });

				// イベントハンドラの取得
				IList messageTable = (IList)fieldMessageTable.GetValue(worker);

				// Finds the first message-table entry whose string form contains "NCRBUTTONUP" and
				// removes it from the chrome worker. A match at position 0 is not counted, because
				// the test is 0 < IndexOf.
				int index = 0;
				int deleteIdx = -1;

				foreach (var message in messageTable)
				{
					if (0 < message.ToString().IndexOf("NCRBUTTONUP"))
					{
						deleteIdx = index;
						break;
					}
					index++;
				}

				// ハンドラのリストから目的のハンドラを削除
				if (0 <= deleteIdx)
				{
                    messageTable.RemoveAt(deleteIdx);
				}

                // A saved position is applied when SetWindowPosition accepts it; otherwise the
                // dialog is centred in the work area, offset by the work area's origin.
                if (Win32API.SetWindowPosition(WindowPos, this))
                {
                      return;
                }

                // Example: a work area at (0,0) of 1920x1040 and a 600x400 dialog give Left 660
                // and Top 320.
                Rect workArea = SystemParameters.WorkArea;
                this.Left = workArea.Left + (workArea.Width - this.Width) / 2;
                this.Top = workArea.Top + (workArea.Height - this.Height) / 2;
			};
			// Saves the layout into the static strings before the window goes away.
			Closing += VoiceSetDlg_Closing;
        }

        #region メニュー操作
        /// <summary>
        /// Order matters here: SetListColumn rebuilds the columns before SetSortColumn searches
        /// their headers, and UpdateCtrl then sizes the last column only when no saved widths
        /// exist. The size and wheel handlers are attached last.
        /// </summary>
        private void VoiceSetDlg_Loaded(object sender, RoutedEventArgs e)
        {
	        _Theme.Setup(this, DarkMode, AutoMode);
			HwndSource.FromHwnd(new WindowInteropHelper(this).Handle).AddHook(WndProc);
			// The mic button gets an anonymous object whose On and Off properties hold the MicOn
			// and MicOff resources.
			this.mic.DataContext = new { On = this.FindResource("MicOn"), Off = this.FindResource("MicOff") };
			this.mic.IsEnabled = this._info.VListen.Enable;
			UpdateButton();
			SetListColumn();
			SetSortColumn();
			UpdateCtrl();
			this.Comdlist.SizeChanged += Comdlist_SizeChanged;
			this.Comdlist.PreviewMouseWheel += this.Comdlist_PreviewMouseWheel;
		}
		/// <summary>
		/// Any malformed saved string makes this return false and leaves the XAML layout in place.
		/// An empty ColumnOrder splits into one item and fails the length check.
		/// </summary>
		private bool SetListColumn()
		{
			if (this._gridColumns == null)
			{
				return false;
			}
			// _xamlColumns keeps the columns in their XAML order. VoiceSetDlg_Closing later writes
			// each column's current index from this array, so ColumnOrder[k] is the display
			// position of XAML column k.
			// For example, "2,0,1" shows Voice, Custom, On.
			_gridColumns.CopyTo(_xamlColumns, 0);
			// The copy runs before any validation, so VoiceSetDlg_Closing can map columns back to
			// XAML positions even when the saved strings are rejected.
			string[] idxAry = ColumnOrder.Split(',');
			if (MAX_COLUMN != idxAry.Length)
			{
				return false;
			}
			int[] idx = new int[MAX_COLUMN];
			for (int i = 0; i < MAX_COLUMN; i++)
			{
				if (false == int.TryParse(idxAry[i], out idx[i]))
				{
					return false;
				}
			}
			// A missing index returns before the columns are cleared, so the grid keeps them.
			if (Enumerable.Range(0, MAX_COLUMN).Any(i => 0 > Array.IndexOf(idx, i)))
			{
				return false;
			}
			// Passing the check means idx is a permutation of 0..2, so each XAML column is added
			// back exactly once. "0,0,1" or "0,1,5" fail because 2 is missing.
			this._gridColumns.Clear();
			for (int i = 0; i < MAX_COLUMN; i++)
			{
				// Display slot i takes the XAML column whose saved index is i.
				this._gridColumns.Add(_xamlColumns[Array.IndexOf(idx, i)]);
			}
			// Example: "120,80,200" sets display slots 0, 1 and 2. If a later width fails to
			// parse, the widths already set stay.
			string[] widthAry = ColumnWidth.Split(',');
			// Widths are stored in display order, since VoiceSetDlg_Closing reads them by current
			// index, so they are applied after the reordering.
			if ((MAX_COLUMN != widthAry.Length) || (MAX_COLUMN != this._gridColumns.Count))
			{
				return false;
			}
			for (int i = 0; i < MAX_COLUMN; i++)
			{
				if (!double.TryParse(widthAry[i], out double width))
				{
					return false;
				}
				this._gridColumns[i].Width = width;
			}
			return true;
		}
		/// <summary>
		/// ColumnSort holds a header Tag and a direction flag separated by a comma. The Tag becomes
		/// the SortDescription property name.
		/// </summary>
		private bool SetSortColumn()
		{
			if (string.IsNullOrEmpty(ColumnSort))
			{
				return false;
			}
			string[] s = ColumnSort.Split(',');
			if (2 != s.Length)
			{
				return false;
			}
			string findTag = s[0];
			// "0" means ascending; any other value means descending. This matches the ",0"/",1"
			// that VoiceSetDlg_Closing writes.
			ListSortDirection dir = ("0" == s[1]) ? ListSortDirection.Ascending : ListSortDirection.Descending;
			GridViewColumnHeader? curCol = null;
			foreach (GridViewColumn col in ((GridView)Comdlist.View).Columns)
			{
				curCol = col.Header as GridViewColumnHeader;
				string? colTag = curCol?.Tag as string;
				if (findTag == colTag)
				{
					break;
				}
			}

			if (null == curCol)
			{
				return false;
			}
			_curSortCol = curCol;
			_curAdorner = new SortAdorner(_curSortCol, dir);
			// The adorner draws the direction mark on the header, and the sort description orders
			// the items.
			AdornerLayer.GetAdornerLayer(_curSortCol).Add(_curAdorner);
			Comdlist.Items.SortDescriptions.Add(new SortDescription(findTag, dir));
			return true;
		}
		/// <summary>
		/// When the list is empty, any restored sort is removed and _curSortCol cleared, so
		/// VoiceSetDlg_Closing saves an empty ColumnSort. Without saved widths, the last column is
		/// fitted at once.
		/// </summary>
		private void UpdateCtrl()
		{
			if (0 == Comdlist.Items.Count)
			{
				if (null != _curSortCol)
				{
					AdornerLayer.GetAdornerLayer(_curSortCol).Remove(_curAdorner);
					Comdlist.Items.SortDescriptions.Clear();
					_curSortCol = null;
				}
			}
			if (string.IsNullOrEmpty(ColumnWidth))
			{
				Comdlist_SizeChanged(this, null);
			}
		}
		/// <summary>
		/// Sends SC_MOVE as WM_SYSCOMMAND, which starts the same keyboard move that the Move item
		/// of a system menu does.
		/// </summary>
		private void Move_Click(object sender, RoutedEventArgs e)
		{
			const int SC_MOVE = 0xF010;
			Win32API.SendMessage(this.Handle, Win32API.WM_SYSCOMMAND, new IntPtr(SC_MOVE), IntPtr.Zero);
		}
		private void Close_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}
		/// <summary>
		/// Returns a single placement with no offset from the target's origin, with the vertical
		/// axis as primary.
		/// </summary>
		public CustomPopupPlacement[] placePopup(Size popupSize, Size targetSize, Point offset)
		{
			CustomPopupPlacement placement = new CustomPopupPlacement(new Point(0, 0), PopupPrimaryAxis.Vertical);

			return new CustomPopupPlacement[] { placement };
		}
		private void ShowContextMenu()
		{
			ContextMenu? ctMenu = SystemMenu;
			if (ctMenu == null)
			{
				return;
			}
			ctMenu.PlacementTarget = this;
			ctMenu.IsOpen = true;
		}
		/// <summary>
		/// Alt+Space arrives as a system key, so the key is read from SystemKey; it opens the
		/// custom menu instead of the native system menu.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (ModifierKeys.Alt == Keyboard.Modifiers)
			{
				if (Key.Space == e.SystemKey)
				{
					ShowContextMenu();
					e.Handled = true;
				}
			}
		}
		/// <summary>
		/// Win32API.SystemMenu may open the custom menu and set handled. In auto mode, a message
		/// that CheckTheme accepts is also marked handled. The hook always returns zero.
		/// </summary>
		private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			Win32API.SystemMenu(ShowContextMenu, msg, wParam, ref handled);
			if (AutoMode)
			{
				if (this._Theme.CheckTheme(this, msg, lParam))
				{
                    handled = true;
                }
            }
			return IntPtr.Zero;
		}
		#endregion

		/// <summary>
		/// 音声認識事象
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void EventRecognition(object? sender, ListenArgs e)
		{
			// Compares with string ==, an exact ordinal match, against the row's Custom if set,
			// otherwise its Voice. The first match in _commands order is taken, not in the sorted
			// view order.
			CommandData? cmd = _commands.FirstOrDefault(s => (string.IsNullOrEmpty(s.Custom)) ? s.Voice == e.Text : s.Custom == e.Text);
			if (cmd == null)
			{
				MsgBox.PopupTip(this, "NG", Colors.Red, Colors.AntiqueWhite, PlacementMode.Center);
				return;
			}
			MsgBox.PopupTip(this, e.Text, Colors.Blue, Colors.AntiqueWhite, PlacementMode.Center);
			this.Comdlist.SelectedItem = cmd;
			this.Comdlist.ScrollIntoView(this.Comdlist.SelectedItem);
		}
		private void Comdlist_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (this.Comdlist.SelectedItem is CommandData data)
			{
			}
		}
		/// <summary>
		/// The event is marked handled only when Libs.LVWheel reports that it dealt with the wheel.
		/// </summary>
		private void Comdlist_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			if (Libs.LVWheel(sender as ListView, e))
            {
                e.Handled = true;
            }
        }
		/// <summary>
		/// Stretches the last display column over the width left after the others. Example:
		/// ActualWidth 500 with a visible vertical scrollbar (22.7) and columns of 120 and 150
		/// leaves 207.3; a remainder under 40 sets 100 instead. UpdateCtrl calls this with null
		/// args.
		/// </summary>
		private void Comdlist_SizeChanged(object sender, SizeChangedEventArgs? e)
		{
			if (this._gridColumns == null)
			{
				return;
			}
			double width = 4;   // 垂直スクロールバーが表示されない時は 4で良い。垂直スクロールバーが表示される場合は以下のサイズを使用
			var scroll = Libs.FindChild<ScrollViewer>(this.Comdlist);
			if (scroll != null && scroll.ComputedVerticalScrollBarVisibility == Visibility.Visible)
			{
				width = 22.7;   // 垂直スクロールバーが表示される時は
			}
			double mod = this.Comdlist.ActualWidth - width;
			int i = 0;
			for (; i < _gridColumns.Count - 1; i++)
			{
				mod -= this._gridColumns[i].ActualWidth;
			}
			this._gridColumns[i].Width = (40 > mod) ? 100 : mod;
		}
		/// <summary>
		/// Unchecking returns at once. Checking with more than one row selected sets Active on
		/// every selected row.
		/// </summary>
		private void CheckBox_Click(object sender, RoutedEventArgs e)
		{
			if (!((sender as CheckBox)?.IsChecked ?? false))
			{
				return;
			}
			if (1 < this.Comdlist.SelectedItems.Count)
			{
				foreach (var item in this.Comdlist.SelectedItems)
				{
					((CommandData)item).Active = true;
				}
			}
		}
		/// <summary>
		/// A click on a new column sorts ascending. On the same column, ascending flips to
		/// descending and any other direction goes back to ascending. Exceptions from the sort are
		/// swallowed, and the selection is scrolled into view either way.
		/// </summary>
		private void SortClick(object sender, RoutedEventArgs e)
		{
			GridViewColumnHeader? column = sender as GridViewColumnHeader;
			if (column == null)
			{
				return;
			}
			string? sort = column.Tag as string;
			try
			{
				if (_curSortCol != null)
				{
					AdornerLayer.GetAdornerLayer(_curSortCol).Remove(_curAdorner);
					Comdlist.Items.SortDescriptions.Clear();
				}

				// Sort the items and set a new adorner.
				var newDir = ListSortDirection.Ascending;   // 新たにヘッダをクリックしたら昇順(^)から
				if (_curSortCol == column)
				{
					if (_curAdorner?.Direction == newDir)
					{
						newDir = ListSortDirection.Descending;  // 再度ヘッダをクリックしてたら降順(v)に
					}
				}

				_curSortCol = column;
				_curAdorner = new SortAdorner(_curSortCol, newDir);
				AdornerLayer.GetAdornerLayer(_curSortCol).Add(_curAdorner);
				Comdlist.Items.SortDescriptions.Add(new SortDescription(sort, newDir));
				Comdlist.Items.Refresh();
			}
			catch
			{
			}
			if (null != Comdlist.SelectedItem)
			{
				Comdlist.ScrollIntoView(Comdlist.SelectedItem);
			}
		}

		/// <summary>
		/// Micボタンクリック
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnMic_Click(object sender, RoutedEventArgs e)
		{
			// Toggles listening, then refreshes the button to the new state.
			this._info.VListen.SetState(!this._info.VListen.Active);
			UpdateButton();
		}
		/// <summary>
		/// Micボタン表示更新
		/// </summary>
		public void UpdateButton()
		{
			this.mic.IsDisable = !this._info.VListen.Active;
			this.mic.ToolTip = (this._info.VListen.Active) ? ControlLibrary.Properties.Resources.VM_MicTip : ControlLibrary.Properties.Resources.VM_MicOffTip;
		}
		/// <summary>
		/// テキストボックスマウスダウン
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TextBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			TextBox? txtBox = sender as TextBox;
			if (txtBox == null)
			{
				return;
			}
			if (txtBox.IsFocused)
			{
				return;
			}
			var border = Libs.FindAncestor<Border>(txtBox);
			if (border == null)
			{
				return;
			}
			if (Brushes.Transparent == border.BorderBrush)
			{
				return;
			}
			e.Handled = true;
			txtBox.Focus();
		}
		/// <summary>
		/// テキストボックスフォーカス獲得
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TextBox_GotFocus(object sender, RoutedEventArgs e)
		{
			TextBox? txtBox = sender as TextBox;
			if (txtBox == null)
			{
				return;
			}
			var border = Libs.FindAncestor<Border>(txtBox);
			if (border == null)
			{
				return;
			}
			if (Brushes.Transparent == border.BorderBrush)
			{
				return;
			}
			txtBox.SelectAll();
		}
		/// <summary>
		/// カスタム入力変更
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			foreach (CommandData cmd in Comdlist.Items)
			{
				if (Brushes.Transparent != cmd.Deflt)
				{
					cmd.Deflt = Brushes.Transparent;
				}
				if (Brushes.Transparent != cmd.Judge)
				{
					cmd.Judge = Brushes.Transparent;
				}
			}
		}
		/// <summary>
		/// OKクリック
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnOK_Click(object sender, RoutedEventArgs e)
		{
			// Each row becomes (phrase, 0) for its built-in Voice or (trimmed Custom, 1). Every
			// pair is then compared under ja-JP while ignoring symbols, kana type and width, so
			// hiragana and katakana spellings, or full-width "ＡＢ" and "AB", count as the same.
			List<(string, int)> list = new();
			foreach (CommandData cmd in Comdlist.Items)
			{
				string callsign = cmd.Custom.Trim();
				list.Add((string.IsNullOrEmpty(callsign)) ? (cmd.Voice, 0) : (callsign, 1));
			}
			CultureInfo ci = new CultureInfo("ja-JP");
			// Starts as the current selection and is replaced by the first row marked red, which
			// is then scrolled into view.
			object firstDup = Comdlist.SelectedItem;
			bool sameCmd = true; // 重複コマンドが存在しないか
			for (int i = 0; i < list.Count - 1; i++)
			{
				for (int j = i + 1; j < list.Count; j++)
				{
					if (0 != string.Compare(list[i].Item1, list[j].Item1, ci, CompareOptions.IgnoreSymbols | CompareOptions.IgnoreKanaType | CompareOptions.IgnoreWidth))
					{
						continue;
					}
					// 重複
					foreach (CommandData cmd in Comdlist.Items)
					{
						// Only rows whose trimmed Custom equals one of the pair are marked red. A row
						// whose duplicate is its built-in voice has an empty Custom, so the gray
						// Deflt mark on the voice cell shows it instead.
						if ((list[i].Item1 != cmd.Custom.Trim()) && (list[j].Item1 != cmd.Custom.Trim()))
						{
							continue;
						}
						// If either side of the pair is a built-in voice, the row owning that
						// Voice is marked gray. When both are built-in, the later one (j) is used.
						string defStr = "";
						if (0== list[i].Item2)
						{
							defStr = list[i].Item1;
						}
						if (0== list[j].Item2)
						{
							defStr = list[j].Item1;
						}
						if ("" != defStr)
						{
							_commands.FirstOrDefault(d => d.Voice == defStr).Deflt = Brushes.Gray;
						}
						cmd.Judge = Brushes.Red;
						if (sameCmd)
						{
							sameCmd = false;
							firstDup = cmd;
						}
					}
				}
			}

			if (!sameCmd)
			{
				MsgBox.PopupTip(this, ControlLibrary.Properties.Resources.VM_Duplex, PlacementMode.Center);

				if (null != firstDup)
				{
					this.Comdlist.ScrollIntoView(firstDup);
				}
				return;
			}
			
			// Writes each row to the first VoiceTable with the same Voice; rows with no match are
			// skipped.
			foreach (CommandData data in Comdlist.Items)
			{
				var voice = this._info.Commands.Find(d => d.Voice == data.Voice);
				if (voice != null)
				{
					voice.Custom = data.Custom.Trim();
					voice.Active = data.Active;
				}
			}

			// Rebuilds the rules with the current listening state, then flags the update.
			this._info.UpdateRule(_info.VListen.Active);
			this.isUpdate = true;
		}
		/// <summary>
		/// Shared by every instance of the dialog in the process, so the layout outlives each
		/// window until SaveDlgInfo persists it.
		/// </summary>
		private static string WindowPos = "";
		private static string ColumnSort = "";
		private static string ColumnOrder = "";
		private static string ColumnWidth = "";

		/// <summary>
		/// ColumnOrder entry k is the current index of XAML column k, and width entry k is the
		/// width of display slot k in "F0" form (120.6 gives "121"). Example: columns shown as XAML
		/// 2, 0, 1 save the order "1,2,0", which SetListColumn turns back into the same layout.
		/// </summary>
		private void VoiceSetDlg_Closing(object? s, CancelEventArgs e)
		{
			VoiceSetDlg.WindowPos = Win32API.GetWindowPosition(this);

			var cols = this._gridColumns;
			string order = string.Empty;
			string width = string.Empty;
			for (int i = 0; i < (_gridColumns?.Count ?? 0); i++)
			{
				order += cols?.IndexOf(_xamlColumns?[i]);
				width += cols?[i].ActualWidth.ToString("F0");
				if (i < _gridColumns!.Count - 1)
				{
					order += ",";
					width += ",";
				}
			}
			ColumnOrder = order;
			ColumnWidth = width;
			// ソート情報
			string sortInf = string.Empty;
			if (null != _curSortCol)
			{
				sortInf = _curSortCol.Tag as string;
				// Ascending, whose value is 0, writes ",0"; descending, or a null adorner, writes
				// ",1".
				sortInf += (0 == ((int?)_curAdorner?.Direction) ? ",0" : ",1");
			}
			ColumnSort = sortInf;
		}

		#region 設定保存情報

		/// <summary>
		/// Reads elements until the VoiceDlg end tag or the end of input, skipping unknown names.
		/// Each known value passes through Libs.CheckValue before it is stored.
		/// </summary>
		public static void LoadDlgInfo(XmlReader rd)
		{
			while (rd.Read())
			{
				// Ends loop
				if (rd.NodeType == XmlNodeType.EndElement
					&& rd.Name == "VoiceDlg")
				{
					break;
				}
				if (rd.NodeType != XmlNodeType.Element)
				{
					continue;
				}

				switch (rd.Name)
				{
					case "WindowPos":
						WindowPos = Libs.CheckValue(rd.ReadString());
						break;
					case "ColumnSort":
						ColumnSort = Libs.CheckValue(rd.ReadString());
						break;
					case "ColumnOrder":
						ColumnOrder = Libs.CheckValue(rd.ReadString());
						break;
					case "ColumnWidth":
						ColumnWidth = Libs.CheckValue(rd.ReadString());
						break;
				}
			}
		}
		/// <summary>
		/// Writes the four static strings under VoiceDlg with the same element names that
		/// LoadDlgInfo reads.
		/// </summary>
		public static void SaveDlgInfo(XmlWriter wt)
		{
			wt.WriteStartElement("VoiceDlg");
			wt.WriteElementString("WindowPos", WindowPos);
			wt.WriteElementString("ColumnSort", ColumnSort);
			wt.WriteElementString("ColumnOrder", ColumnOrder);
			wt.WriteElementString("ColumnWidth", ColumnWidth);
			wt.WriteEndElement();
		}
		#endregion
		private VoiceManager _info;
		private bool DarkMode;
		private bool AutoMode = true;
		private ColorTheme _Theme = new ColorTheme();
		/// <summary>
		/// Column count; the saved order and width strings must each hold exactly this many
		/// comma-separated entries.
		/// </summary>
		private const int MAX_COLUMN = 3;
		/// <summary>
		/// Items source of the list; the rows are the CommandData copies made in the constructor.
		/// </summary>
		private ObservableCollection<CommandData> _commands = new ObservableCollection<CommandData>() { };
		private GridViewColumnHeader? _curSortCol = null;
		private SortAdorner? _curAdorner = null;
		/// <summary>
		/// Columns in XAML order, filled by SetListColumn and read by VoiceSetDlg_Closing.
		/// </summary>
		private GridViewColumn[] _xamlColumns = new GridViewColumn[MAX_COLUMN];
		private GridViewColumnCollection? _gridColumns = null;
    }
}
