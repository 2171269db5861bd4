/*
 * Checks that the setup form adds the plug-in folder to an install's custom_dirs.dat only once.
 * Each test builds a fresh install folder under the temp path, with a two-line custom_dirs.dat and
 * a per-user uninstall registry entry whose InstallLocation points to that folder; Dispose removes
 * both. RunAndPressOk opens the form in a message loop and, once the form is shown, clicks its
 * private OK button by reflection.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using SetupLibrary;
using Xunit;

namespace Tests.Setup
{
    /// <summary>The setup program's job: SetupForm adds the plug-in folder to an NX install's custom_dirs.dat.</summary>
    public class SetupFormTests : IDisposable
    {
        private const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\TestsNX";
        /// <summary>
        /// A new GUID in the folder name keeps each test instance's install folder apart.
        /// </summary>
        private readonly string nxRoot = Path.Combine(Path.GetTempPath(), "setup-nx-" + Guid.NewGuid().ToString("N"));
        private readonly string customDirs;

        public SetupFormTests()
        {
            Directory.CreateDirectory(Path.Combine(nxRoot, "UGII", "menus"));
            customDirs = Path.Combine(nxRoot, "UGII", "menus", "custom_dirs.dat");
            File.WriteAllLines(customDirs, new[] { "# NX custom folders", "/opt/other" });
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(UninstallKey))
            {
                key.SetValue("DisplayName", "Siemens NX Test");
                key.SetValue("Publisher", "Siemens");
                key.SetValue("InstallLocation", nxRoot);
            }
        }

        public void Dispose()
        {
            // Passing false means no exception is thrown if the key is already gone.
            Registry.CurrentUser.DeleteSubKeyTree(UninstallKey, false);
            Directory.Delete(nxRoot, true);
        }

        /// <summary>Runs the form as Program.Main does and presses OK once it has loaded.</summary>
        private static void RunAndPressOk(string installPath)
        {
            var form = new SetupForm { InstallPath = installPath };
            form.Shown += (s, e) =>
            {
                // The button is found by its private field name btOk, so renaming that field
                // breaks this helper.
                var ok = (Button)typeof(SetupForm).GetField("btOk", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                ok.PerformClick();
            };
            // Application.Run blocks until the form closes.
            Application.Run(form);
        }

        [Fact]
        public void OkAddsThePluginFolderOnce()
        {
            RunAndPressOk("/opt/plugin/");
            // The second run with the same path must not add a line, and the trailing slash is
            // dropped from the line that is written.
            RunAndPressOk("/opt/plugin/");

            string[] lines = File.ReadAllLines(customDirs);
            Assert.Equal(new[] { "# NX custom folders", "/opt/other", "/opt/plugin" }, lines);
        }

        [Fact]
        public void AlreadySetFolderIsLeftAlone()
        {
            File.AppendAllLines(customDirs, new[] { "/opt/plugin" });
            DateTime before = File.GetLastWriteTimeUtc(customDirs);

            RunAndPressOk("/opt/plugin");

            Assert.Equal(3, File.ReadAllLines(customDirs).Length);
            // The write time must be unchanged, which shows the file was not rewritten.
            Assert.Equal(before, File.GetLastWriteTimeUtc(customDirs));
        }
    }
}
