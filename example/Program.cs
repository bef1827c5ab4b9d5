/*
 * Builds a window that fills with the nesting screen control under a menu strip, and wires each
 * menu item to a handler on the helper's event object. The helper must be made from the control
 * before its events are read. Its FileChanged callback rewrites the window title with the name it
 * is given.
 */
using System;
using System.Windows.Forms;
using EMNestingHelper;
using GridCtrlDev;

namespace EMNestingHelperExample
{
    /// <summary>
    /// The host program's part: a window with the nesting screen control, a NestingHelper for it,
    /// and menu items that call its handlers. FileChanged names the file in the title.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            var form = new Form { Text = "EMNestingHelper example", Width = 800, Height = 600 };
            var control = new EmcamControl { Dock = DockStyle.Fill };
            var helper = new NestingHelper(control);
            var events = helper.EmcamForControlEvent;
            events.FileChanged = name => form.Text = name;

            var menu = new MenuStrip();
            menu.Items.Add(Menu("File", ("Open", events.OpenFiles), ("Import", events.ImportFiles),
                ("New", events.NewCreate), ("Save", events.SaveFile)));
            menu.Items.Add(Menu("Sort", ("SmartSet", events.SmartSet), ("GridSort", events.GridSort),
                ("AutoSort", events.AutoSort)));
            menu.Items.Add(Menu("Nesting", ("ImportParts", events.ImportParts), ("StartNest", events.StartNest),
                ("NestReport", events.NestReport)));
            // The fill control is added before the menu so that WinForms docks the menu first, and
            // the control then takes only the area left below it.
            form.Controls.Add(control);
            form.Controls.Add(menu);
            form.MainMenuStrip = menu;
            Application.Run(form);
        }

        /// <summary>
        /// Builds one top-level menu from (text, handler) pairs. For example, Menu("Sort",
        /// ("GridSort", h)) gives a "Sort" item with one "GridSort" entry that calls h.
        /// </summary>
        static ToolStripMenuItem Menu(string text, params (string Text, Action<object, object> Handler)[] items)
        {
            var menu = new ToolStripMenuItem(text);
            foreach (var item in items)
                menu.DropDownItems.Add(item.Text, null, (sender, e) => item.Handler(sender, e));
            return menu;
        }
    }
}
