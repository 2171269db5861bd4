// Stand-in for the NX host program: it does NX's part for the plug-in. It loads FenroRia.dll from
// its own folder and calls FenroRia.MainClass.Startup() as NX does at launch, opens the part given,
// presses the named menu actions, saves the part if asked, and exits (non-zero on an error).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using NXOpen;
using NXOpen.StandIn;

namespace NxHost
{
    public static class Program
    {
        private const string Usage = "NxHost <part file> <menu action>[,<action>...] [--answers file] [--save file] [--list]\n"
            + "  an action written @Context opens the right-click menu in that context and lists its buttons;\n"
            + "  --list prints the menu actions and context-menu callbacks that Startup registered";

        [STAThread]
        public static int Main(string[] args)
        {
            string partFile = null, actions = null, answers = null, save = null;
            bool list = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--answers" && i + 1 < args.Length)
                {
                    answers = args[++i];
                }
                else if (args[i] == "--save" && i + 1 < args.Length)
                {
                    save = args[++i];
                }
                else if (args[i] == "--list")
                {
                    list = true;
                }
                else if (partFile == null)
                {
                    partFile = args[i];
                }
                else if (actions == null)
                {
                    actions = args[i];
                }
                else
                {
                    partFile = null;
                    break;
                }
            }

            if (partFile == null || actions == null)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }

            try
            {
                if (answers != null)
                {
                    Answers.Load(answers);
                }

                // The stand-ins of the system's own programs that the plug-in starts (explorer.exe) are
                // found beside NxHost, as Windows finds its own.
                Environment.SetEnvironmentVariable("PATH", AppDomain.CurrentDomain.BaseDirectory + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
                FormDriver.Start();
                var plugin = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FenroRia.dll"));
                var startup = plugin.GetType("FenroRia.MainClass", true).GetMethod("Startup", BindingFlags.Public | BindingFlags.Static);
                Console.WriteLine("Startup: " + startup.Invoke(null, null));
                var menus = UI.GetUI().MenuBarManager;
                if (list)
                {
                    Console.WriteLine($"Actions ({menus.StandInActionNames.Count}): " + string.Join(", ", menus.StandInActionNames));
                    Console.WriteLine("Context-menu callbacks: " + menus.StandInContextMenuCallbacks);
                }

                var part = Session.GetSession().Parts.OpenDisplay(partFile, out _);
                foreach (var action in actions.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (action.StartsWith("@", StringComparison.Ordinal))
                    {
                        Console.WriteLine(action + ": [" + string.Join(", ", menus.StandInOpenContextMenu(action.Substring(1)).StandInItems) + "]");
                    }
                    else
                    {
                        Console.WriteLine(action + ": " + menus.StandInPress(action));
                    }
                }

                FormDriver.Wait(TimeSpan.FromMinutes(2));
                if (save != null)
                {
                    var saved = Session.GetSession().Parts.Display ?? part;
                    saved.SaveAs(save);
                    Console.WriteLine("Saved: " + saved.FullPath);
                    SaveComponentParts(saved);
                }

                return 0;
            }
            catch (Exception ex)
            {
                while (ex is TargetInvocationException && ex.InnerException != null)
                {
                    ex = ex.InnerException;
                }

                Console.Error.WriteLine("NxHost: " + ex);
                return 1;
            }
        }

        /// <summary>As NX's Save does, the loaded parts of the assembly's components are saved too, each to its own file.</summary>
        private static void SaveComponentParts(BasePart assembly)
        {
            var loaded = Session.GetSession().Parts.Cast<BasePart>().ToList();
            foreach (var part in Model.ObjectsOf<NXOpen.Assemblies.Component>(assembly).Select(c => c.StandInPart).Where(p => p != assembly && loaded.Contains(p)).Distinct())
            {
                part.Save(BasePart.SaveComponents.True, BasePart.CloseAfterSave.False);
                SaveComponentParts(part);
            }
        }
    }
}
