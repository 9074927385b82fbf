/*
 * Exercises the Taskbar and TaskbarMultiDisplay entry points against the real registry and checks
 * which program each call starts. Each test seeds registry values through Write, calls one
 * operation, then reads the values back with Read. Started polls a started.log file in the working
 * directory to find the name of the launched program. The constructor sets that working directory
 * before any test body runs.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Threading;
using Xunit;

namespace TaskbarTool.Tests
{
    // One class, so the tests run one after another on the shared registry.
    public class TaskbarTests
    {
        private const string MigratedPath = @"SYSTEM\Setup\Upgrade\MigratedUserSettings\StuckRects3";

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own empty folder, and
        /// a started.log from an earlier test cannot satisfy Started.
        /// </summary>
        public TaskbarTests()
        {
            // A fresh folder, so the stand-ins in stubs/ on PATH answer, not the batch files beside the tool.
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            Environment.CurrentDirectory = dir;
        }

        #region Helpers
        /// <summary>
        /// CreateSubKey opens the key or creates it, so seeding works on a machine where the path
        /// does not exist yet.
        /// </summary>
        private static void Write(RegistryKey root, string path, byte[] bytes)
        {
            using (var key = root.CreateSubKey(path))
                key.SetValue(KeyData.ValueName, bytes, RegistryValueKind.Binary);
        }

        private static byte[] Read(RegistryKey root, string path)
        {
            using (var key = root.OpenSubKey(path))
                return (byte[])key.GetValue(KeyData.ValueName);
        }

        /// <summary>
        /// Waits until started.log exists and is non-empty, polling at most 100 times at 50 ms
        /// (about 5 seconds). It returns the trimmed text, or an empty string if the file never
        /// appears.
        /// </summary>
        private static string Started()
        {
            for (var i = 0; i < 100 && (!File.Exists("started.log") || new FileInfo("started.log").Length == 0); i++)
                Thread.Sleep(50);
            return File.Exists("started.log") ? File.ReadAllText("started.log").Trim() : "";
        }
        #endregion

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SetSize_WritesSizeByteAndRestartsExplorer(bool shellKey)
        {
            // Both keys start as 48 zero bytes, so any non-zero byte at offset 32 afterwards was
            // written by SetSize.
            Write(Registry.CurrentUser, KeyData.Path, new byte[48]);
            Write(Registry.CurrentUser, KeyData.MMPath, new byte[48]);
            // Passing false means no exception if the key is absent, so the shellKey=false case
            // runs with the shell key truly missing.
            Registry.CurrentUser.DeleteSubKeyTree(KeyData.ShellPackageShortPath, false);
            var shell = new byte[48];
            shell[12] = 2;
            if (shellKey)
                Write(Registry.CurrentUser, KeyData.ShellPackageShortPath, shell);

            Taskbar.SetSize(3);

            Assert.Equal(35, Read(Registry.CurrentUser, KeyData.Path)[32]);
            Assert.Equal(35, Read(Registry.CurrentUser, KeyData.MMPath)[32]);
            // The expected shell value is the seeded array with only offset 32 changed, so the
            // assertion also proves byte 12 was kept.
            shell[32] = 35;
            if (shellKey)
                Assert.Equal(shell, Read(Registry.CurrentUser, KeyData.ShellPackageShortPath));
            Assert.Equal("RestartExplorer.bat", Started());
        }

        [Theory]
        [InlineData(true, 0, "RestartExplorer.bat")]
        [InlineData(false, 1, "taskmgr.exe")]
        public void Unlock_ClearsTaskbarLockAllAndRestartsExplorer_OrOnlyOpensTaskManager(bool option, int lockAll, string started)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(KeyData.AdvancedPath))
                key.SetValue("TaskbarLockAll", 1);

            Taskbar.Unlock(option);

            // With option true the value must drop to 0 and Explorer restart. With false it stays
            // 1 and only taskmgr.exe starts.
            using (var key = Registry.CurrentUser.OpenSubKey(KeyData.AdvancedPath))
                Assert.Equal(lockAll, key.GetValue("TaskbarLockAll"));
            Assert.Equal(started, Started());
        }

        [Fact]
        public void RunShell_CopiesMigratedSettingsAndStartsExplorer()
        {
            var migrated = new byte[48];
            migrated[12] = 3;
            Write(Registry.LocalMachine, MigratedPath, migrated);
            Write(Registry.CurrentUser, KeyData.ShellPackageShortPath, new byte[48]);

            Taskbar.RunShell();

            // The whole 48-byte migrated value from LocalMachine must appear unchanged under
            // CurrentUser.
            Assert.Equal(migrated, Read(Registry.CurrentUser, KeyData.ShellPackageShortPath));
            Assert.Equal("explorer.exe", Started());
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void RunShell_WithoutMigratedSettings_KeepsShellValueAndStartsExplorer(bool shellKey)
        {
            // Removes both keys left by earlier tests, so RunShell runs without any migrated
            // settings.
            Registry.LocalMachine.DeleteSubKeyTree(KeyData.ShellPackagePath, false);
            Registry.CurrentUser.DeleteSubKeyTree(KeyData.ShellPackageShortPath, false);
            var shell = new byte[48];
            shell[12] = 2;
            if (shellKey)
                Write(Registry.CurrentUser, KeyData.ShellPackageShortPath, shell);

            Taskbar.RunShell();

            if (shellKey)
                Assert.Equal(shell, Read(Registry.CurrentUser, KeyData.ShellPackageShortPath));
            Assert.Equal("explorer.exe", Started());
        }

        [Fact]
        public void CreateBackup_StartsConfigBatch()
        {
            Taskbar.CreateBackup();

            Assert.Equal("config.bat", Started());
        }

        [Fact]
        public void MultiDisplaySet_WritesMMSettings()
        {
            Write(Registry.CurrentUser, KeyData.MMPath, new byte[48]);
            var bytes = new byte[48];
            bytes[24] = 1;

            TaskbarMultiDisplay.Set(bytes);

            Assert.Equal(bytes, Read(Registry.CurrentUser, KeyData.MMPath));
        }
    }
}
