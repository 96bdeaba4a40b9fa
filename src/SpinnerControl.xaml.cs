/*
 * Implements a numeric spinner: a text box plus repeat buttons that edit a decimal MyValue kept
 * between MyMinValue and MyMaxValue. Typed characters are filtered in the preview handlers. While
 * the box has focus it shows the raw value, and on losing focus the text is parsed, clamped and
 * reformatted with MyStringFormat. MyValue and MyText feed each other through their change
 * callbacks, and a static _check flag switches clamping off while text is being typed. Every value
 * change raises the bubbling MyValueChanged routed event with the old and new values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using Control = System.Windows.Controls.Control;
using System.Text.RegularExpressions;

namespace ControlLibrary
{
	public partial class SpinnerControl
	{
		public SpinnerControl()
		{
			// The resource groups are added to this control's own Resources only when
			// "TextBoxStyle" can't be found up the tree, and before InitializeComponent so the
			// XAML can resolve them.
			if (TryFindResource("TextBoxStyle") == null) 
				Libs.addResource(["Common", "TextBoxStyle", "ComboBoxStyle"], Resources);

			InitializeComponent();
			// MyContainer has a private setter, so it is set here once, after InitializeComponent
			// has created MyTextBox.
			MyContainer = MyTextBox;
		}

		public void BoxStyle()
		{
			border.BorderThickness = new Thickness(1);
			MyTextBox.Style = FindResource("NormalBox") as System.Windows.Style;
		}

		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			// Space is swallowed in the preview stage, so it never reaches the text box.
			if(e.Key == Key.Space)
			{
				e.Handled = true;
			}
			base.OnPreviewKeyDown(e);
		}

		protected override void OnPreviewTextInput(TextCompositionEventArgs e)
		{
			if (e.OriginalSource is not TextBox p)
			{
				e.Handled = true;
				return;
			}

			string currentText = p.Text;
			string inputText = e.Text;

			// The pattern is unanchored, so it only needs one digit, dot or minus somewhere in the
			// input text.
			if (!new Regex(@"[0-9.-]").IsMatch(inputText))
			{
				e.Handled = true;
				return;
			}

			//첫글자에 -를 입력하는 경우
			if (p.CaretIndex != 0 && "-" == inputText)
			{
				e.Handled = true;
				return;
			}

			//선택 텍스트가 아닌 부분에서 -가 있는경우
			if (p.SelectedText != currentText && currentText.Contains('-') && "-" == inputText)
			{
				e.Handled = true;
				return;
			}

			// A second dot is rejected whatever the selection is.
			if (currentText.Contains('.') && "." == inputText)
			{
				e.Handled = true;
				return;
			}

			base.OnPreviewTextInput(e);
		}

		private void MyTextBox_LostFocus(object sender, RoutedEventArgs e)
		{
			var p = (TextBox)sender;

			var str = p.Text;

			//맨앞이나 맨뒤에 .이 있으면 제거함
			if (str.StartsWith(".") || str.EndsWith("."))
			{
				str = str.Trim('.');
			}

#pragma warning disable IDE0046 // ?: 식으로 변환
			// Empty text, or text such as "-", fails to parse here.
			if (!decimal.TryParse(str, out decimal v))
#pragma warning restore IDE0046 // ?: 식으로 변환
			{
				//값이 없는거나 비정상인 값이 들어오면 원래 값으로 되돌림
				var mv = MyValue;
				// The text is restored to the formatted current value; reassigning an equal value
				// raises no change callback.
				p.Text = mv.ToString(MyStringFormat);
				MyValue = mv;
			}
			else
			{
				// The setter clamps while _check is true, so typing 250 with a maximum of 100
				// stores 100 and shows it in MyStringFormat.
				MyValue = v;
				p.Text = MyValue.ToString(MyStringFormat);
			}
		}

		private void MyTextBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
		{

			// Setting Handled cancels the paste unless the clipboard text parses as a double.
			if (ApplicationCommands.Paste == e.Command)
			{
				var txt = Clipboard.GetText();

				e.Handled = !double.TryParse(txt, out _);
			}
		}
		
		public void Focus()
		{
			// Keyboard focus goes to the inner text box, not to the control itself.
			MyTextBox.Focus();
		}

		private void MyTextBox_GotFocus(object sender, RoutedEventArgs e)
		{
			var textBox = sender as TextBox;
			// While editing, the unformatted value is shown, and all of it is selected so the next
			// keystroke replaces it.
			textBox.Text = MyValue.ToString();
			textBox.SelectAll();
		}

		private void MyTextBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			var textBox = sender as TextBox;

			// The first click on an unfocused box only focuses it and is consumed, so the click
			// doesn't move the caret and undo the SelectAll from GotFocus.
			if (!textBox.IsFocused)
			{
				textBox.Focus();
				e.Handled = true;
			}
		}

		public decimal MyValue
		{
			get => (decimal)GetValue(MyValueProperty);
			set
			{
				// Both this clamp and CoerceMyValue are skipped while _check is false, which is
				// what lets an out-of-range value be held during typing.
				if (_check)
				{
					//이벤트로 넘어오는 값을 체크한다
					if (MyMaxValue < value) //이벤트로 넘어온 값이 최대값보다 크면
						value = MyMaxValue; //최대값으로 강제로 바꿈
					if (value < MyMinValue)
						value = MyMinValue;
				}

				SetValue(MyValueProperty, value);
			}
		}

		public TextBox MyContainer
		{
			get => (TextBox)GetValue(MyContainerProperty);
			private set => SetValue(MyContainerPropertyKey, value);
		}

		protected virtual void OnMyValueChanged(MyValuechangedEventArgs e)
		{
			RaiseEvent(e);
		}

		public event MyValueChangedEventHndler MyValueChanged
		{
			add => AddHandler(MyValueChangedEvent, value);
			remove => RemoveHandler(MyValueChangedEvent, value);
		}

		/// <summary>
		/// Static, so the flag is shared by every SpinnerControl instance.
		/// </summary>
		static bool _check = true;
		private static readonly DependencyPropertyKey MyContainerPropertyKey = DependencyProperty.RegisterReadOnly(nameof(MyContainer), typeof(TextBox), typeof(SpinnerControl), new PropertyMetadata(null));
		public static readonly DependencyProperty MyContainerProperty = MyContainerPropertyKey.DependencyProperty;

		/// <summary>
		/// It binds two-way by default, and each set passes through CoerceMyValue before
		/// OnMyValuePropertyChanged runs.
		/// </summary>
		public static readonly DependencyProperty MyValueProperty =
			DependencyProperty.Register(nameof(MyValue), typeof(decimal), typeof(SpinnerControl), new FrameworkPropertyMetadata(decimal.Zero, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnMyValuePropertyChanged, CoerceMyValue));

		private static void OnMyValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var p = d as SpinnerControl;
			var newValue = (decimal)e.NewValue;
			var oldValue = (decimal)e.OldValue;

			//포커스가 잡혀있으면 입력중인거니까 값을 바꾸지 말고 text만 바꾸기
			if (p.MyTextBox.IsFocused)
			{
				// Writing MyText triggers OnMyTextPropertyChanged, which parses the text back into
				// an equal value, so the callbacks stop there.
				p.MyText = newValue.ToString();
			}
			else
			{
				var s = newValue.ToString(p.MyStringFormat);
				p.MyText = s;
				// This runs the new value through the setter's clamping; an equal result causes no
				// further change notification.
				p.MyValue = newValue;
			}

			p.OnMyValueChanged(new MyValuechangedEventArgs(MyValueChangedEvent, newValue, oldValue));
		}

		private static object CoerceMyValue(DependencyObject d, object baseValue)
		{
			var p = d as SpinnerControl;
			var value = (decimal)baseValue;

			if (_check)
			{
				if (value < p.MyMinValue)
					value = p.MyMinValue;
				if (value > p.MyMaxValue)
					value = p.MyMaxValue;
			}

			return value;
		}

		protected internal string MyText
		{
			get => (string)GetValue(MyTextProperty);
			set => SetValue(MyTextProperty, value);
		}

		public static readonly DependencyProperty MyTextProperty =
			DependencyProperty.Register(nameof(MyText), typeof(string), typeof(SpinnerControl), new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnMyTextPropertyChanged));

		private static void OnMyTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var p = d as SpinnerControl;
			var newValue = (string)e.NewValue;

			// "-0" and "-0." are partial entries, so MyValue is left unchanged while they are
			// typed.
			if (newValue == "-0" || newValue == "-0.")
				return;

			if (decimal.TryParse(newValue, out decimal value))
			{
				// Clamping is off for this assignment, so typing 250 with a maximum of 100 holds
				// 250 until LostFocus sets it again with _check on and it becomes 100.
				_check = false; //포커스 잡혀서 텍스트를 변경할땐 체크하지 않게함
				p.MyValue = value;
				_check = true;
			}
		}

		public string MyStringFormat 
		{
			get => (string)GetValue(MyStringFormatProperty);
			set => SetValue(MyStringFormatProperty, value);
		}
		
		public static readonly DependencyProperty MyStringFormatProperty =
			DependencyProperty.Register(nameof(MyStringFormat), typeof(string), typeof(SpinnerControl), new PropertyMetadata("", OnMyStringFormatChanged, CoerceMyStringFormatValue));

		private static void OnMyStringFormatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var p = d as SpinnerControl;
			var newValue = (string)e.NewValue;
			var current = p.MyValue;

			// MyText is rewritten in the new format, and its callback parses that text back into
			// MyValue. With format "0", 1.4 becomes "1" and MyValue 1, so the saved value is put
			// back afterwards.
			p.MyText = p.MyValue.ToString(newValue);

			p.MyValue = current;
		}

		private static object CoerceMyStringFormatValue(DependencyObject d, object baseValue)
		{
			var p = d as SpinnerControl;
			var newValue = (string)baseValue;

			// Each ';' section is checked; any rejection returns the current format, so the
			// property keeps its old value.
			string[] sp = newValue.Split(';');

			for(int i = 0; i < sp.Length; i++)
			{
				var section = sp[i];

				if (decimal.TryParse(section, out decimal x))
				{
					// A section that parses as a number other than zero, such as "5", or one
					// containing ",.", is rejected.
					if (Math.Abs(x) != 0 || section.Contains(",."))
						return p.MyStringFormat;

					// The first section may not start with '-', so "-0" is rejected as a
					// positive-number section, and a second section that parses as a number must
					// start with '-'.
					if (i == 0 && section.StartsWith('-'))
						return p.MyStringFormat;

					if (i == 1 && !section.StartsWith('-'))
						return p.MyStringFormat;
				}

				try
				{
					// An invalid format throws FormatException here, which is caught below; a
					// format under which 1 reads back as -1 is also refused.
					p.MyValue.ToString(newValue);

					decimal one = 1;

					if (decimal.TryParse(one.ToString(newValue), out decimal d1) && d1 == -1)
						return p.MyStringFormat;
				}
				catch(Exception)
				{
					return p.MyStringFormat;
				}
			}
			return newValue;
		}

		public decimal MySmallChange
		{
			get => (decimal)GetValue(MySmallChangeProperty);
			set => SetValue(MySmallChangeProperty, value);
		}
		
		public decimal MyLargeChange
		{
			get => (decimal)GetValue(MyLargeChangeProperty);
			set => SetValue(MyLargeChangeProperty, value);
		}

		public decimal MyMinValue
		{
			get => (decimal)(GetValue(MyMinValueProperty));
			set => SetValue(MyMinValueProperty, value);
		}

		private static void OnMyMinValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var p = (SpinnerControl)d;
			var newValue = (decimal)e.NewValue;

			// Raising the minimum above the current value pulls the value up: value 3 with a new
			// minimum of 5 becomes 5.
			if(newValue > p.MyValue)
			{
				p.MyValue = newValue;
			}
		}
		
		private static object CoerceMyMinValue(DependencyObject d, object baseValue)
		{
			var p = (SpinnerControl)d;
			var minimum = (decimal)baseValue;

			// The minimum is capped at the current maximum, which keeps MyMinValue no higher than
			// MyMaxValue.
			if (minimum > p.MyMaxValue)
				minimum = p.MyMaxValue;

			return minimum;

		}
		
		public decimal MyMaxValue
		{
			get => (decimal)GetValue(MyMaxValueProperty);
			set => SetValue(MyMaxValueProperty, value);
		}

		private static void OnMyMaxValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var p = (SpinnerControl)d;
			var newValue = (decimal)e.NewValue;

			if(newValue < p.MyValue)
			{
				p.MyValue = newValue;
			}
		}

		private static object CoerceMyMaxValue(DependencyObject d, object baseValue)
		{
			var p = (SpinnerControl)d;
			var maximum = (decimal)baseValue;

			// The maximum is raised to the current minimum if it is lower, which is the mirror of
			// CoerceMyMinValue.
			if (maximum < p.MyMinValue)
				maximum = p.MyMinValue;

			return maximum;
		}

		public TextAlignment MyTextAlignment
		{
			get => (TextAlignment)GetValue(textAlignmentProperty);
			set => SetValue(textAlignmentProperty, value);
		}

		/// <summary>
		/// Defaults: small step 1, large step 10, a range of the whole decimal span and centred
		/// text.
		/// </summary>
		public static readonly DependencyProperty MySmallChangeProperty = DependencyProperty.Register(nameof(MySmallChange), typeof(decimal), typeof(SpinnerControl), new PropertyMetadata(decimal.One));
		public static readonly DependencyProperty MyLargeChangeProperty = DependencyProperty.Register(nameof(MyLargeChange), typeof(decimal), typeof(SpinnerControl), new PropertyMetadata((decimal)10));
		public static readonly DependencyProperty MyMinValueProperty = DependencyProperty.Register(nameof(MyMinValue), typeof(decimal), typeof(SpinnerControl), new PropertyMetadata(decimal.MinValue, OnMyMinValuePropertyChanged, CoerceMyMinValue));
		public static readonly DependencyProperty MyMaxValueProperty = DependencyProperty.Register(nameof(MyMaxValue), typeof(decimal), typeof(SpinnerControl), new PropertyMetadata(decimal.MaxValue, OnMyMaxValuePropertyChanged, CoerceMyMaxValue));
		public static readonly DependencyProperty textAlignmentProperty =	DependencyProperty.Register("MyTextAlignment", typeof(TextAlignment), typeof(SpinnerControl), new PropertyMetadata(TextAlignment.Center));

		public delegate void MyValueChangedEventHndler(object sender, MyValuechangedEventArgs e);

		public static readonly RoutedEvent MyValueChangedEvent = 
			EventManager.RegisterRoutedEvent(nameof(MyValueChanged), RoutingStrategy.Bubble, typeof(MyValueChangedEventHndler), typeof(SpinnerControl));

		public override string ToString()
		{
			return $"MyText = {MyText}, MyValue = {MyValue}";
		}

		private void RepeatButtonUp_Click(object sender, RoutedEventArgs e)
		{
			// The setter clamps, so stepping past the maximum stays at the maximum.
			MyValue += MySmallChange;
		}

		private void RepeatButtonDn_Click(object sender, RoutedEventArgs e)
		{
			MyValue -= MySmallChange;
		}

		private void RepeatButton_MouseWheel(object sender, MouseWheelEventArgs e)
		{
			// The wheel over the buttons moves by MyLargeChange. A Delta of 0 counts as upward.
			if (e.Delta < 0)
				MyValue -= MyLargeChange;
			else
				MyValue += MyLargeChange;
		}

		private void MyTextBox_MouseWheel(object sender, MouseWheelEventArgs e)
		{
			// The wheel over the text box moves by the smaller MySmallChange.
			if (e.Delta < 0)
				MyValue -= MySmallChange;
			else
				MyValue += MySmallChange;
		}
	}

	public class MyValuechangedEventArgs : RoutedEventArgs
	{
		public MyValuechangedEventArgs(RoutedEvent id, decimal myNewValue, decimal myOldValue)
		{
			// The routed event id is stored so that RaiseEvent in OnMyValueChanged can route these
			// args.
			RoutedEvent = id;
			MyNewValue = myNewValue;
			MyOldValue = myOldValue;
		}

		public decimal MyNewValue { get; }
		public decimal MyOldValue { get; }
	}

	public class MyConverter : System.Windows.Data.IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// The value must be a boxed double or the cast throws; 30.0 becomes 10.0.
			return (double)value / 3;
		}
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
