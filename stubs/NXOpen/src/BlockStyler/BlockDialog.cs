// Stand-in for the NX host API: a dialog made from a dlx file. Show() runs the callbacks in the
// order a user's session would: initialize, dialogShown, the answered inputs (update_cb), then OK.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NXOpen.StandIn;

namespace NXOpen.BlockStyler
{
    public partial class BlockDialog : IDisposable
    {
        private static readonly Dictionary<string, int> ShowCounts = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        private Apply apply;
        private Ok ok;
        private Update update;
        private Close close;
        private Cancel cancel;
        private Initialize initialize;
        private DialogShown dialogShown;
        private Filter filter;
        private bool okPerformed;

        public delegate int Apply();

        public delegate int Ok();

        public delegate int Update(UIBlock block);

        public delegate int Close();

        public delegate int Cancel();

        public delegate void Initialize();

        public delegate void DialogShown();

        public delegate int Filter(UIBlock block, TaggedObject selectedObject);

        public enum DialogMode
        {
            Create,
            Edit
        }

        internal BlockDialog(string name)
        {
            StandInName = name;
        }

        /// <summary>The dialog's name: its dlx file name without ".dlx" (the answers' key).</summary>
        public string StandInName { get; }

        public CompositeBlock TopBlock { get; } = new CompositeBlock();

        /// <summary>The blocks in dlx order.</summary>
        public List<UIBlock> StandInBlocks { get; } = new List<UIBlock>();

        public void AddApplyHandler(Apply handler) => apply = handler;

        public void AddOkHandler(Ok handler) => ok = handler;

        public void AddUpdateHandler(Update handler) => update = handler;

        public void AddCloseHandler(Close handler) => close = handler;

        public void AddCancelHandler(Cancel handler) => cancel = handler;

        public void AddInitializeHandler(Initialize handler) => initialize = handler;

        public void AddDialogShownHandler(DialogShown handler) => dialogShown = handler;

        public void AddFilterHandler(Filter handler) => filter = handler;

        public Selection.Response Show()
        {
            return Show(DialogMode.Create);
        }

        /// <summary>Initialises, applies this showing's answers (each followed by update_cb) and ends with
        /// OK (Ok), or Cancel when the answers say so. A dialog shown again with no answers left is closed
        /// by the user (Cancel); ok_cb returning non-zero keeps it open, so the user cancels it too.</summary>
        public Selection.Response Show(DialogMode mode)
        {
            // The mode argument is not used here. In NX, Show(mode) opens the dialog in that mode
            // and returns only when the user closes it, rather than replaying stored answers.
            ShowCounts.TryGetValue(StandInName, out int shown);
            ShowCounts[StandInName] = shown + 1;
            okPerformed = false;
            initialize?.Invoke();
            dialogShown?.Invoke();
            var answers = Answers.TakeDialog(StandInName);
            if (answers.Count == 0 && shown > 0)
            {
                Console.WriteLine($"{StandInName}: no answers left, closed");
                return CancelDialog();
            }

            foreach (var answer in answers)
            {
                if (answer.Key.Length == 0)
                {
                    if (answer.Value.Equals("Apply", StringComparison.OrdinalIgnoreCase))
                    {
                        apply?.Invoke();
                        continue;
                    }

                    if (!answer.Value.Equals("Ok", StringComparison.OrdinalIgnoreCase))
                    {
                        return CancelDialog();
                    }

                    break;
                }

                var block = TopBlock.FindBlock(answer.Key) ?? throw new NXException($"{StandInName} has no block {answer.Key}");
                if (block.StandInAnswer(answer.Value))
                {
                    update?.Invoke(block);
                }

                if (okPerformed)
                {
                    return Selection.Response.Ok;
                }
            }

            return PerformOKAndClose();
        }

        /// <summary>Presses OK from code (as the dialog's OK button).</summary>
        public void PerformOK()
        {
            if (!okPerformed)
            {
                okPerformed = true;
                ok?.Invoke();
            }
        }

        /// <summary>
        /// Does nothing here, whereas in NX disposing the dialog frees it.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>The objects a selection block keeps: those the dialog's filter accepts (non-zero).</summary>
        public TaggedObject[] StandInFilter(UIBlock block, IEnumerable<TaggedObject> objects)
        {
            return objects.Where(o => filter == null || filter(block, o) != 0).ToArray();
        }

        private Selection.Response PerformOKAndClose()
        {
            okPerformed = true;
            int result = ok?.Invoke() ?? 0;
            if (result != 0)
            {
                Console.WriteLine($"{StandInName}: OK returned {result}, dialog cancelled");
                return CancelDialog();
            }

            return Selection.Response.Ok;
        }

        private Selection.Response CancelDialog()
        {
            cancel?.Invoke();
            return Selection.Response.Cancel;
        }

        /// <summary>Makes a dialog from a dlx file (see UI.CreateDialog).</summary>
        internal static BlockDialog Load(string path)
        {
            var doc = XDocument.Load(path);
            var dialog = new BlockDialog(Path.GetFileNameWithoutExtension(path));
            dialog.TopBlock.Name = dialog.StandInName;
            dialog.TopBlock.StandInDialog = dialog;
            dialog.TopBlock.Label = (string)doc.Root.Attribute("title") ?? string.Empty;
            foreach (var e in doc.Root.Descendants("Block"))
            {
                var typeName = (string)e.Attribute("type");
                var type = typeof(UIBlock).Assembly.GetType("NXOpen.BlockStyler." + typeName);
                if (type == null || !typeof(UIBlock).IsAssignableFrom(type))
                {
                    throw new NXException($"{path}: unknown block type {typeName}");
                }

                var block = (UIBlock)Activator.CreateInstance(type);
                block.Name = (string)e.Attribute("name");
                block.StandInDialog = dialog;
                block.Label = (string)e.Attribute("label") ?? string.Empty;
                var items = (string)e.Attribute("items");
                if (items != null)
                {
                    var list = items.Split(';');
                    block.StandInProperties[block is Enumeration ? "ValueMembers" : "ListItems"] = list;
                    if (block is Enumeration)
                    {
                        block.StandInProperties["Value"] = 0;
                    }
                }

                var value = (string)e.Attribute("value");
                if (value != null)
                {
                    block.StandInSetDefault(value);
                }

                dialog.TopBlock.Blocks[block.Name] = block;
                dialog.StandInBlocks.Add(block);
            }

            return dialog;
        }
    }
}

namespace NXOpen.Selection
{
    public enum Response
    {
        Cancel = 2,
        Ok = 3
    }

    public enum SelectionAction
    {
        ClearAndEnableSpecific = 3
    }

    /// <summary>A selection filter entry: object type, subtype and solid body subtype.</summary>
    public partial struct MaskTriple
    {
        public int Type;
        public int Subtype;
        public int SolidBodySubtype;

        public MaskTriple(int type, int subtype, int solidBodySubtype)
        {
            Type = type;
            Subtype = subtype;
            SolidBodySubtype = solidBodySubtype;
        }
    }
}
