/*
 * Drives the calculator's main window: it restores its position from user settings, extends the
 * native system menu, turns key presses into characters posted as notifications for the
 * calculation engine, and shows the list of stored values held in objectContainer. Most
 * interaction goes through NotificationCenterManager: UI handlers post dictionaries keyed "str" or
 * "val", and the window observes notifications to update cells, choose a reset mode and switch the
 * keypad toggle. Calc, the display controllers and ObjectsContainer are created in Window_Loaded,
 * so handlers that use them assume loading has finished. Stored values are saved on deactivation
 * and close; position and keypad visibility go to Settings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using System.Runtime.InteropServices;


using NotificationCenter;


namespace MuxCalc
{
    /// <summary>
    /// MainPad.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        // custom system menu
        public const int WM_SYSCOMMAND = 0x0112;
        /// <summary>
        /// Win32 menu flags passed to InsertMenu: a separator item, a position-based index, and a
        /// plain text item.
        /// </summary>
        public const int MF_SEPARATOR = 0x00000800;
        public const int MF_BYPOSITION = 0x00000400;
        public const int MF_STRING = 0x00000000;
        /// <summary>
        /// Command IDs for the added system-menu items; WndProc matches them against the wParam of
        /// WM_SYSCOMMAND, so they must stay distinct from each other.
        /// </summary>
        public const int _AboutSysMenuID = 1001;
        public const int _ClearAllSysMenuID = 1051;
        public const int _ResetSysMenuID = 1052;
        public const int _InvertSysMenuID = 1053;
        
        /// <summary>
        /// Static so the static WndProc can reach it; it is null until the About item is first
        /// chosen.
        /// </summary>
        private static AboutWindow wnd ;

        /// <summary>
        /// A new interop helper is created on every read; the handle is nonzero only after the
        /// native window exists, which is why the system-menu setup waits for Window_Loaded.
        /// </summary>
        public IntPtr Handle
        {
            get { return new System.Windows.Interop.WindowInteropHelper(this).Handle; }
        }

        //- 仮想キーボード
        private KeypadWindow keypad;

        //- テキストフィールドへの表示管理
        public TextFieldController textFieldCtrl;

        //- 現在の演算子の表示管理
        public OperatorLableController opLabelCtrl;


        //- 計算エンジン
        public Calc calc;

        public ObjectsContainer objectContainer;

        /// <summary>
        /// Only position and keypad state are set up here; the calculator engine, the controllers
        /// and the stored values are created later in Window_Loaded.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

			//- 保存したウィンドウの位置を復元
			Left = Properties.Settings.Default.mainWindow_left;
			// Position is restored before the keypad is shown, so the keypad opens next to the
			// restored location rather than the XAML default.
			Top = Properties.Settings.Default.mainWindow_top;

			//- 通知受付
			NotificationCenterManager.Instance.AddObserver(KeypadBecomeVisibleNotification, Constants.kKeypadBecomeVisibleNotification);
			// Both observers are registered before the keypad is created and shown, so the toggle
			// button's Tag can follow keypad visibility from the start.
			NotificationCenterManager.Instance.AddObserver(KeypadBecomeInvisibleNotification, Constants.kKeypadBecomeInvisibleNotification);

			//- 仮想キーボードを開く
			keypad = new KeypadWindow();
			// A keypad instance is always created even when hidden, because the close, move,
			// toggle and save handlers all call methods on keypad.
			if(Properties.Settings.Default.keypad_visible)
			{
				keypad.Show(this);
			}
        }

		[DllImport("user32.dll", EntryPoint = "GetKeyboardState")]
		public static extern bool GetKeyboardState(byte[] lpKeyState);

		public enum MapType : uint
		{
			MAPVK_VK_TO_VSC = 0x0,
			MAPVK_VSC_TO_VK = 0x1,
			MAPVK_VK_TO_CHAR = 0x2,
			MAPVK_VSC_TO_VK_EX = 0x3,
		}

		[DllImport("user32.dll")]
		public static extern uint MapVirtualKey(uint uCode, MapType uMapType);

		[DllImport("user32.dll")]
		public static extern int ToUnicode(uint wVirtKey, uint wScanCode, byte[] lpKeyState, [Out, MarshalAs(UnmanagedType.LPWStr, SizeConst = 64)]
					System.Text.StringBuilder pwszBuff, int cchBuff, uint wFlags);

        // system menu
        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        private static extern bool InsertMenu(IntPtr hMenu, int wPosition, int wFlags, int wIDNewItem, string lpNewItem);

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // system menu
            IntPtr hMenu = GetSystemMenu(this.Handle, false);
            // Items are inserted by position, so indexes 5 to 9 place a separator followed by four
            // custom commands at those slots in the existing system menu.
            InsertMenu(hMenu, 5, MF_BYPOSITION | MF_SEPARATOR, 0, string.Empty); // [-]

            InsertMenu(hMenu, 6, MF_BYPOSITION, _AboutSysMenuID, Properties.LocalizedStrings.menuItemForAbout);
            InsertMenu(hMenu, 7, MF_BYPOSITION, _ClearAllSysMenuID, Properties.LocalizedStrings.menuItemForClearAll);
            InsertMenu(hMenu, 8, MF_BYPOSITION, _ResetSysMenuID, Properties.LocalizedStrings.menuItemForReset);
            InsertMenu(hMenu, 9, MF_BYPOSITION, _InvertSysMenuID, Properties.LocalizedStrings.menuItemForInvert);

            var source = System.Windows.Interop.HwndSource.FromHwnd(Handle);
            // The hook lets WndProc see WM_SYSCOMMAND messages, which is how clicks on the added
            // system-menu items reach this code.
            source.AddHook(new System.Windows.Interop.HwndSourceHook(WndProc));

            // keyboard shortcuts for context menus
            copyOnCalcFieldCommand.InputGestures.Add(new KeyGesture(System.Windows.Input.Key.C, ModifierKeys.Control));
            pasteOnCalcFieldCommand.InputGestures.Add(new KeyGesture(System.Windows.Input.Key.V, ModifierKeys.Control));

            //- テキストフィールドへの表示管理
            textFieldCtrl = new TextFieldController(calcField);

            //- 現在の演算子の表示管理
            opLabelCtrl = new OperatorLableController(opLabel);

            //- 計算エンジン
            calc = new Calc(textFieldCtrl, opLabelCtrl);

            // When Load yields null, an empty container is used instead, so objectContainer is
            // never null after loading.
            objectContainer = ObjectsContainer.Load();
            if(objectContainer == null) { objectContainer = new ObjectsContainer(); }

            //- Table view
            listBox.DataContext = objectContainer.objects;

            //- 通知受付
            NotificationCenterManager.Instance.AddObserver(TableViewUpdateCellValueNotification,  Constants.kTableViewUpdateCellValueNotification);
            // These observers are added here rather than in the constructor because their handlers
            // use objectContainer and calc, which exist only from this point on.
            NotificationCenterManager.Instance.AddObserver(SelectResetModeNotification,  Constants.kSelectResetModeNotification);

            //- 読み込んだ時に最後に保存したインデックスを選択
            listBox.SelectedIndex = objectContainer.index;
        }


        // system menu
        static IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Only messages whose wParam equals one of the custom IDs are acted on; every message
            // returns IntPtr.Zero.
            if (msg == WM_SYSCOMMAND)
            {
                switch (wParam.ToInt32())
                {
                    // The first time, wnd is null and Show throws; after the About window has been
                    // closed, WPF refuses to show it again and throws. In both cases the catch
                    // creates a fresh window and shows that.
                    case _AboutSysMenuID:
                        try
                        {
                            wnd.Show();
                            wnd.Activate();
                        }
                        catch (Exception)
                        {
                            wnd = new AboutWindow();
                            wnd.Show();
                        }

                        handled = true;
                        break;

                    case _ClearAllSysMenuID:
                        ObeyCommand(Constants.kClearAll);
                        break;

                    case _ResetSysMenuID:
                        ObeyCommand(Constants.kReset);
                        break;

                    case _InvertSysMenuID:
                        ObeyCommand(Constants.kInvSign);
                        break;

                    default:
                        break;
                }

            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Sends a command string through the same channel as typed keys, wrapped in a dictionary
        /// under "str" with a null sender, so system-menu and context-menu commands reach the
        /// engine like keypad input.
        /// </summary>
        private static void ObeyCommand(string str)
        {
            var dict = new Dictionary<string, string>();
            dict.Add("str", str);

            var noti = new Notification(null, dict);
            NotificationCenterManager.Instance.PostNotification(Constants.kCalcPadDidTypedNotification, noti);
        }

        // keyboard shortcuts
        public static RoutedCommand copyOnCalcFieldCommand = new RoutedCommand();
        public static RoutedCommand pasteOnCalcFieldCommand = new RoutedCommand();

        private void copyOnCalcFieldCommandHandler(object sender, RoutedEventArgs e)
        {
            // Passing true asks the clipboard to keep the text after the application exits.
            Clipboard.SetDataObject(calcField.Text , true);
        }

        private void pasteOnCalcFieldCommandHandler(object sender, RoutedEventArgs e)
        {
            try{
                // The text is parsed before calc.Reset runs, so clipboard content that is not a
                // number throws first and leaves the calculator unchanged.
                var val = double.Parse(Clipboard.GetText());
                calc.Reset();
                calc.UpdateDisplay(val);
            } catch (Exception) {
            }
        }
	    

        //- まず押されたキーの情報を取得して関係のあるなしを判別
        public void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Up and Down move focus to the list so it handles the arrow keys, and processing then
            // carries on to the character check.
            if(e.Key == Key.Up || e.Key == Key.Down)
            {
                listBox.Focus();
            }

            // A press of Ctrl on its own is ignored so that it is not translated into a character.
            if(e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl)
            {
                return;
            }

            //- WPFのキーイベントから通常のchar型へ
            var ch = GetCharFromKey(e.Key);
            // A zero result means the key produced no character, so the event is left unhandled
            // for WPF; any other character is posted under "str" and the event is marked handled.
            if (ch != 0)
            {
                var str = String.Format("{0}", ch);

                var dict = new Dictionary<string, string>();
                dict.Add("str", str);

                var noti = new Notification(mainWindow, dict);
                NotificationCenterManager.Instance.PostNotification(Constants.kCalcPadDidTypedNotification, noti);

                e.Handled = true;
            }
        }
        
        // PCで1キー入力を文字に変換する
        public static char GetCharFromKey(Key key)
        {
            // Translates a WPF Key into the character the current keyboard layout and modifier
            // state produce, or '\0' when there is none.
            char ch = '\0';

            int virtualKey = System.Windows.Input.KeyInterop.VirtualKeyFromKey(key);
            byte[] keyboardState = new byte[256];
            // The live state of all 256 virtual keys is read so that ToUnicode honours Shift and
            // other modifiers, for example Shift with 8 on a US layout giving '*'.
            GetKeyboardState(keyboardState);

            uint scanCode = MapVirtualKey((uint)virtualKey, MapType.MAPVK_VK_TO_VSC);
            StringBuilder stringBuilder = new StringBuilder(2);

            // ToUnicode returns the number of characters written: 1 gives one character, -1
            // signals a dead key, 0 means nothing was produced, and larger counts keep only the
            // first character of the buffer, whose capacity is 2.
            int result = ToUnicode((uint)virtualKey, scanCode, keyboardState, stringBuilder, stringBuilder.Capacity, 0);
            switch (result)
            {
                case 1:
                    {
                        ch = stringBuilder[0];
                        break;
                    }
                case -1:
                    break;
                case 0:
                    break;
                default:
                    {
                        ch = stringBuilder[0];
                        break;
                    }
            }
            return ch;
        }

		private void insertButton_Click(object sender, RoutedEventArgs e)
		{
            // Inserts only while the container holds fewer than kMaxCellCount cells; otherwise a
            // warning is shown and nothing changes.
            if (objectContainer.ObjectsCount() < Constants.kMaxCellCount)
            {
                // Calls InsertObject with 0.0 and 0.
                objectContainer.InsertObject(0.0, 0);
            }
            else {
                System.Windows.MessageBox.Show(
                    Properties.LocalizedStrings.messageForCannotInsertCell, 
                    Properties.LocalizedStrings.titleForCannotInsertCell, 
                    System.Windows.MessageBoxButton.OK, 
                    System.Windows.MessageBoxImage.Warning
                    );
                
            }
            
			// Focus returns to the list so that the arrow keys and typed input keep working after
			// the button click.
			listBox.Focus();
		}
		
		private void deleteButton_Click(object sender, RoutedEventArgs e)
		{
			var index = listBox.SelectedIndex;
			
			// Accepts only a selected index that lies between 0 and count minus 1, so it rejects
			// -1 (no selection) as well as indexes past the end.
			if(index >= 0 && index <= (objectContainer.ObjectsCount()-1) ){
				try{
                    objectContainer.RemoveObjectAtIndex(index);
                    // After a removal the first row is selected, so the selection never points
                    // past the shortened list.
                    listBox.SelectedIndex = 0;
				} catch (Exception){}
			}
            else {
                System.Windows.MessageBox.Show(
                    Properties.LocalizedStrings.messageForCannotDeleteCell, 
                    Properties.LocalizedStrings.titleForCannotDeleteCell, 
                    System.Windows.MessageBoxButton.OK, 
                    System.Windows.MessageBoxImage.Warning
                    );
            }
			
            listBox.Focus();
		}
		
		/// <summary>
		/// Finds the number shown next to the clicked button by walking its parent Grid for Viewbox
		/// children that hold a TextBlock. The text is parsed with the invariant culture and posted
		/// under "val"; any unexpected layout or unparsable text is silently ignored.
		/// </summary>
		private void plusButton_Click(object sender, RoutedEventArgs e)
		{
            try{
                if(sender.GetType() == typeof(Button)){
                    var s = (Button)sender;

                    if( s.Parent.GetType() == typeof(Grid))
                    {
                        var grid = (Grid)s.Parent;
                        var children = grid.Children;
                        
                        // Every matching Viewbox in the grid posts its own notification, so a grid
                        // with two such children would send two values.
                        foreach(var child in children)
                        {
                            if(child.GetType() == typeof(Viewbox))
                            {
                                var view = (Viewbox)child;
                                if(view.Child.GetType() == typeof(TextBlock))
                                {
                                    var tb = (TextBlock)view.Child;

                                    //- 通知で送る
                        			var dict = new Dictionary<string, double>();
                        			dict.Add("val", double.Parse(tb.Text, System.Globalization.CultureInfo.InvariantCulture));
                        						
                        			var noti = new Notification(this, dict);
                        			NotificationCenterManager.Instance.PostNotification(Constants.kTableViewCellDidTouchNotification, noti);
                        		}
                            }
                        }
                    }
                }
            }
            catch (Exception) {}

            listBox.Focus();
        }
        
        
        //- 通知受付
        //- TableViewUpdateCellValueNotification
        public void TableViewUpdateCellValueNotification(Notification notification)
        {
            try{
                // Only a Dictionary<string, double> message is used; its "val" value is passed to
                // SetObject, and a missing key or a null message is swallowed by the catch.
                if(notification.Message.GetType() == typeof(Dictionary<string, double>)){
                    var dict = (Dictionary<string, double>)notification.Message;
                    
                    objectContainer.SetObject(dict["val"]);
                }
            }
            catch (Exception) {}
        }
        
        
        public void SelectResetModeNotification(Notification notification)
        {
            // Yes restores the defaults, No clears all cells, and Cancel or closing the box leaves
            // everything as it was; both active choices reset the calculator and select the first
            // row.
            var result = System.Windows.MessageBox.Show(
                            Properties.LocalizedStrings.messageForSelectResetMode, 
                            Properties.LocalizedStrings.titleForSelectResetMode, 
                            System.Windows.MessageBoxButton.YesNoCancel, 
                            System.Windows.MessageBoxImage.Question
                         );

            switch (result)
            {
                case System.Windows.MessageBoxResult.Yes:
                    calc.Reset();            
                    objectContainer.ReturnToDefault();
                    listBox.SelectedIndex = 0;
                    break;

                case System.Windows.MessageBoxResult.No:
                    calc.Reset();
                    objectContainer.ClearAll();
                    listBox.SelectedIndex = 0;
                    break;
                    
                default:
                    break;
            }
        }
        
        //- アプリケーション画面系通知
        //- /////////////////////////////////////////////////////////
        
        public void KeypadBecomeVisibleNotification(Notification notification)
        {
            // The Tag values "collapse" and "expand" record which direction the toggle button will
            // act in next.
            toggleButton.Tag = "collapse"; 
        }


		public void KeypadBecomeInvisibleNotification(Notification notification)
		{
            toggleButton.Tag = "expand";
		}


		//- TableViewSelectionDidChangeNotification
		private void listBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// A non-negative index is stored as the current cell; a cleared selection (-1) is put
			// back to the stored index, which raises this handler again with a valid index.
			if(sender.GetType() == typeof(ListBox)){
			    if(( sender as ListBox).SelectedIndex >= 0 ) {
			        objectContainer.index = (sender as ListBox).SelectedIndex;
               } else {
                   (sender as ListBox).SelectedIndex = objectContainer.index;
               }
               
                var dict = new Dictionary<string, double>();
                try{
                    // The selected cell's value is posted so listeners can show it, and the row is
                    // scrolled into view; an invalid index ends silently in the catch.
                    dict.Add("val", objectContainer.Object());

                    var noti = new Notification(this, dict);
                    NotificationCenterManager.Instance.PostNotification(Constants.kTableViewSelectionDidChangeNotificationEx, noti);
                    
                    listBox.ScrollIntoView(listBox.Items[ listBox.SelectedIndex ]);
                }catch(Exception){}
            }
		}

		// mainWindow
		private void mainWindow_Activated(object sender, EventArgs e)
		{

        }
        
		private void mainWindow_Deactivated(object sender, EventArgs e)
		{
            // Stored values are saved whenever the window loses focus, so they persist even if the
            // process ends without a normal close.
            ObjectsContainer.Save(objectContainer);
		}

        /// <summary>
        /// The keypad is closed first, then values are saved; position is saved only in the Normal
        /// state so that minimized or maximized coordinates are never stored.
        /// </summary>
        private void mainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            keypad.Close();

            ObjectsContainer.Save(objectContainer);

            if (WindowState == System.Windows.WindowState.Normal) { SaveDefault(); }
        }

		//- listBox
        private void listBox_Loaded(object sender, RoutedEventArgs e)
        {
            listBox.Focus();
        }




        private void clearAllMenuItem_Click(object sender, RoutedEventArgs e)
        {
            ObeyCommand(Constants.kClearAll);
        }

        private void resetMenuItem_Click(object sender, RoutedEventArgs e)
        {
            ObeyCommand(Constants.kReset);
        }

        private void invertMenuItem_Click(object sender, RoutedEventArgs e)
        {
            ObeyCommand(Constants.kInvSign);
        }

        private void copyOnCalcFieldMenuItem_Click(object sender, RoutedEventArgs e)
        {
            copyOnCalcFieldCommandHandler(sender, e);
        }

        private void pasteOnCalcFieldMenuItem_Click(object sender, RoutedEventArgs e)
        {
            pasteOnCalcFieldCommandHandler(sender, e);
        }

        private void copyOnListBoxMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (listBox.SelectedIndex >= 0)
            {
                try
                {
                    Clipboard.SetDataObject(objectContainer.ObjectAtIndex(listBox.SelectedIndex).ToString() , true);
                }
                catch (Exception) { }
            }
        }

        // キーパッドのウィンドウをメインウィンドウの動きに追従させる
        private void mainWindow_LocationChanged(object sender, EventArgs e)
        {
            // The keypad is repositioned whenever the main window moves, so it follows the main
            // window.
            keypad.AdjustLocation(this);
        }

        /// <summary>
        /// Uses the same Normal-state guard as closing before writing position and keypad state to
        /// settings.
        /// </summary>
        public void DelayedSaving()
        {
            if (WindowState == System.Windows.WindowState.Normal) { SaveDefault(); }
        }

        /// <summary>
        /// A hidden keypad is closed and replaced with a new instance, since a closed WPF window
        /// cannot be shown again; focus then returns to the list.
        /// </summary>
        private void toggleButton_Click(object sender, RoutedEventArgs e)
        {
            if (keypad.IsVisible)
            {
                keypad.Close();
            }
            else
            {
                keypad.Close();

                keypad = new KeypadWindow();
                keypad.Show(this);
            }
            listBox.Focus();
        }

        /// <summary>
        /// Writes Left, Top and the keypad visibility into the user-scoped settings, and Save
        /// stores them for the constructor to read on the next start.
        /// </summary>
        private void SaveDefault()
        {
			// 現在のウィンドウの位置を保存する。
			Properties.Settings.Default.mainWindow_left = this.Left;
			Properties.Settings.Default.mainWindow_top  = this.Top;

            // 仮想キーボードの開閉状態を保存にしておく。
            Properties.Settings.Default.keypad_visible = keypad.IsVisible;

			// 現在の設定を保存する。
			Properties.Settings.Default.Save();
			
        }
    }
}
