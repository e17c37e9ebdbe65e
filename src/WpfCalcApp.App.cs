using System.Windows;

namespace MuxCalc
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {

    }
}
