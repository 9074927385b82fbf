using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;

namespace TaskbarTool
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Methods executed by application
        public void OpenControlSettings_Click(object sender, RoutedEventArgs e)
        {
            var p = new Process();
            p.StartInfo.FileName = "ncpa.cpl";
            p.StartInfo.UseShellExecute = true;
            p.Start();
        }

        public void ExitButton_Click(object sender, RoutedEventArgs e)
        {
            System.Environment.Exit(0);
        }
        #endregion
    }
}
