/*
 * Connects the window's buttons to the static Taskbar operations, passing the position text,
 * checkbox states and slider value; one handler opens a Control Panel file and one ends the
 * process.
 */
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
        public void SetPosition_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so comparing it with true turns an unset (null) box
            // into false.
            Taskbar.SetPosition(PositionBox.Text, RestartExplorerBox.IsChecked == true, SetAllBox.IsChecked == true);
        }

        public void SetSize_Click(object sender, RoutedEventArgs e)
        {
            // The cast truncates a fractional slider value toward zero; SetSize adds the result to
            // 32.
            Taskbar.SetSize((int)SizeSlider.Value);
        }

        public void UnlockTaskbar_Click(object sender, RoutedEventArgs e)
        {
            Taskbar.Unlock(true);
        }

        public void OpenTaskManager_Click(object sender, RoutedEventArgs e)
        {
            Taskbar.Unlock(false);
        }

        public void RunShell_Click(object sender, RoutedEventArgs e)
        {
            Taskbar.RunShell();
        }

        public void CreateBackup_Click(object sender, RoutedEventArgs e)
        {
            Taskbar.CreateBackup();
        }

        public void OpenControlSettings_Click(object sender, RoutedEventArgs e)
        {
            var p = new Process();
            p.StartInfo.FileName = "ncpa.cpl";
            // A .cpl file is not an executable, so the shell must open it.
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
