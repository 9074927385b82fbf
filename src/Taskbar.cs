/*
 * Edits taskbar-related registry values and starts helper processes for MainWindow's buttons.
 * SetPosition and SetSize read the binary Settings value from the StuckRects3 and MMStuckRects3
 * paths, patch single bytes (position index at offsets 12 and 24, size at 32) and write the arrays
 * back. SetPosition also sets multi-monitor flags under Advanced and copies the patched bytes to
 * the Shell_Package_Migration keys. Explorer is then restarted through RestartExplorer.bat or sent
 * a window message. Every method is static and the class keeps no state; key paths come from
 * KeyData.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;

namespace TaskbarTool
{
    public class Taskbar
    {
        #region External DLLs
        [DllImport("User32.dll", SetLastError = true)]
        private static extern int SendMessage(uint hWnd, uint Msg, int wParam, string lParam);
        #endregion

        /// <summary>
        /// Every step runs inside one try, so an unknown pos, a missing key (null from OpenSubKey)
        /// or a denied write all end in the outer catch, which only shows a message box.
        /// </summary>
        public static void SetPosition(string pos, bool restartExplorer, bool setAll)
        {
            try
            {
                #region Vars
                int index;

                // The match is exact and case-sensitive: "Top" gives index 1, while "top" reaches
                // the default and throws.
                switch (pos)
                {
                    case "Left":
                        index = 0;
                        break;
                    case "Top":
                        index = 1;
                        break;
                    case "Right":
                        index = 2;
                        break;
                    case "Bottom":
                        index = 3;
                        break;
                    default:
                        throw new Exception();
                }
                #endregion

                #region Change Registry Values
                var key = Registry.CurrentUser.OpenSubKey(KeyData.Path, true);
                var value = (byte[])key.GetValue(KeyData.ValueName);
                value[12] = (byte)index;
                key.SetValue(KeyData.ValueName, value, RegistryValueKind.Binary);

                var mmKey = Registry.CurrentUser.OpenSubKey(KeyData.MMPath, true);
                var mmValue = (byte[])mmKey.GetValue("Settings");
                // In the MMStuckRects3 array the same index goes at offset 24 rather than 12.
                mmValue[24] = (byte)index;
                mmKey.SetValue("Settings", mmValue, RegistryValueKind.Binary);

                // setAll writes mode 2 and MMOldTaskbar 0; otherwise mmValue is written once more
                // through TaskbarMultiDisplay.Set, which ignores errors, and mode 1 and
                // MMOldTaskbar 1 are written.
                if (setAll)
                {
                    key = Registry.CurrentUser.OpenSubKey(KeyData.AdvancedPath, true);
                    key.SetValue("MMTaskbarEnabled", 1);
                    key.SetValue("MMTaskbarMode", 2);
                    key.SetValue("MMTaskbarMode2", 2);
                    key.SetValue("MMOldTaskbar", 0);
                    key.SetValue("MMTaskbarGlomLevel", 0);
                }
                else
                {
                    TaskbarMultiDisplay.Set(mmValue);

                    key = Registry.CurrentUser.OpenSubKey(KeyData.AdvancedPath, true);
                    key.SetValue("MMTaskbarEnabled", 1);
                    key.SetValue("MMTaskbarMode", 1);
                    key.SetValue("MMTaskbarMode2", 1);
                    key.SetValue("MMOldTaskbar", 1);
                    key.SetValue("MMTaskbarGlomLevel", 0);
                }
                #endregion

                #region Shell Section
                byte[] shellValue;
                // If any local-machine step throws, the catch repeats only the current-user copy,
                // so the position change still succeeds without write access to that hive.
                try
                {
                    var shellKey = Registry.LocalMachine.OpenSubKey(KeyData.ShellPackagePath, true);
                    var shellSubkey = shellKey.CreateSubKey(KeyData.ShortPath);
                    // The local-machine subkey receives the StuckRects3 array, which already holds
                    // the new index at offset 12.
                    shellSubkey.SetValue(KeyData.ValueName, value);
                    shellKey = Registry.CurrentUser.OpenSubKey(KeyData.ShellPackageShortPath, true);
                    shellValue = (byte[])shellKey.GetValue(KeyData.ValueName);
                    shellKey.SetValue(KeyData.ValueName, value);
                }
                catch (Exception)
                {
                    var shellKey = Registry.CurrentUser.OpenSubKey(KeyData.ShellPackageShortPath, true);
                    shellValue = (byte[])shellKey.GetValue(KeyData.ValueName);
                    shellKey.SetValue(KeyData.ValueName, value);
                }
                shellValue[12] = (byte)index;
                #endregion

                // RestartExplorer.bat is a relative name, so it must sit in the process working
                // directory.
                if (restartExplorer)
                {
                    var p = new Process();
                    p.StartInfo.FileName = "RestartExplorer.bat";
                    p.StartInfo.UseShellExecute = true;
                    p.Start();
                }
                else
                {
                    // If the SendMessage call throws, the change stays in the registry and the
                    // user is only asked to restart Explorer.
                    try { SendMessage(0xFFFF, 795, 0, null); } catch (Exception) { MessageBox.Show("Please restart Windows Explorer, " + "\n" + "just for safety.", "TaskbarTool", MessageBoxButton.OK, MessageBoxImage.Exclamation); }
                }
            }
            catch (Exception)
            {
                MessageBox.Show("An error has occured! No changes have been made. Please send your History.txt file as well as a short description to the devs.", "Error!", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }
        /// <summary>
        /// Unlike SetPosition there is no try here, so a missing key or value throws to the caller.
        /// The byte cast wraps in the default unchecked context: size 4 gives 36, size 230 gives
        /// 262, stored as 6.
        /// </summary>
        public static void SetSize(int size)
        {
            #region Set Registry Values
            var key = Registry.CurrentUser.OpenSubKey(KeyData.Path, true);
            var value = (byte[])key.GetValue(KeyData.ValueName);
            value[32] = (byte)(32 + size);
            key.SetValue(KeyData.ValueName, value, RegistryValueKind.Binary);

            var mmKey = Registry.CurrentUser.OpenSubKey(KeyData.MMPath, true);
            var mmValue = (byte[])mmKey.GetValue("Settings");
            mmValue[32] = (byte)(32 + size);
            mmKey.SetValue("Settings", mmValue, RegistryValueKind.Binary);

            var shellKey = Registry.CurrentUser.OpenSubKey(KeyData.ShellPackageShortPath, true);
            // This key is optional here: when it is absent only the two StuckRects values change.
            if (shellKey != null)
            {
                var shellValue = (byte[])shellKey.GetValue(KeyData.ValueName);
                shellValue[32] = (byte)(32 + size);
                // Without a kind, a byte array is still stored as a binary value.
                shellKey.SetValue(KeyData.ValueName, shellValue);
            }
            #endregion

            var p = new Process();
            p.StartInfo.FileName = "RestartExplorer.bat";
            p.StartInfo.UseShellExecute = true;
            p.Start();
        }
        /// <summary>
        /// true clears TaskbarLockAll and restarts Explorer, returning early; false only starts
        /// Task Manager.
        /// </summary>
        public static void Unlock(bool option)
        {
            if (option)
            {
                #region Set Registry Values
                var key = Registry.CurrentUser.OpenSubKey(KeyData.AdvancedPath, true);
                key.SetValue("TaskbarLockAll", 0);
                key.Close();
                #endregion

                var p = new Process();
                p.StartInfo.FileName = "RestartExplorer.bat";
                p.StartInfo.UseShellExecute = true;
                p.Start();
                return;
            }
            var taskManager = new Process();
            taskManager.StartInfo.FileName = "taskmgr.exe";
            taskManager.StartInfo.UseShellExecute = true;
            taskManager.Start();
        }

        #region Extra Functions
        /// <summary>
        /// Copies the local-machine Settings value into the current-user Shell_Package_Migration
        /// key and starts explorer.exe; if any step throws, the catch writes the current-user value
        /// back unchanged and still starts explorer.exe.
        /// </summary>
        public static void RunShell()
        {
            try
            {
                #region Set Registry Values
                var shellKey = Registry.LocalMachine.OpenSubKey(KeyData.ShellPackagePath, true);
                // CreateSubKey opens the subkey or creates an empty one; in the empty case
                // GetValue returns null.
                var shellSubkey = shellKey.CreateSubKey(KeyData.ShortPath);
                var shellValue = (byte[])shellSubkey.GetValue(KeyData.ValueName);
                shellKey = Registry.CurrentUser.OpenSubKey(KeyData.ShellPackageShortPath, true);
                shellKey.SetValue(KeyData.ValueName, shellValue);
                #endregion

                var p = new Process();
                p.StartInfo.FileName = "explorer.exe";
                p.StartInfo.UseShellExecute = true;
                p.Start();
            }
            catch (Exception)
            {
                var shellKey = Registry.CurrentUser.OpenSubKey(KeyData.ShellPackageShortPath, true);
                if (shellKey != null)
                {
                    var shellValue = (byte[])shellKey.GetValue(KeyData.ValueName);
                    shellKey.SetValue(KeyData.ValueName, shellValue);
                }

                var p = new Process();
                p.StartInfo.FileName = "explorer.exe";
                p.StartInfo.UseShellExecute = true;
                p.Start();
            }
        }

        /// <summary>
        /// Starts config.bat and returns at once without keeping or waiting on the process.
        /// </summary>
        public static void CreateBackup()
        {
            #region New Registry Using Native Backup
            Process.Start("config.bat");
            #endregion
        }
        #endregion
    }
}
