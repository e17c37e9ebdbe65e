/*
 * Shows the application's version details: on construction it reads the running executable's file
 * version info into a dependency property and makes it the grid's data context, so the XAML
 * bindings display its fields; the button closes the window.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Diagnostics;
using System.Windows.Forms;

namespace MuxCalc
{
    /// <summary>
    /// AboutWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class AboutWindow : Window
    {
        public static readonly DependencyProperty fileVersionInfoProperty =
        DependencyProperty.Register("FileVersionInfo", typeof(FileVersionInfo), typeof(AboutWindow),
        new UIPropertyMetadata((PropertyChangedCallback)null));

        public String name;
        public String version;
        public String copyright;
        public FileVersionInfo verInfo
        {
            get { return (FileVersionInfo)this.GetValue(fileVersionInfoProperty); }
            set { this.SetValue(fileVersionInfoProperty, value); }
        }

        public AboutWindow()
        {
            InitializeComponent();
            // Element 0 of the command-line arguments is the path of the running executable, so
            // the version info describes this program's own file.
            verInfo = FileVersionInfo.GetVersionInfo(System.Environment.GetCommandLineArgs()[0]);
            grid.DataContext = verInfo;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
