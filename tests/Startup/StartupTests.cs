/*
 * Runs the plug-in's startup and its small menu jobs through NxHostRun and checks the exit code
 * and the printed output. The tests cover startup registration listed with --list, settings edits
 * and the path-opening jobs, updating from a newer file in the update folder, and several small
 * dialogs. Lines splits the output into lines without trailing carriage returns, so tests can find
 * a line by its exact text and its position.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Tests.Support;
using Xunit;

namespace Tests.Startup
{
    /// <summary>FenroRia.MainClass.Startup as NX runs it, the right-click menu and the small menu jobs.</summary>
    public class StartupTests
    {
        private const string Part = "M001-P01.prt";

        [Fact]
        public void StartupRegistersTheActionsAndTheContextMenu()
        {
            // The actions argument names two @-prefixed entries plus --list; the output checked
            // below lists the registered actions and one line for each named entry.
            var run = NxHostRun.Start(Part, "@Modeling,@Assemblies.ComponentAssembly --list");

            Assert.Equal(0, run.ExitCode);
            // Startup ends with ServerEntrance; a failure before it shows a "Startup" box instead of returning.
            Assert.Equal(new[] { "Startup: 0" }, Lines(run).Where(l => l.StartsWith("Startup: ")));
            var actions = Regex.Match(run.Output, @"Actions \((\d+)\): (.*)");
            // Exactly 47 actions must be registered.
            Assert.Equal("47", actions.Groups[1].Value);
            // The action list is split on ", " exactly, so each name is compared whole.
            Assert.Contains("Mt_Create_Box", actions.Groups[2].Value.Split(new[] { ", " }, System.StringSplitOptions.None));
            Assert.Contains("Context-menu callbacks: 1", run.Output);
            var english = Regex.Match(run.Output, @"startup time is (\d+) milliseconds;");
            // The same millisecond count must appear in both startup-time messages.
            Assert.Contains("启动时间" + english.Groups[1].Value + "毫秒;", run.Output);
            Assert.Contains("@Modeling: [Mt_Edit_Electrode_EDM_Direction, -]", run.Output);
            Assert.Contains("@Assemblies.ComponentAssembly: []", run.Output);
        }

        /// <summary>Mt_System_Config saves an edit and its Cancel reloads the file; the paths open in Explorer.</summary>
        [Fact]
        public void SettingsAndPathJobs()
        {
            // Mt_System_Config runs twice: first with two edits saved and Ok, then with an edit
            // followed by Cancel. The settings check below shows Paths/A;Paths/B was kept and
            // Paths/C was not.
            var run = NxHostRun.Start(Part, "Mt_System_Config,Mt_System_Config,Mt_Open_Custom_Path,Mt_Open_Work_Path,Mt_Update_Lanrelor",
                "ConfigMain.grid=FastPath=Paths/A;Paths/B\nConfigMain.grid=UpdatePath=../update\nConfigMain.save=click\nConfigMain=Ok\n"
                + "ConfigMain.grid=FastPath=Paths/C\nConfigMain=Cancel\n"
                + "Please choose a shortcut path.Paths/B=click\n",
                folder =>
                {
                    // Only Paths/B is created, because it is the shortcut chosen in the answers.
                    Directory.CreateDirectory(Path.Combine(folder, "Paths", "B"));
                    Directory.CreateDirectory(Path.Combine(folder, "update"));
                    // The update folder gets a copy of the current plug-in, of the same version,
                    // so the update job reports it is the latest.
                    File.Copy(Path.Combine(folder, "startup", "FenroRia.dll"), Path.Combine(folder, "update", "FenroRia.dll"));
                });

            Assert.Equal(0, run.ExitCode);
            string settings = File.ReadAllText(Path.Combine(run.Folder, "application", "SystemConfig.xml"));
            Assert.Contains("<FastPath>Paths/A;Paths/B</FastPath>", settings);
            // Opening a path is seen as an explorer.exe line holding the full folder path.
            Assert.Contains("explorer.exe: " + Path.Combine(run.Folder, "Paths", "B"), run.Output);
            Assert.Contains("explorer.exe: " + Path.Combine(run.Folder, "work"), run.Output);
            Assert.Contains("Version 1.0.0.0 is the latest.", run.Output);
        }

        /// <summary>A newer plug-in in the update folder: the startup check asks (No keeps it), the menu updates.</summary>
        [Fact]
        public void UpdateFromANewerVersion()
        {
            var run = NxHostRun.Start(Part, "Mt_Update_Lanrelor", "Question=No\nQuestion=Yes\n", folder =>
            {
                string update = Path.Combine(folder, "update");
                Directory.CreateDirectory(update);
                // Any assembly of a higher version stands for the new release.
                File.Copy(Path.Combine(folder, "startup", "DocumentFormat.OpenXml.dll"), Path.Combine(update, "FenroRia.dll"));
                // This note is expected in the startup folder once the update has been applied.
                File.WriteAllText(Path.Combine(update, "notes.txt"), "2.20");
                string settings = Path.Combine(folder, "application", "SystemConfig.xml");
                // The update folder is set in the settings so that both the startup check and the
                // menu job look there.
                File.WriteAllText(settings, File.ReadAllText(settings).Replace("<UpdatePath></UpdatePath>", "<UpdatePath>../update</UpdatePath>"));
            });

            var lines = Lines(run);
            // The Startup line splits the output: before it is the startup check, after it is the
            // menu job.
            int started = lines.IndexOf("Startup: 0");
            Assert.Contains(lines.Take(started), l => l.StartsWith("Prompt: Found the latest version"));
            Assert.DoesNotContain("Prompt: Completed", lines.Take(started));
            // The first Question (No) comes during startup, so nothing completes there; the second
            // (Yes) comes with the menu job, whose completion is printed two lines after the
            // Startup line.
            Assert.Equal("Prompt: Completed", lines[started + 2]);
            Assert.Equal("2.20", File.ReadAllText(Path.Combine(run.Folder, "startup", "notes.txt")));
            // The replaced plug-in is kept beside the new one with an .old suffix.
            Assert.True(File.Exists(Path.Combine(run.Folder, "startup", "FenroRia.dll.old")));
        }

        /// <summary>Point pick and temporary text, the about box, the drawing template's buttons.</summary>
        [Fact]
        public void SmallUiJobs()
        {
            var run = NxHostRun.Start(Part, "Mt_Test_A,Mt_Test_B,Mt_Test_B,Mt_About_Ims,Mt_Drawing_Template,Mt_Reset_Resource_Files",
                "Point=1,2,3\nPoint=4,5,6.5\nDrawingTemplateDialog.buttondelect=click\nDrawingTemplateDialog.buttonadd=click\n"
                + "DrawingTemplateDialog.tree_controlLabels=select Label1\n");

            Assert.Equal(0, run.ExitCode);
            // The first point gives text with its X and Y at three decimals, at size 3.5.
            Assert.Contains("Temporary text \"X:1.000,Y:2.000\" at 1,2,3, size 3.5", run.Output);
            Assert.Contains("Temporary text \"asd\" at 4,5,6.5, size 12", run.Output);
            // The second Mt_Test_B has no point picked: drawing at no point fails and is shown.
            Assert.Contains("错误: ", run.Output);
            Assert.Contains("Form AboutBox: About the Software", run.Output);
            Assert.Contains("提示: 请选择要删除的节点", run.Output);
            // Selecting Label1 must find its tree node.
            Assert.DoesNotContain("no node Label1", run.Output);
            Assert.Contains("Prompt: OK", run.Output);
        }

        private static System.Collections.Generic.List<string> Lines(NxHostRun run)
        {
            // Splitting on \n and trimming \r handles both kinds of line ending.
            return run.Output.Split('\n').Select(l => l.TrimEnd('\r')).ToList();
        }
    }
}
