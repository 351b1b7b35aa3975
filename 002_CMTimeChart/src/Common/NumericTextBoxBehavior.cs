/*
 * Restricts a WPF TextBox to numeric input by reverting each text change that breaks the rules.
 * The TextChanged handler checks length, then allowed characters, then, if enabled, the parsed
 * value against a min/max range. A failed check restores m_preText, the last text that passed, so
 * that field is the state all checks share. Pasting is filtered up front by the same character and
 * length rules, and focusing the box selects all its text. Handlers are hooked in OnAttached and
 * unhooked in OnDetaching.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace CMTimeChart.Common
{
    public class NumericTextBoxBehavior : Behavior<TextBox>
    {
        #region プロパティ

        /// <summary>
        /// Backed by a plain field rather than a dependency property, so unlike the other settings
        /// it cannot be a binding target. It is read on every IsAllNumeric call.
        /// </summary>
        private bool m_allowMinus = true;
        [System.ComponentModel.Description("マイナスの値の入力を許可するか設定します。")]
        public bool AllowMinus
        {
            get
            {
                return m_allowMinus;
            }
            set
            {
                if (m_allowMinus == value)
                    return;
                m_allowMinus = value;
            }
        }

        [System.ComponentModel.Description("小数点の入力を許可するか設定します。")]
        public bool AllowDecimal
        {
            get { return (bool)GetValue(AllowDecimalProperty); }
            set { SetValue(AllowDecimalProperty, value); }
        }

        /// <summary>
        /// Defaults to 12 characters, counted on the raw text, so "-" and "." use up the limit too.
        /// </summary>
        public static readonly DependencyProperty LimitLengthProperty
            = DependencyProperty.Register("LimitLength",
            typeof(int), typeof(NumericTextBoxBehavior), new UIPropertyMetadata(12));
        [System.ComponentModel.Description("入力可能な文字数(\"-\", \".\"含む)を設定します。")]
        public int LimitLength
        {
            get { return (int)GetValue(LimitLengthProperty); }
            set { SetValue(LimitLengthProperty, value); }
        }

        public static readonly DependencyProperty AllowDecimalProperty
            = DependencyProperty.Register("AllowDecimal",
            typeof(bool), typeof(NumericTextBoxBehavior), new UIPropertyMetadata(true));

        public static readonly DependencyProperty IsEnableRangeCheckProperty
            = DependencyProperty.Register("IsEnableRangeCheck",
            typeof(bool), typeof(NumericTextBoxBehavior), new UIPropertyMetadata(false));

        [System.ComponentModel.Description("入力範囲のチェックを有効とするか設定します。")]
        public bool IsEnableRangeCheck
        {
            get { return (bool)GetValue(IsEnableRangeCheckProperty); }
            set { SetValue(IsEnableRangeCheckProperty, value); }
        }

        /// <summary>
        /// The defaults of long.MaxValue and long.MinValue leave the range open until set. Both are
        /// compared against the parsed decimal by implicit widening.
        /// </summary>
        public static readonly DependencyProperty RangeCheckMaxValueProperty
            = DependencyProperty.Register("RangeCheckMaxValue",
            typeof(long), typeof(NumericTextBoxBehavior), new UIPropertyMetadata(long.MaxValue));

        [System.ComponentModel.Description("入力範囲の最大値を設定します。")]
        public long RangeCheckMaxValue
        {
            get { return (long)GetValue(RangeCheckMaxValueProperty); }
            set { SetValue(RangeCheckMaxValueProperty, value); }
        }

        public static readonly DependencyProperty RangeCheckMinValueProperty
            = DependencyProperty.Register("RangeCheckMinValue",
            typeof(long), typeof(NumericTextBoxBehavior), new UIPropertyMetadata(long.MinValue));

        [System.ComponentModel.Description("入力範囲の最小値を設定します。")]
        public long RangeCheckMinValue
        {
            get { return (long)GetValue(RangeCheckMinValueProperty); }
            set { SetValue(RangeCheckMinValueProperty, value); }
        }
        #endregion

        #region アタッチ/デタッチ

        protected override void OnAttached()
        {
            base.OnAttached();
            // The matching -= in OnDetaching removes this handler even though it builds a new
            // delegate, because delegates compare equal by target and method.
            this.AssociatedObject.TextChanged
                += new TextChangedEventHandler(OnlyNumeric_OnTextChanged);

            this.AssociatedObject.GotKeyboardFocus += new KeyboardFocusChangedEventHandler(OnlyNumeric_OnGotKeyboardFocus);

            DataObject.AddPastingHandler(
                this.AssociatedObject, OnlyNumeric_OnPaste);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.TextChanged
                -= new TextChangedEventHandler(OnlyNumeric_OnTextChanged);

            this.AssociatedObject.GotKeyboardFocus -= new KeyboardFocusChangedEventHandler(OnlyNumeric_OnGotKeyboardFocus);

            DataObject.RemovePastingHandler(
                this.AssociatedObject, OnlyNumeric_OnPaste);
        }
        #endregion

        #region イベント処理

        /// <summary>
        /// Holds the last text the change handler accepted, and every rejected edit restores it.
        /// Starts empty.
        /// </summary>
        private string m_preText = string.Empty;
        void OnlyNumeric_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = (TextBox)sender;

            int index = 0;

            // The caret moves back one, on the assumption that a single typed character was
            // rejected. Typing "4" at the end of "123" with LimitLength 3 puts the caret at 4; the
            // text reverts to "123" and the caret lands at 3.
            if (textBox.Text.Length > this.LimitLength)
            {
                index = textBox.CaretIndex;
                textBox.Text = this.m_preText;

                textBox.CaretIndex = Math.Max(index - 1, 0);
                return;
            }

            // Only the characters are checked here. Their order, as in "1-2" or "1..2", passes and
            // is left to the parse below when range checking is on.
            if (!IsAllNumeric(textBox.Text))
            {
                index = textBox.CaretIndex;
                textBox.Text = this.m_preText;

                textBox.CaretIndex = Math.Max(index - 1, 0);
                return;
            }

            // Empty text skips the range block and falls through to be stored as m_preText, so the
            // box can always be cleared.
            if (IsEnableRangeCheck && textBox.Text.Trim() != string.Empty)
            {
                decimal value = default(decimal);
                if (textBox.Text.Trim() != string.Empty
                && !decimal.TryParse(textBox.Text, out value))
                {
                    return;
                }

                if (RangeCheckMaxValue >= value && RangeCheckMinValue <= value)
                {
                    index = textBox.CaretIndex;
                    m_preText = textBox.Text;

                    // The handler is detached while the text is rewritten so these assignments
                    // don't re-enter this method. Writing the parsed value back normalizes it, so
                    // "007" becomes "7".
                    this.AssociatedObject.TextChanged -= new TextChangedEventHandler(OnlyNumeric_OnTextChanged);
                    textBox.Text = string.Empty;
                    //値の成形.
                    //キャレット移動とイベント呼び出し回避のためにイベント登録/削除ingを行っている。
                    if (!decimal.TryParse(m_preText, out value))
                    {
                        return;
                    }
                    textBox.Text = value.ToString();
                    this.AssociatedObject.TextChanged += new TextChangedEventHandler(OnlyNumeric_OnTextChanged);

                    textBox.CaretIndex = Math.Max(index, 0);
                }
                else
                {
                    index = textBox.CaretIndex;

                    // The handler is detached the same way here. With RangeCheckMaxValue 100,
                    // typing "0" after "100" gives 1000, which is out of range, so the text
                    // reverts to "100".
                    this.AssociatedObject.TextChanged -= new TextChangedEventHandler(OnlyNumeric_OnTextChanged);
                    textBox.Text = string.Empty;
                    textBox.Text = this.m_preText;
                    this.AssociatedObject.TextChanged += new TextChangedEventHandler(OnlyNumeric_OnTextChanged);

                    textBox.CaretIndex = Math.Max(index - 1, 0);

                }
                return;
            }

            m_preText = textBox.Text;
        }

        void OnlyNumeric_OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            // Clipboard data with no text form yields null, and the paste is cancelled.
            string copied = (string)e.DataObject.GetData(typeof(string));
            TextBox textBox = sender as TextBox;

            if (copied == null)
            {
                e.CancelCommand();
                return;
            }

            // The resulting length is the current length plus the pasted length minus the
            // selection it replaces: "1234" with "34" selected plus "567" gives 4 + 3 - 2 = 5. The
            // range isn't checked here; the TextChanged handler checks it after the paste lands.
            if (!IsAllNumeric(copied) || (textBox.Text.Length + copied.Length - textBox.SelectedText.Length) > LimitLength)
                e.CancelCommand();
        }

        /// <summary>
        /// With all text selected on focus, the first keystroke replaces the whole value.
        /// </summary>
        void OnlyNumeric_OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            //テキストボックスにフォーカスがあたった時、全文選択する処理
            var objTextBox = sender as TextBox;
            objTextBox.SelectAll();
        }
        #endregion

        #region private処理

        /// <summary>
        /// Returns true when every character is a digit, or a '.' or '-' whose setting allows it.
        /// Empty text has no characters and so returns true.
        /// </summary>
        bool IsAllNumeric(string text)
        {
            List<char> safeChar = new List<char>() { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };

            char[] strs = text.ToCharArray();
            if (this.AllowDecimal)
            {
                safeChar.Add('.');
            }

            if (this.AllowMinus)
            {
                safeChar.Add('-');
            }

            if (strs.Any(x => !safeChar.Contains(x)))
                return false;

            return true;
        }
        #endregion
    }
}
