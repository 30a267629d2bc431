/*
 * Drives the designer end to end against a stub engine library that is loaded once for the class.
 * Each form test shows a UiForm, then feeds raw Win32 mouse messages through
 * Application.FilterMessage so that they reach the registered filter just as the message loop
 * would deliver them. Forms are closed in finally blocks so their filters and engine state are
 * released between tests. The hit-test case works on a bare filter's node tree with no form.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ui_designer;
using ui_designer.ui;
using Xunit;

public class DesignerTests
{
    static DesignerTests()
    {
        // The path climbs four directories from the test output to the stub, and if loading fails
        // the static constructor throws, so every test in the class fails with
        // TypeInitializationException.
        CocosApi.open(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/engine/libengine.so"));
    }

    private static UiForm showForm()
    {
        UiForm form = new UiForm();
        form.Show();
        // DoEvents handles the messages queued by showing the form before a test sends its own.
        Application.DoEvents();
        return form;
    }

    // A mouse message on the engine view, through every registered filter as the message loop
    // sends it.
    private static void send(UiForm form, int msg, int x, int y)
    {
        // lParam packs y in the high word and x in the low word, as mouse messages do, so (x 100,
        // y 50) becomes 50 * 65536 + 100 = 3276900, which holds only for non-negative coordinates
        // below 65536.
        Message m = Message.Create(form.view.Handle, msg, IntPtr.Zero, (IntPtr)((y << 16) | x));
        Application.FilterMessage(ref m);
    }

    private static void rightClickAdd(UiForm form, int x, int y, int item)
    {
        // 0x0204 is WM_RBUTTONDOWN, and item indexes follow the context menu's order: 0 Button, 1
        // TableView, 2 Menu.
        send(form, 0x0204, x, y);
        form.contextMenuStrip.Items[item].PerformClick();
    }

    [Fact]
    public void StartGivesTheEngineTheViewAndRoutesItsMessagesToTheTree()
    {
        UiForm form = showForm();
        try
        {
            // The stub reports the window handle it received from InitializeApplication.
            Assert.Equal((int)form.view.Handle, CocosApi.GetHWnd());
            // 0x0201 is WM_LBUTTONDOWN, and on an empty tree the press at (10, 10) hits the root
            // itself.
            send(form, 0x0201, 10, 10);
            Assert.Same(form.filter.CurShowUiObj, form.filter.curMouseDownUiNode);
        }
        finally
        {
            form.Close();
        }
    }

    [Fact]
    public void ContextMenuAddsEachKindUnderTheClickedNodeAtThePoint()
    {
        UiForm form = showForm();
        try
        {
            // A right click on another window, here the property grid, is not the view's.
            Message m = Message.Create(form.propertyGrid.Handle, 0x0204, IntPtr.Zero, (IntPtr)((50 << 16) | 100));
            Application.FilterMessage(ref m);
            // Neither the menu opens nor is a pressed node recorded.
            Assert.False(form.contextMenuStrip.Visible);
            Assert.Null(form.filter.curMouseDownUiNode);

            XUiObject root = form.filter.CurShowUiObj;
            // The point (100, 50) hits only the root, so the button becomes its child at that
            // point with the 100x40 size addUiObject gives it.
            rightClickAdd(form, 100, 50, 0);
            XUiObject button = (XUiObject)root.getChildren()[0];
            Assert.IsType<XControlButton>(button);
            Assert.Equal(new[] { 100, 50 }, new[] { button.PosX, button.PosY });
            Assert.Equal("button" + button.ID, button.Name);

            // The point (110, 60) lies inside the button (x 100..200, y 50..90), so the table view
            // becomes the button's child at the local point (110 - 100, 60 - 50) = (10, 10), and
            // adding the offsets back up the tree gives (110, 60).
            rightClickAdd(form, 110, 60, 1);
            XUiObject tableView = (XUiObject)button.getChildren()[0];
            Assert.IsType<XTableView>(tableView);
            Assert.Equal(new[] { 10, 10 }, new[] { tableView.PosX, tableView.PosY });
            Assert.Equal(new[] { 110, 60 }, new[] { tableView.getXInParentTopestView(), tableView.getYInParentTopestView() });

            // The point (300, 200) is outside the button, so the menu is the root's second child.
            rightClickAdd(form, 300, 200, 2);
            XUiObject menu = (XUiObject)root.getChildren()[1];
            Assert.IsType<XMenu>(menu);
            Assert.Equal("menu" + menu.ID, menu.Name);
        }
        finally
        {
            form.Close();
        }
    }

    [Fact]
    public void DragCommitsThePositionShowsTheNodeAndReleasesIt()
    {
        UiForm form = showForm();
        try
        {
            rightClickAdd(form, 10, 10, 0);
            XUiObject button = (XUiObject)form.filter.CurShowUiObj.getChildren()[0];
            // The press at (100, 50) hits the button at (10, 10). Two moves add up to (+30, -30)
            // in message coordinates, and the button ends at (40, 40), which shows the node's y
            // rising as the message's y falls. The 0x0202 release commits the move, selects the
            // button in the grid and clears the pressed node.
            send(form, 0x0201, 100, 50);
            send(form, 0x0200, 115, 35);
            send(form, 0x0200, 130, 20);
            send(form, 0x0202, 130, 20);
            Assert.Equal(new[] { 40, 40 }, new[] { button.PosX, button.PosY });
            Assert.Same(button, form.propertyGrid.SelectedObject);
            Assert.Null(form.filter.curMouseDownUiNode);

            // A press on the empty screen drags nothing.
            send(form, 0x0201, 400, 300);
            send(form, 0x0200, 420, 310);
            send(form, 0x0202, 420, 310);
            // The root stays at (0, 0) and the button keeps the position committed above.
            Assert.Equal(new[] { 0, 0, 40, 40 }, new[] { form.filter.CurShowUiObj.PosX, form.filter.CurShowUiObj.PosY, button.PosX, button.PosY });
        }
        finally
        {
            form.Close();
        }
    }

    [Fact]
    public void ExportWritesTheLuaOfEveryNodeInOrder()
    {
        UiForm form = showForm();
        // GetTempFileName creates an empty file, which the finally block deletes.
        String file = Path.GetTempFileName();
        try
        {
            rightClickAdd(form, 10, 20, 0);
            // The second button also lands on the root because (200, 100) is outside the first
            // one's x 10..110, y 20..60, and the expected text relies on the two IDs being
            // consecutive.
            rightClickAdd(form, 200, 100, 0);
            int first = ((XUiObject)form.filter.CurShowUiObj.getChildren()[0]).ID;
            form.exportLua(file);
            // Each node emits three CRLF-terminated lines, in the order the nodes were added.
            Assert.Equal("local button" + first + " = Button:create()\r\n"
                + "button" + first + ":setPosition(10, 20)\r\n"
                + "uiLayer:addChild(button" + first + ")\r\n"
                + "local button" + (first + 1) + " = Button:create()\r\n"
                + "button" + (first + 1) + ":setPosition(200, 100)\r\n"
                + "uiLayer:addChild(button" + (first + 1) + ")\r\n", File.ReadAllText(file));
        }
        finally
        {
            form.Close();
            File.Delete(file);
        }
    }

    [Fact]
    public void HitTestTakesTheLastChildFirstWithInclusiveEdges()
    {
        // A filter built with no form still owns a root node that can be hit-tested directly.
        CLButtonDownFilter filter = new CLButtonDownFilter();
        XUiObject root = filter.CurShowUiObj;
        XUiObject below = new XUiObject(0);
        below.PosX = 10;
        below.PosY = 10;
        below.Width = 100;
        below.Height = 40;
        XUiObject above = new XUiObject(0);
        above.PosX = 50;
        above.PosY = 10;
        above.Width = 100;
        above.Height = 40;
        root.addChild(below);
        root.addChild(above);

        // The point (60, 20) is inside both nodes, and the later child, above, wins.
        root.onMouseDown(root, new MouseEventArgs(MouseButtons.Left, 1, 60, 20, 0));
        Assert.Same(above, filter.curMouseDownUiNode);
        // The point (10, 50) is the bottom-left corner of below and is left of above, which starts
        // at x 50.
        root.onMouseDown(root, new MouseEventArgs(MouseButtons.Left, 1, 10, 50, 0));
        Assert.Same(below, filter.curMouseDownUiNode);
        // The point (150, 50) is exactly above's bottom-right corner (50 + 100, 10 + 40), which
        // counts as inside.
        root.onMouseDown(root, new MouseEventArgs(MouseButtons.Left, 1, 150, 50, 0));
        Assert.Same(above, filter.curMouseDownUiNode);
        // One pixel further, (151, 50) misses both children, so the hit falls back to the root.
        root.onMouseDown(root, new MouseEventArgs(MouseButtons.Left, 1, 151, 50, 0));
        Assert.Same(root, filter.curMouseDownUiNode);
    }
}
