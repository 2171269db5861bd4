using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

// The runs go one at a time: Mono starting and waiting for several processes at once is not relied on.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests.Support
{
    /// <summary>
    /// Runs the plug-in as NX does, through NxHost: a copy of the built plug-in folder (startup/ and
    /// application/) in a fresh folder, a part, the menu actions and the answers a user gives; the
    /// saved part and what NxHost printed are the result.
    /// </summary>
    public sealed class NxHostRun
    {
        public static readonly string Root = FindRoot();

        public int ExitCode { get; private set; }

        public string Output { get; private set; }

        /// <summary>The run's own folder: startup/, application/, home/ and the part.</summary>
        public string Folder { get; private set; }

        /// <summary>The part saved after the actions (null when nothing was saved).</summary>
        public PartFile Saved { get; private set; }

        /// <summary>Runs NxHost on a copy of <paramref name="part"/> (a file under tests/Data, or a path).</summary>
        public static NxHostRun Start(string part, string actions, string answers = "", Action<string> prepare = null)
        {
            var run = new NxHostRun { Folder = Path.Combine(Path.GetTempPath(), "nxhost-" + Guid.NewGuid().ToString("N")) };
            Copy(Path.Combine(Root, "out", "startup"), Path.Combine(run.Folder, "startup"));
            Copy(Path.Combine(Root, "out", "application"), Path.Combine(run.Folder, "application"));
            Directory.CreateDirectory(Path.Combine(run.Folder, "home"));

            string source = File.Exists(part) ? part : Path.Combine(Root, "tests", "Data", part);
            string partPath = Path.Combine(run.Folder, "work", Path.GetFileName(source));
            Directory.CreateDirectory(Path.GetDirectoryName(partPath));
            File.Copy(source, partPath);
            string answersPath = Path.Combine(run.Folder, "answers.txt");
            File.WriteAllText(answersPath, answers);
            string savedPath = Path.Combine(run.Folder, "saved.prt");
            prepare?.Invoke(run.Folder);

            // NxHost's output goes to a file, not through pipes to this process; a run that writes a file
            // past 20 MB, or does not end within five minutes, is stopped: no run can hold the tests up.
            string outputPath = Path.Combine(run.Folder, "output.txt");
            var info = new ProcessStartInfo("/bin/sh", $"-c 'ulimit -f 40000; exec mono \"{Path.Combine(run.Folder, "startup", "NxHost.exe")}\" \"{partPath}\" {actions} --answers \"{answersPath}\" --save \"{savedPath}\" > \"{outputPath}\" 2>&1'")
            {
                UseShellExecute = false,
                WorkingDirectory = run.Folder,
            };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["HOME"] = Path.Combine(run.Folder, "home");
            info.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(run.Folder, "home", "data");
            info.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(run.Folder, "home", "config");

            using (var process = Process.Start(info))
            {
                if (!process.WaitForExit(300000))
                {
                    process.Kill();
                    process.WaitForExit();
                }

                run.ExitCode = process.ExitCode;
            }

            run.Output = File.ReadAllText(outputPath);
            if (File.Exists(savedPath))
            {
                run.Saved = new PartFile(savedPath);
            }

            return run;
        }

        private static void Copy(string from, string to)
        {
            foreach (var dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
            {
                Directory.CreateDirectory(dir.Replace(from, to));
            }

            Directory.CreateDirectory(to);
            foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                File.Copy(file, file.Replace(from, to), true);
            }
        }

        private static string FindRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "FenroRia.sln")))
            {
                dir = dir.Parent;
            }

            return dir?.FullName ?? throw new InvalidOperationException("FenroRia.sln not found above the tests");
        }
    }

    /// <summary>A saved stand-in part file: one object a line, "kind id key=value ...".</summary>
    public sealed class PartFile
    {
        public PartFile(string path)
        {
            Text = File.ReadAllText(path);
            Objects = Text.Split('\n').Where(l => l.Length > 0 && !l.StartsWith("#")).Select(Parse).ToList();
        }

        public string Text { get; }

        public List<Dictionary<string, string>> Objects { get; }

        /// <summary>The objects of a kind ("body", "sheet", "note" ...), optionally with a name.</summary>
        public IEnumerable<Dictionary<string, string>> Of(string kind, string name = null)
        {
            return Objects.Where(o => o["kind"] == kind && (name == null || Get(o, "name") == name));
        }

        /// <summary>A field or attribute of an object: "layer", "min", or an attribute title.</summary>
        public static string Get(Dictionary<string, string> obj, string key)
        {
            if (obj.TryGetValue(key, out var value))
            {
                return value;
            }

            return obj.FirstOrDefault(f => f.Key.StartsWith("@") && f.Key.Substring(f.Key.LastIndexOf(':') + 1) == key).Value;
        }

        private static Dictionary<string, string> Parse(string line)
        {
            var fields = line.TrimEnd('\r').Split('\t');
            var obj = new Dictionary<string, string> { ["kind"] = fields[0], ["id"] = fields.Length > 1 ? fields[1] : string.Empty };
            foreach (var field in fields.Skip(2))
            {
                int eq = field.IndexOf('=');
                if (eq > 0)
                {
                    obj[field.Substring(0, eq)] = Unescape(field.Substring(eq + 1));
                }
            }

            return obj;
        }

        private static string Unescape(string value)
        {
            return value.Replace("\\t", "\t").Replace("\\n", "\n").Replace("\\r", "\r").Replace("\\\\", "\\");
        }
    }
}
