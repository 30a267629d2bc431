using System;
using System.Drawing;

namespace ui_designer.ui
{
    /// <summary>
    /// One shared helper between the nodes, the filter and the form. It holds the cursor style the
    /// filter sends to the engine, and the node and point of the last right click, where the
    /// context menu's items add their new node.
    /// </summary>
    class UiHelper
    {
        private static UiHelper instance = null;
        private UiForm form;
        private int curCursorStyle = 0;
        private XUiObject contextMenuUiObj;
        private Point contextMenuPt;

        public static UiHelper getInstance()
        {
            if (instance == null)
            {
                instance = new UiHelper();
            }
            return instance;
        }

        /// <summary>
        /// Cursor style code for CocosApi.setCursor. 0 is the default arrow.
        /// </summary>
        public int CurCursorStyle
        {
            get { return curCursorStyle; }
            set { curCursorStyle = value; }
        }

        public void setForm(UiForm f)
        {
            form = f;
        }

        /// <summary>
        /// Called with the node under a right click and the point in that node's coordinates.
        /// </summary>
        public void openContextMenuStrip(XUiObject uiObject, int x, int y)
        {
            contextMenuUiObj = uiObject;
            contextMenuPt = new Point(x, y);
        }

        /// <summary>
        /// Adds a node of the given type as a child of the last right-clicked node, at the clicked
        /// point, and creates it in the engine. The engine has no export for menus.
        /// </summary>
        public void addUiObject(XUiObject.UIType type)
        {
            XUiObject uiObject;
            String kind;
            switch (type)
            {
                case XUiObject.UIType.UI_BUTTON:
                    uiObject = new XControlButton(0);
                    kind = "button";
                    break;
                case XUiObject.UIType.UI_TABLEVIEW:
                    uiObject = new XTableView(0);
                    kind = "tableview";
                    break;
                default:
                    uiObject = new XMenu(0);
                    kind = "menu";
                    break;
            }
            uiObject.PosX = contextMenuPt.X;
            uiObject.PosY = contextMenuPt.Y;
            uiObject.Width = 100;
            uiObject.Height = 40;
            uiObject.Name = kind + uiObject.ID;
            contextMenuUiObj.addChild(uiObject);
            if (type == XUiObject.UIType.UI_BUTTON)
            {
                CocosApi.AddControlButton(uiObject.Name, uiObject.PosX, uiObject.PosY, uiObject.Width, uiObject.Height, uiObject.ID);
            }
            else if (type == XUiObject.UIType.UI_TABLEVIEW)
            {
                CocosApi.AddTableView(uiObject.Name, uiObject.PosX, uiObject.PosY, uiObject.Width, uiObject.Height, uiObject.ID);
            }
        }
    }
}
