/*
 * Turns keypad clicks into calculator actions. Each button carries a one-character string tag, and
 * a click posts it through the notification hub under the key "str". Calc maps that character to a
 * call on its current CalcState, and the state edits the text display through the controllers.
 * Calc also takes values from the table-view notifications, and every full display update reposts
 * the value as "TableViewUpdateCellValueNotification". The keypad window never takes activation,
 * places itself next to a given window, and fades out before it really closes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MuxCalc
{
    // == Data set of Calculator Model
    //
    public class Calc
    {
        /// <summary>
        /// Left operand; OnChangeValue also stores a value chosen from the table view here.
        /// </summary>
        public double operandX { get; set; }
        private string _operatr;
        public double operandY { get; set; }
        /// <summary>
        /// Setting the operator also writes it to the operator label, so assigning "" clears the
        /// label and opLabelCtrl must already be set.
        /// </summary>
        public string operatr { get { return _operatr; } set { _operatr = value; opLabelCtrl.UpdateDisplay(value); } }
        /// <summary>
        /// Current behaviour object; every keypad action goes to it, and states swap it through
        /// ChangeState.
        /// </summary>
        public CalcState calcState { get; set; }

        public TextFieldController textFieldCtrl { get; set; }
        public OperatorLableController opLabelCtrl { get; set; }

        public Calc(TextFieldController aTexFieldCtrl, OperatorLableController anOpLabelCtrl)
        {
            this.textFieldCtrl = aTexFieldCtrl;
            this.opLabelCtrl = anOpLabelCtrl;
            // Both controllers must be assigned before Reset, because Reset sets operatr (label)
            // and calls UpdateDisplay (text field); it also sets a state before any notification
            // can arrive.
            this.Reset();

            // The three names must match the posting side's strings exactly, or the handlers never
            // run.
            NotificationCenter.NotificationCenterManager.Instance.AddObserver(
                new NotificationCenter.NotificationCenterManager.NotificationDelegate(this.CalcPadDidTypedNotification), Constants.kCalcPadDidTypedNotification);
            NotificationCenter.NotificationCenterManager.Instance.AddObserver(
                new NotificationCenter.NotificationCenterManager.NotificationDelegate(this.TableViewSelectionDidChangeNotificationEx), Constants.kTableViewSelectionDidChangeNotificationEx);
            NotificationCenter.NotificationCenterManager.Instance.AddObserver(
                new NotificationCenter.NotificationCenterManager.NotificationDelegate(this.TableViewCellDidTouchNotification), Constants.kTableViewCellDidTouchNotification);
        }

        // Calc handles notify observer pattern.
        //
        public void CalcPadDidTypedNotification(NotificationCenter.Notification notification)
        {
            // Any exception here, such as a missing "str" key, a null message or a parse failure
            // inside a controller, is swallowed and the press is dropped.
            try
            {
                // Only an exact Dictionary<String, String> payload is handled; any other message
                // type is ignored.
                if (notification.Message.GetType() == typeof(Dictionary<String, String>))
                {
                    String anInputString;

                    Dictionary<String, String> dict = (Dictionary<String, String>)notification.Message;
                    anInputString = dict["str"];

                    // A null or empty string counts as unknown; the null check short-circuits
                    // before Compare.
                    if (anInputString == null || String.Compare(anInputString, String.Empty) == 0)
                    {
                        calcState.OnTypedUnknown(this, anInputString);
                    }
                    // Single Char
                    //
                    else if (anInputString.Length == 1)
                    {
                        // IndexOf finds a one-character string only if it is in the set: "7" gives
                        // 7, while "x" gives -1.
                        if (Constants.kDigits.IndexOf(anInputString) != -1)
                        {
                            calcState.OnTypedDigit(this, anInputString);
                        }
                        else if (String.Compare(anInputString, Constants.kPeriod) == 0)
                        {
                            calcState.OnTypedPeriod(this, anInputString);
                        }
                        else if (Constants.kOperators.IndexOf(anInputString) != -1)
                        {
                            calcState.OnTypedOperator(this, anInputString);
                        }
                        else if (Constants.kEquals.IndexOf(anInputString) != -1)
                        {
                            // Both a carriage return and "=" evaluate; the = button's tag is "\r".
                            calcState.OnTypedEqual(this, anInputString);
                        }
                        else if (String.Compare(anInputString, Constants.kDelete) == 0)
                        {
                            calcState.OnTypedDelete(this, anInputString);
                        }
                        else if (String.Compare(anInputString, Constants.kClearAll, true) == 0)
                        {
                            // Letters match case-insensitively, so "c" and "C" both clear
                            // everything.
                            calcState.OnTypedClearAll(this, anInputString);
                        }
                        else if (String.Compare(anInputString, Constants.kInvSign, true) == 0)
                        {
                            calcState.OnTypedInvertSign(this, anInputString);
                        }
                        else if (String.Compare(anInputString, Constants.kReset, true) == 0)
                        {
                            calcState.OnTypedReset(this, anInputString);
                        }
                        else
                        {
                            calcState.OnTypedUnknown(this, anInputString);
                        }
                    }
                    else
                    {
                        // Longer strings are never split into characters; the whole string counts
                        // as unknown.
                        calcState.OnTypedUnknown(this, anInputString);
                    }
                }
            }
            catch(Exception)
            {
            }
        }
        /// <summary>
        /// A table-view selection sends a double under "val", and the state's OnChangeValue takes
        /// it as the new value.
        /// </summary>
        public void TableViewSelectionDidChangeNotificationEx(NotificationCenter.Notification notification)
        {
            try
            {
                if (notification.Message.GetType() == typeof(Dictionary<string, double>))
                {
                    Dictionary<String, Double> dict = (Dictionary<String, Double>)notification.Message;
                    calcState.OnChangeValue(this, dict["val"]);
                }
            }
            catch(Exception)
            {
            }
        }
        /// <summary>
        /// A touched cell's value goes to OnAddValue; the base state does nothing with it.
        /// </summary>
        public void TableViewCellDidTouchNotification(NotificationCenter.Notification notification)
        {
            try
            {
                if (notification.Message.GetType() == typeof(Dictionary<string, double>))
                {
                    Dictionary<String, Double> dict = (Dictionary<String, Double>)notification.Message;
                    calcState.OnAddValue(this, dict["val"]);
                }
            }
            catch(Exception)
            {
            }
        }

        // == Model Controller
        //
        public void ChangeState(CalcState state)
        {
            // Only the reference changes; no entry or exit step runs, so the new state starts with
            // the operands and display as they are.
            this.calcState = state;
        }
        public void Reset()
        {
            // Clears both operands and the operator, returns to DigitsXState, and shows 0, which
            // also posts 0 to the table view.
            this.operandX = this.operandY = 0;
            this.operatr = "";
            this.ChangeState(DigitsXState.SharedCalcState());
            this.UpdateDisplay(0);
        }
        public Double Calculate()
        {
            Double rlt = 0;
            try
            {
                switch (Constants.kOperators.IndexOf(operatr))
                {
                    case 0:
                    default:
                        rlt = this.operandX + this.operandY;
                        break;
                    case 1:
                        rlt = this.operandX - this.operandY;
                        break;
                    case 2:
                        rlt = this.operandX * this.operandY;
                        break;
                    case 3:
                        // Double division does not throw: 5 / 0 gives positive infinity and 0 / 0
                        // gives NaN.
                        rlt = this.operandX / this.operandY;
                        break;
                }
            }
            catch(Exception)
            {
            }
            return rlt;
        }

        /// <summary>
        /// Shows the value in the text field, then posts it under "val", so every full refresh
        /// reaches listeners of the cell-update notification.
        /// </summary>
        public void UpdateDisplay(Double val)
        {
            this.textFieldCtrl.UpdateDisplay(val);

            Dictionary<String, Double> dict = new Dictionary<String, Double>();
            try
            {
                dict.Add("val", val);
            }
            catch(Exception)
            {

            }

            NotificationCenter.Notification notification = new NotificationCenter.Notification(this, dict);
            NotificationCenter.NotificationCenterManager.Instance.PostNotification(Constants.kTableViewUpdateCellValueNotification, notification);
        }

    };


    public static class TextFieldExt
    {
        /// <summary>
        /// Reads an exact "0" as empty so the first typed digit replaces it: "0" then "5" gives
        /// "5", not "05"; "0.5" is returned as is.
        /// </summary>
        public static String TextEx(this TextBlock textBlock)
        {
            return (string.Compare(textBlock.Text, "0") == 0 ? String.Empty : textBlock.Text);
        }
        /// <summary>
        /// Empty input shows the "0" placeholder instead of blank; str must not be null, since its
        /// Length is read directly.
        /// </summary>
        public static void SetTextEx(this TextBlock textBlock, String str)
        {
            if (str.Length > 0)
            {
                textBlock.Text = str;
            }
            else
            {
                textBlock.Text = "0";
            }
        }
    }


    // == View Controller Calc Screen
    //
    public partial class KeypadWindow : Window
    {
        /// <summary>
        /// False until the fade-out storyboard completes; Window_Closing cancels every close while
        /// it is false.
        /// </summary>
        private bool closeCompleted;

        /// <summary>
        /// Index of the window's extended-style value, and the style bit that stops a click from
        /// activating the window.
        /// </summary>
        const int GWL_EXSTYLE = (-20);
        const int WS_EX_NOACTIVATE = 0x08000000;

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        extern static IntPtr SetWindowLong(
            IntPtr hWnd,
            int nIndex,
            int dwNewLong);

        [System.Runtime.InteropServices.DllImport("user32.dll",
            EntryPoint = "GetWindowLong")]
        extern static int GetWindowLong(
        IntPtr hWnd,
        int nIndex);

        /// <summary>
        /// The native handle exists only from here on, so the style can be changed now; ORing with
        /// the current value keeps the other bits. With no-activate set, clicking a button leaves
        /// activation with the main window.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            var helper = new System.Windows.Interop.WindowInteropHelper(this);
            SetWindowLong(helper.Handle, GWL_EXSTYLE,
                GetWindowLong(helper.Handle, GWL_EXSTYLE) | WS_EX_NOACTIVATE);
        }

        public KeypadWindow()
        {
            // InitializeComponent creates the named buttons, so it must run before their tags are
            // set; each tag is the exact one-character string that btn_Click posts and Calc
            // matches.
            InitializeComponent();

            // TAG setting
            //
            // https://blogs.msdn.microsoft.com/dsui/2015/01/21/c-basic-wpf-tag-property/
            //
            this.btn0.Tag = Constants.kDigits.Substring(0, 1);
            this.btn1.Tag = Constants.kDigits.Substring(1, 1);
            this.btn2.Tag = Constants.kDigits.Substring(2, 1);
            this.btn3.Tag = Constants.kDigits.Substring(3, 1);
            this.btn4.Tag = Constants.kDigits.Substring(4, 1);
            this.btn5.Tag = Constants.kDigits.Substring(5, 1);
            this.btn6.Tag = Constants.kDigits.Substring(6, 1);
            this.btn7.Tag = Constants.kDigits.Substring(7, 1);
            this.btn8.Tag = Constants.kDigits.Substring(8, 1);
            this.btn9.Tag = Constants.kDigits.Substring(9, 1);
            this.btnPrd.Tag = Constants.kPeriod.Substring(0, 1);
            this.btnPls.Tag = Constants.kOperators.Substring(0, 1);
            this.btnMns.Tag = Constants.kOperators.Substring(1, 1);
            this.btnMlt.Tag = Constants.kOperators.Substring(2, 1);
            this.btnDiv.Tag = Constants.kOperators.Substring(3, 1);
            // The = button sends "\r", the first character of "\r=".
            this.btnEq.Tag = Constants.kEquals.Substring(0, 1);
            this.btnDel.Tag = Constants.kDelete.Substring(0, 1);
            this.btnCA.Tag = Constants.kClearAll.Substring(0, 1);
            this.btnInv.Tag = Constants.kInvSign.Substring(0, 1);
            this.btnRst.Tag = Constants.kReset.Substring(0, 1);
        }

        private void keypadWnd_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The first close is cancelled and the fade starts, and the hidden notice is posted at
        /// once, not when the fade ends. A close during the fade restarts it and posts again. After
        /// FormFadeOut_Completed sets closeCompleted and closes, this handler lets the close
        /// through.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!closeCompleted)
            {
                ((System.Windows.Media.Animation.Storyboard)Resources["FormFadeOut"]).Begin(this);
                e.Cancel = true;
                NotificationCenter.NotificationCenterManager.Instance.PostNotification(Constants.kKeypadBecomeInvisibleNotification);
            }
        }
        private void FormFadeOut_Completed(object sender, EventArgs e)
        {
            closeCompleted = true;
            this.Close();
        }
        /// <summary>
        /// Places the keypad against wnd before showing it, then announces that it is visible.
        /// </summary>
        public void Show(Window wnd)
        {
            AdjustLocation(wnd);
            this.Show();
            NotificationCenter.NotificationCenterManager.Instance.PostNotification(Constants.kKeypadBecomeVisibleNotification);
        }
        /// <summary>
        /// Centres the keypad horizontally on wnd, 10 units below it. If its bottom would pass the
        /// screen's bottom, turned from device pixels into units, it goes 10 units above instead.
        /// Example: wnd Top 400 and Height 300 put the keypad at Top 710. Its bottom at 960 passes
        /// a 768 screen, so Top becomes 400 − 250 − 10 = 140.
        /// </summary>
        public void AdjustLocation(Window wnd)
        {
            var screen = WpfScreen.GetScreenFrom(this);
            var bottom = screen.DeviceBounds.Bottom / System.Windows.Media.VisualTreeHelper.GetDpi(this).DpiScaleY;
            this.Left = wnd.Left + (wnd.Width - this.Width) / 2;
            this.Top = wnd.Top + wnd.Height + Constants.kKeypadOffset;
            if (bottom < this.Top + this.Height)
            {
                this.Top = wnd.Top - this.Height - Constants.kKeypadOffset;
            }

            // BeginInvoke queues DelayedSaving on the dispatcher, so it runs after the current
            // work and not inside this call.
            if (wnd.GetType() == typeof(MainWindow))
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    ((MainWindow)wnd).DelayedSaving();
                }));
            }
        }

        /// <summary>
        /// Only an exact Button with a string Tag posts; the tag goes out under "str", which is
        /// what Calc's handler reads.
        /// </summary>
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            if (sender.GetType() == typeof(Button))
            {
                var aBtn = sender as Button;
                var tagObj = aBtn.Tag;
                if (tagObj.GetType() == typeof(String))
                {
                    var str = tagObj as String;

                    Dictionary<String, String> dict = new Dictionary<String, String>();
                    dict.Add("str", str);

                    NotificationCenter.Notification notification = new NotificationCenter.Notification(this, dict);
                    NotificationCenter.NotificationCenterManager.Instance.PostNotification(Constants.kCalcPadDidTypedNotification, notification);
                }
            }
        }
        private void keypadWnd_Activated(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Passes key presses to MainWindow.Window_KeyDown, but only when the application's main
        /// window is exactly a MainWindow.
        /// </summary>
        private void keypadWnd_KeyDown(object sender, KeyEventArgs e)
        {
            Window wnd = System.Windows.Application.Current.MainWindow;
            if(wnd.GetType() == typeof(MainWindow))
            {
                ((MainWindow)wnd).Window_KeyDown(sender, e);
            }
        }
    }

    /// <summary>
    /// Every member is empty. Derived controllers hide these with new rather than overriding them,
    /// so a call through a DisplayController reference runs these no-ops, and ValueFromDisplay then
    /// returns 0.
    /// </summary>
    public class DisplayController
    {
        protected DisplayController()
        {
        }

        public void UpdateDisplay(Double val)
        {
        }
        public void ClearDisplay()
        {
        }
        public void AddDigitToDisplay(String str)
        {
        }
        public void AddPeriodToDisplay(String str)
        {
        }
        public void RemoveLastDigitFromDisplay()
        {
        }
        public Double ValueFromDisplay()
        {
            return 0;
        }
        public void InvertSign()
        {
        }
    };

    public class TextFieldController : DisplayController
    {
        private TextBlock target { get; set; }
        public TextFieldController(TextBlock obj)
        {
            target = obj;
        }
        /// <summary>
        /// Formats with double.ToString; SetTextEx would turn an empty result into "0".
        /// </summary>
        new public void UpdateDisplay(Double val)
        {
            target.SetTextEx(val.ToString());
        }
        new public void ClearDisplay()
        {
            // Clears to the "0" placeholder, not to blank text.
            target.SetTextEx("");
        }
        /// <summary>
        /// Appends with "0" read as empty, so the first digit replaces it. Once the text reaches 12
        /// characters, counting sign and period, further digits are dropped: "-12345678.9" has 11,
        /// so one more digit fits.
        /// </summary>
        new public void AddDigitToDisplay(String aStr)
        {
            var str = String.Copy(target.TextEx());
            if (str.Length < Constants.kMaxDigits) // avoid over flow
            {
                str += aStr;
            }
            target.SetTextEx(str);
        }
        new public void AddPeriodToDisplay(String aStr)
        {
            // Types the current culture's decimal separator, the one Double.Parse and ToString
            // use here. Reads the raw Text, not TextEx, so a period after the placeholder gives
            // "0." ("0," where the separator is a comma); a second period is ignored.
            var sep = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
            var str = String.Copy(target.Text);
            if (str.IndexOf(sep) < 0)
            {
                str += sep;
            }
            target.SetTextEx(str);
        }
        /// <summary>
        /// Removes the last character and shows "0" when nothing or only a sign is left. Example:
        /// "-7" becomes "-", then "0"; "3" becomes "", then "0".
        /// </summary>
        new public void RemoveLastDigitFromDisplay()
        {
            var str = String.Empty;
            try
            {
                var len = target.Text.Length;
                if (len > 0)
                {
                    str = target.Text.Remove(len - 1, 1);
                }
                if (str == Constants.kNegativePrefix)
                {
                    target.SetTextEx("");
                }
                else
                {
                    target.SetTextEx(str);
                }
            }
            catch(Exception)
            {
            }
        }
        new public Double ValueFromDisplay()
        {
            // Double.Parse throws on text it cannot read, and the caller gets that exception.
            return Double.Parse(target.Text);
        }
        /// <summary>
        /// Round-trips through double, so the typed form is lost: "2.50" becomes "-2.5".
        /// </summary>
        new public void InvertSign()
        {
            var val = Double.Parse(target.Text);
            val *= -1;
            var str = val.ToString();
            target.SetTextEx(str);
        }
    }

    /// <summary>
    /// Same operations written straight to Text, with no 12-character limit and no placeholder
    /// handling, so adding "5" to "0" gives "05"; only deletion goes through SetTextEx.
    /// </summary>
    public class CustomCellController : DisplayController
    {
        private TextBlock target { get; set; }

        public CustomCellController(TextBlock obj)
        {
            target = obj;
        }
        new public void UpdateDisplay(Double val)
        {
            target.Text = val.ToString();
        }
        /// <summary>
        /// Clearing shows "0" through UpdateDisplay rather than the empty placeholder path.
        /// </summary>
        new public void ClearDisplay()
        {
            this.UpdateDisplay(0);
        }
        new public void AddDigitToDisplay(String aStr)
        {
            var str = String.Copy(target.Text);
            str += aStr;
            target.Text = str;
        }
        new public void AddPeriodToDisplay(String aStr)
        {
            var str = String.Copy(target.Text);
            if (str.IndexOf(Constants.kPeriod) < 0)
            {
                str += aStr;
            }
            target.Text = str;
        }
        new public void RemoveLastDigitFromDisplay()
        {
            var str = String.Empty;
            try
            {
                var len = target.Text.Length;
                if (len > 0)
                {
                    str = target.Text.Remove(len - 1, 1);
                }
                if (str == Constants.kNegativePrefix)
                {
                    target.SetTextEx("");
                }
                else
                {
                    target.SetTextEx(str);
                }
            }
            catch(Exception)
            {
            }
        }
        new public Double ValueFromDisplay()
        {
            return Double.Parse(target.Text);
        }
        new public void InvertSign()
        {
            var val = Double.Parse(target.Text);
            val = val * (-1);
            var str = val.ToString();
            target.Text = str;
        }
    }

    /// <summary>
    /// Shows the operator string as given; its UpdateDisplay takes a string, and Calc's operatr
    /// setter drives it.
    /// </summary>
    public class OperatorLableController : DisplayController
    {
        private TextBlock target { get; set; }
        public OperatorLableController(TextBlock obj)
        {
            target = obj;
        }
        new public void UpdateDisplay(String str)
        {
            target.Text = str;
        }
        new public void ClearDisplay()
        {
            this.UpdateDisplay("");
        }
    }
}
