/*
 * Registry key paths and the value name that Taskbar and TaskbarMultiDisplay open, resolved under
 * the current-user or local-machine hive.
 */
using Microsoft.Win32;

namespace TaskbarTool
{
    public class KeyData
    {
        public static readonly string Path = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\StuckRects3";
        /// <summary>
        /// Short names are single key names: ShortPath is created as a subkey under
        /// ShellPackagePath, and ShellPackageShortPath is opened directly under the current-user
        /// hive.
        /// </summary>
        public static readonly string ShortPath = @"StuckRects3";
        public static readonly string MMPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\MMStuckRects3";
        public static readonly string MMShortPath = @"MMStuckRects3";
        public static readonly string AdvancedPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Advanced";
        public static readonly string ShellPackagePath = @"SYSTEM\Setup\Upgrade\MigratedUserSettings";
        public static readonly string ShellPackageShortPath = @"Shell_Package_Migration";
        public static readonly string ValueName = "Settings";
    }
}
