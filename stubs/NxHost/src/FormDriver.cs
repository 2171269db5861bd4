// Stand-in for the NX host program: the user in front of the plug-in's WinForms windows. A timer on
// NxHost's thread looks at the top window while a form is shown, prints what it shows, applies the
// answers given for it ("FormName.control=value", "FormName=Ok|Cancel|Close"; a window or control
// without a name is named by its text) one step a tick, and closes it when they end. A window with
// no answers left is closed with Cancel after a few seconds; a message box is answered with
// "MessageBox=Yes|No|Ok|Cancel", or its default button; a file window with "FileDialog=file;file".
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NXOpen.StandIn;

namespace NxHost
{
    internal static class FormDriver
    {
        private static readonly Dictionary<Form, Queue<KeyValuePair<string, string>>> Steps = new Dictionary<Form, Queue<KeyValuePair<string, string>>>();
        private static readonly Dictionary<Form, DateTime> Seen = new Dictionary<Form, DateTime>();
        private static Timer timer;

        public static void Start()
        {
            timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) => Step();
            timer.Start();
        }

        /// <summary>Lets modeless windows that the actions left open run until their answers close them.</summary>
        public static void Wait(TimeSpan limit)
        {
            var end = DateTime.Now + limit;
            while (Application.OpenForms.Cast<Form>().Any(f => f.Visible) && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        private static void Step()
        {
            var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.IsHandleCreated);
            if (form == null)
            {
                return;
            }

            if (form.GetType().Name == "MessageBoxForm")
            {
                AnswerMessageBox(form);
                return;
            }

            if (form.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(form) is FileDialog fileDialog)
            {
                AnswerFileDialog(form, fileDialog);
                return;
            }

            if (!Steps.TryGetValue(form, out var steps))
            {
                string name = form.Name.Length > 0 ? form.Name : form.Text;
                Steps[form] = steps = new Queue<KeyValuePair<string, string>>(Answers.TakeDialog(name));
                Seen[form] = DateTime.Now;
                Console.WriteLine("Form " + form.Name + ": " + form.Text);
                Print(form);
            }

            // A window the answers leave alone may close itself (a progress window): it gets a few
            // seconds before it is cancelled.
            if (steps.Count == 0 && DateTime.Now - Seen[form] <= TimeSpan.FromSeconds(3))
            {
                return;
            }

            // The step runs after the tick returns, so a message box that it shows (a click's, a
            // closing question) is answered by the next ticks.
            var step = steps.Count == 0 ? new KeyValuePair<string, string>(string.Empty, "Cancel") : steps.Dequeue();
            form.BeginInvoke((Action)(() =>
            {
                try
                {
                    if (step.Key.Length == 0)
                    {
                        Close(form, step.Value.Equals("Ok", StringComparison.OrdinalIgnoreCase) ? DialogResult.OK : DialogResult.Cancel);
                    }
                    else
                    {
                        Apply(form, step.Key, step.Value);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Form " + form.Name + "." + step.Key + ": " + ex.Message);
                }
            }));
        }

        private static void Close(Form form, DialogResult result)
        {
            Steps.Remove(form);
            Seen.Remove(form);
            form.DialogResult = result;
            if (!form.Modal)
            {
                form.Close();
            }
        }

        private static void AnswerMessageBox(Form box)
        {
            var text = box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(box) as string;
            Console.WriteLine("MessageBox " + box.Text + ": " + text);
            var answer = Answers.Take("MessageBox");
            if (answer != null && Enum.TryParse(answer, true, out DialogResult result))
            {
                box.DialogResult = result;
            }
            else if (box.AcceptButton is IButtonControl accept)
            {
                accept.PerformClick();
            }
            else
            {
                box.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>An open or save file window: "FileDialog=file;file" (names in its folder, or paths) picks
        /// the files as typed into its name box; with no answer it is cancelled.</summary>
        private static void AnswerFileDialog(Form form, FileDialog dialog)
        {
            var answer = Answers.Take("FileDialog");
            Console.WriteLine("FileDialog " + form.Text + ": " + answer);
            if (answer == null)
            {
                form.DialogResult = DialogResult.Cancel;
                return;
            }

            const BindingFlags Own = BindingFlags.Instance | BindingFlags.NonPublic;
            ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Own).GetValue(dialog)).Text = answer.Contains(";") ? string.Join(" ", answer.Split(';').Select(f => "\"" + f.Trim() + "\"")) : answer.Trim();
            ((Button)typeof(FileDialog).GetField("openSaveButton", Own).GetValue(dialog)).PerformClick();
        }

        /// <summary>Sets one control as a user would: a click, a text, a check, a choice by text or index,
        /// a property grid's "Property=value".</summary>
        private static void Apply(Form form, string name, string value)
        {
            var item = form.Controls.Find(name, true).FirstOrDefault()
                ?? AllControls(form).FirstOrDefault(c => c.Name.Length == 0 && c.Text == name);
            if (item == null)
            {
                var toolItem = AllToolItems(form).FirstOrDefault(t => t.Name == name);
                if (toolItem == null)
                {
                    throw new ArgumentException("no control named " + name);
                }

                toolItem.PerformClick();
                return;
            }

            switch (item)
            {
                case Button button when value.Equals("click", StringComparison.OrdinalIgnoreCase):
                    button.PerformClick();
                    break;
                case CheckBox check:
                    check.Checked = bool.Parse(value);
                    break;
                case ListView list:
                    foreach (ListViewItem row in list.Items)
                    {
                        bool chosen = value.Split(',').Contains(row.Text);
                        row.Selected = chosen;
                        if (list.CheckBoxes)
                        {
                            row.Checked = chosen;
                        }
                    }

                    break;
                case CheckedListBox checkedList:
                    for (int i = 0; i < checkedList.Items.Count; i++)
                    {
                        checkedList.SetItemChecked(i, value.Split(',').Contains(checkedList.Items[i].ToString()));
                    }

                    break;
                case ListControl choice when choice is ComboBox || choice is ListBox:
                    var items = choice is ComboBox combo ? (System.Collections.IList)combo.Items : ((ListBox)choice).Items;
                    int index = items.Cast<object>().Select(o => choice.GetItemText(o)).ToList().IndexOf(value);
                    choice.SelectedIndex = index >= 0 ? index : int.Parse(value);
                    break;
                case PropertyGrid grid:
                    int eq = value.IndexOf('=');
                    var property = TypeDescriptor.GetProperties(grid.SelectedObject)[value.Substring(0, eq)];
                    property.SetValue(grid.SelectedObject, property.Converter.ConvertFromInvariantString(value.Substring(eq + 1)));
                    grid.Refresh();
                    break;
                case NumericUpDown number:
                    number.Value = decimal.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                    break;
                default:
                    item.Text = value;
                    break;
            }
        }

        private static IEnumerable<Control> AllControls(Control root)
        {
            foreach (Control control in root.Controls)
            {
                yield return control;
                foreach (var child in AllControls(control))
                {
                    yield return child;
                }
            }
        }

        private static IEnumerable<ToolStripItem> AllToolItems(Control root)
        {
            foreach (Control control in root.Controls)
            {
                if (control is ToolStrip strip)
                {
                    foreach (var item in Flatten(strip.Items))
                    {
                        yield return item;
                    }
                }

                foreach (var item in AllToolItems(control))
                {
                    yield return item;
                }
            }
        }

        private static IEnumerable<ToolStripItem> Flatten(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                yield return item;
                if (item is ToolStripDropDownItem dropDown)
                {
                    foreach (var child in Flatten(dropDown.DropDownItems))
                    {
                        yield return child;
                    }
                }
            }
        }

        /// <summary>Prints the rows of the lists and grids a window shows, so a run's result can be read.</summary>
        private static void Print(Control root)
        {
            foreach (Control control in root.Controls)
            {
                switch (control)
                {
                    case ListView list:
                        foreach (ListViewItem row in list.Items)
                        {
                            Console.WriteLine("  " + list.Name + ": " + string.Join(" | ", row.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(c => c.Text)));
                        }

                        break;
                    case DataGridView grid:
                        foreach (DataGridViewRow row in grid.Rows)
                        {
                            Console.WriteLine("  " + grid.Name + ": " + string.Join(" | ", row.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.FormattedValue))));
                        }

                        break;
                    case ListBox listBox:
                        foreach (var row in listBox.Items)
                        {
                            Console.WriteLine("  " + listBox.Name + ": " + listBox.GetItemText(row));
                        }

                        break;
                }

                Print(control);
            }
        }
    }
}
