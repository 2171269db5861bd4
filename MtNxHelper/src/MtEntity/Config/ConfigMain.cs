using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MtEntity.Config
{
    /// <summary>
    /// The settings editor (menu Mt_System_Config): a property grid over the settings in use.
    /// Save writes them with ConfigData.SaveConfig; Cancel reloads them from the file, dropping
    /// the edits.
    /// </summary>
    public static class ConfigMain
    {
        public static void Main()
        {
            // Nested settings objects open in place in the grid; lists use the collection editor.
            foreach (Type type in typeof(SystemConfig).Assembly.GetTypes().Where(t => t.IsClass
                && t.Namespace != null && t.Namespace.StartsWith("MtEntity.Config") && t != typeof(SystemConfig)))
            {
                TypeDescriptor.AddAttributes(type, new TypeConverterAttribute(typeof(ExpandableObjectConverter)));
            }
            using (var form = new Form())
            {
                form.Name = "ConfigMain";
                form.Text = "系统参数设置";
                form.ClientSize = new Size(640, 720);
                form.StartPosition = FormStartPosition.CenterScreen;
                var grid = new PropertyGrid { Name = "grid", Dock = DockStyle.Fill, SelectedObject = ConfigData.Config };
                var save = new Button { Name = "save", Text = "保存", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
                var cancel = new Button { Name = "cancel", Text = "取消", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
                var buttons = new Panel { Dock = DockStyle.Bottom, Height = 32 };
                buttons.Controls.Add(save);
                buttons.Controls.Add(cancel);
                form.Controls.Add(grid);
                form.Controls.Add(buttons);
                form.AcceptButton = save;
                form.CancelButton = cancel;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    ConfigData.SaveConfig();
                }
                else
                {
                    ConfigData.Load(ConfigData.ApplicationPath);
                }
            }
        }
    }
}
