// Stand-in for the NX host API: the menu bar. Actions are kept by name; NxHost presses them and
// runs the context-menu callbacks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.MenuBar
{
    /// <summary>Keeps the registered menu actions and context-menu callbacks.</summary>
    public partial class MenuBarManager
    {
        private readonly Dictionary<string, ActionCallback> actions = new Dictionary<string, ActionCallback>();
        private readonly List<ConfigureContextMenu> contextMenuCallbacks = new List<ConfigureContextMenu>();

        public delegate CallbackStatus ActionCallback(MenuButtonEvent buttonEvent);

        public delegate int ConfigureContextMenu(ContextMenu menu, ContextMenuProperties props);

        public enum CallbackStatus
        {
            Continue,
            Cancel,
            Error
        }

        internal MenuBarManager()
        {
        }

        /// <summary>The registered action names, in registration order.</summary>
        public IReadOnlyCollection<string> StandInActionNames => actions.Keys;

        public void AddMenuAction(string actionName, ActionCallback callback)
        {
            actions[actionName] = callback;
        }

        public int RegisterConfigureContextMenuCallback(string name, string description, ConfigureContextMenu callback)
        {
            contextMenuCallbacks.Add(callback);
            return contextMenuCallbacks.Count;
        }

        public MenuButton GetButtonFromName(string buttonName)
        {
            return new MenuButton(buttonName);
        }

        /// <summary>Presses the button of a registered action, as a user's click would.</summary>
        public CallbackStatus StandInPress(string actionName)
        {
            if (!actions.TryGetValue(actionName, out var callback))
            {
                throw new ArgumentException("No menu action named " + actionName);
            }

            return callback(new MenuButtonEvent());
        }

        /// <summary>Opens a context menu: runs every registered callback on it and returns it.</summary>
        public ContextMenu StandInOpenContextMenu(string context)
        {
            var menu = new ContextMenu();
            var props = new ContextMenuProperties(context);
            foreach (var callback in contextMenuCallbacks.ToList())
            {
                callback(menu, props);
            }

            return menu;
        }
    }

    public partial class MenuButton
    {
        public MenuButton(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public partial class MenuButtonEvent
    {
    }

    /// <summary>A context menu: its items by position (a button's name, or "-" for a separator).</summary>
    public partial class ContextMenu
    {
        public List<string> StandInItems { get; } = new List<string>();

        public void AddMenuButton(MenuButton button, int position)
        {
            StandInItems.Insert(Math.Min(Math.Max(position, 0), StandInItems.Count), button?.Name ?? string.Empty);
        }

        public void AddSeparator(int position)
        {
            StandInItems.Insert(Math.Min(Math.Max(position, 0), StandInItems.Count), "-");
        }
    }

    public partial class ContextMenuProperties
    {
        public ContextMenuProperties(string context)
        {
            Context = context;
        }

        public string Context { get; }
    }
}
