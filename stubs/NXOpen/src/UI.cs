// Stand-in for the NX host API: the user interface. Message boxes print to standard output;
// what a user would pick or answer comes from NXOpen.StandIn.Answers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NXOpen.StandIn;

namespace NXOpen
{
    /// <summary>The session's user interface.</summary>
    public partial class UI
    {
        private static UI theUI;

        private UI()
        {
            NXMessageBox = new NXMessageBox();
            SelectionManager = new SelectionManager();
            MenuBarManager = new MenuBar.MenuBarManager();
        }

        public NXMessageBox NXMessageBox { get; }

        public SelectionManager SelectionManager { get; }

        public MenuBar.MenuBarManager MenuBarManager { get; }

        public static UI GetUI()
        {
            return theUI ?? (theUI = new UI());
        }

        /// <summary>Makes the dialog a dlx file describes. A bare file name is looked for in the
        /// application folder beside the startup folder (of the program, then of this dll).</summary>
        public BlockStyler.BlockDialog CreateDialog(string dlxFileName)
        {
            var candidates = new List<string> { dlxFileName };
            if (!Path.IsPathRooted(dlxFileName))
            {
                candidates.Add(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "application", dlxFileName));
                candidates.Add(Path.Combine(Path.GetDirectoryName(typeof(UI).Assembly.Location), "..", "application", dlxFileName));
            }

            var path = candidates.FirstOrDefault(File.Exists) ?? throw new NXException("Dialog file not found: " + dlxFileName);
            return BlockStyler.BlockDialog.Load(path);
        }
    }

    /// <summary>Prints "title: text"; a question takes the answer "Question=Yes|No" (Yes when none).</summary>
    public partial class NXMessageBox
    {
        public enum DialogType
        {
            Error,
            Information,
            Question,
            Warning
        }

        /// <summary>Returns 1 (Yes/OK), or 2 for a question answered No.</summary>
        public int Show(string title, DialogType type, string message)
        {
            Console.WriteLine($"{title}: {message}");
            if (type == DialogType.Question)
            {
                var answer = Answers.Take("Question");
                return answer != null && answer.StartsWith("n", StringComparison.OrdinalIgnoreCase) ? 2 : 1;
            }

            return 1;
        }
    }

    /// <summary>The objects the user selected before pressing a button: the answer "Selected=names".</summary>
    public partial class SelectionManager
    {
        /// <summary>The current selection.</summary>
        public List<TaggedObject> StandInSelected { get; } = new List<TaggedObject>();

        public int GetNumSelectedObjects()
        {
            var named = Answers.TakeObjects("Selected");
            if (named != null)
            {
                StandInSelected.Clear();
                StandInSelected.AddRange(named);
            }

            return StandInSelected.Count;
        }

        public TaggedObject GetSelectedTaggedObject(int index)
        {
            return StandInSelected[index];
        }
    }
}
