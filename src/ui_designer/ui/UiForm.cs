/*
 * Builds the designer window: a 480x320 panel the engine draws into, a property grid to its right,
 * a File menu with Lua export, and a context menu whose items add nodes through UiHelper. The
 * engine's lifetime follows the form's. Load hands the panel handle to
 * CocosApi.InitializeApplication and starts a timer that drives CocosApi.GameLoop, and FormClosing
 * stops that timer before GameCleanUp and removes the message filter. Edits made in the grid go
 * back to the engine through ChangeBaseProperty.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

namespace ui_designer.ui
{
    /// <summary>
    /// Main window: the engine view, where the engine draws and the filter turns mouse messages into
    /// node input, with the property grid of the selected node beside it.
    /// </summary>
    public class UiForm : Form
    {
        /// <summary>
        /// The filter is registered application-wide, so it sees messages bound for every window of
        /// this thread, and exportLua starts its walk from its CurShowUiObj.
        /// </summary>
        internal CLButtonDownFilter filter;
        internal Panel view;
        internal PropertyGrid propertyGrid;
        internal ContextMenuStrip contextMenuStrip;
        private Timer timer;

        public UiForm()
        {
            Text = "ui_designer";
            MenuStrip menuStrip = new MenuStrip();
            ToolStripMenuItem fileItem = new ToolStripMenuItem("File");
            fileItem.DropDownItems.Add("Export Lua...", null, new EventHandler(exportLuaItem_Click));
            menuStrip.Items.Add(fileItem);

            // The view has the root node's size, the 480x320 screen.
            view = new Panel();
            // The panel is placed below the menu strip so the menu does not cover the top rows of
            // the engine's view.
            view.Location = new Point(0, menuStrip.Height);
            view.Size = new Size(480, 320);
            propertyGrid = new PropertyGrid();
            propertyGrid.Location = new Point(view.Right, view.Top);
            propertyGrid.Size = new Size(260, view.Height);
            propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(propertyGrid_PropertyValueChanged);
            // The client area fits both controls exactly: 480 + 260 = 740 wide and menu height +
            // 320 tall.
            ClientSize = new Size(propertyGrid.Right, view.Bottom);
            Controls.Add(view);
            Controls.Add(propertyGrid);
            Controls.Add(menuStrip);
            MainMenuStrip = menuStrip;

            // One item for each XUiObject.UIType, in the enum's order.
            contextMenuStrip = new ContextMenuStrip();
            contextMenuStrip.Items.Add("Button", null, delegate { UiHelper.getInstance().addUiObject(XUiObject.UIType.UI_BUTTON); });
            contextMenuStrip.Items.Add("TableView", null, delegate { UiHelper.getInstance().addUiObject(XUiObject.UIType.UI_TABLEVIEW); });
            contextMenuStrip.Items.Add("Menu", null, delegate { UiHelper.getInstance().addUiObject(XUiObject.UIType.UI_MENU); });

            filter = new CLButtonDownFilter();
            filter.setForm(this);
            Application.AddMessageFilter(filter);

            timer = new Timer();
            // Integer division gives 16 ms, so the timer ticks at most about 62 times a second.
            timer.Interval = 1000 / 60;
            timer.Tick += new EventHandler(timer_Tick);
            Load += new EventHandler(UiForm_Load);
            FormClosing += new FormClosingEventHandler(UiForm_FormClosing);
        }

        public PropertyGrid getPropertyGrid()
        {
            return propertyGrid;
        }

        /// <summary>
        /// Shows the context menu at (x, y) on the engine view.
        /// </summary>
        public void openContextMenu(int x, int y)
        {
            contextMenuStrip.Show(view, x, y);
        }

        /// <summary>
        /// Writes the Lua of every node under the root, parents before their children.
        /// </summary>
        public void exportLua(String fileName)
        {
            StringBuilder lua = new StringBuilder();
            // The walk starts at the root's children, so the root emits nothing, and each child is
            // written before its own subtree (depth-first preorder).
            genLuaScript(filter.CurShowUiObj, lua);
            // An existing file is overwritten, and File.WriteAllText writes UTF-8 without a byte
            // order mark.
            File.WriteAllText(fileName, lua.ToString());
        }

        private void genLuaScript(XUiObject uiObject, StringBuilder lua)
        {
            foreach (XUiObject child in uiObject.getChildren())
            {
                lua.Append(child.genLuaScript());
                genLuaScript(child, lua);
            }
        }

        private void exportLuaItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Lua (*.lua)|*.lua";
            // Cancelling the dialog writes nothing.
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                exportLua(dialog.FileName);
            }
        }

        private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // This assumes the grid shows an XUiObject, and it sends all of that node's base
            // properties, not only the one that changed, with the engine node picked by ID.
            XUiObject uiObject = (XUiObject)propertyGrid.SelectedObject;
            CocosApi.ChangeBaseProperty(uiObject.Name, uiObject.PosX, uiObject.PosY, uiObject.Width, uiObject.Height, uiObject.ID);
        }

        private void UiForm_Load(object sender, EventArgs e)
        {
            // Initialization happens in Load, once the panel has a handle, and the timer starts
            // only afterwards so GameLoop never runs before the engine exists.
            CocosApi.InitializeApplication((int)view.Handle);
            timer.Start();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // The delta is always the fixed 16/1000 = 0.016 s, not the time actually measured
            // between ticks.
            CocosApi.GameLoop(timer.Interval / 1000.0f);
        }

        private void UiForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The timer is stopped first so that no tick can call GameLoop after GameCleanUp.
            timer.Stop();
            CocosApi.GameCleanUp();
            // The filter is application-wide, so it has to be removed or it would keep handling
            // messages after this form is gone.
            Application.RemoveMessageFilter(filter);
        }
    }
}
