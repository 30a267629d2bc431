/*
 * Base node of the designer's UI tree. Each node stores a position relative to its parent and a
 * size, hit-tests mouse events from top child to bottom with coordinates made local at each level,
 * and raises its own mouse events on a hit. The pressed and hovered nodes are kept in the
 * CLButtonDownFilter shared down the tree, not in the node, so a whole tree agrees on them; a node
 * without a filter reads them as null. Drags go through move for live engine updates and moveEnd
 * to commit the position, and subclasses add a type and a Lua script.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using ui_designer.ui;
using System.Drawing;
using PlistData;

namespace ui_designer
{
    public class XUiObject
    {
        /// <summary>
        /// 鼠标按下时委派
        /// </summary>
        public event MouseEventHandler MCom_MouseDown;
        /// <summary>
        /// 鼠标移动时委派
        /// </summary>
        public event MouseEventHandler MCom_MouseMove;
        /// <summary>
        /// 鼠标释放时委派
        /// </summary>
        public event MouseEventHandler MCom_MouseUp;

        public enum UIType { UI_BUTTON, UI_TABLEVIEW, UI_MENU };
        public UIType type;
        /// <summary>
        /// Shared across all nodes: the constructor ignores its id argument and takes the next
        /// value from this counter, so the first node made gets 1 and the next 2.
        /// </summary>
        public static int idGen = 0;
        public int id;
        public int width;
        public int height;
        public int posX = 0;
        public int posY = 0;
        public string name;

        /// <summary>
        /// Position relative to the tree root, found by adding PosX up the parent chain: a node at
        /// 20 inside a panel at 100 inside a root at 0 gives 120.
        /// </summary>
        public int getXInParentTopestView()
        {
            if (parent != null)
            {
                return parent.getXInParentTopestView() + PosX;
            }
            else return PosX;
        }
        /// <summary>
        /// Same sum for y, used by onMouseMove to make pressed-node coordinates local.
        /// </summary>
        public int getYInParentTopestView()
        {
            if (parent != null)
            {
                return parent.getYInParentTopestView() + posY;
            }
            else return posY;
        }

        /// <summary>
        /// Set by addChild; null for the root.
        /// </summary>
        private XUiObject parent = null;
        // 包含的MComponet UI元素集合
        private ArrayList children = new ArrayList();
        /// <summary>
        /// 父级Panel
        /// </summary>
        private CLButtonDownFilter buttonDownFilter;
        /// <summary>
        /// onMouseMove only tracks hover over this node itself while this is true; init sets it
        /// false.
        /// </summary>
        private bool isSelected;

        /// <summary>
        /// Proxies to the filter, so setting it on any node in the tree is seen by all; with no
        /// filter the setter drops the value.
        /// </summary>
        public XUiObject curMouseDownUiNode
        {
            get
            {
                if (buttonDownFilter != null)
                    return buttonDownFilter.curMouseDownUiNode;
                return null;
            }
            set
            {
                if (buttonDownFilter != null)
                    buttonDownFilter.curMouseDownUiNode = value;
            }
        }
        public XUiObject lastMouseMoveOnUiNode
        {
            get
            {
                if (buttonDownFilter != null)
                    return buttonDownFilter.lastMouseMoveOnUiNode;
                return null;
            }
            set
            {
                if (buttonDownFilter != null)
                    buttonDownFilter.lastMouseMoveOnUiNode = value;
            }
        }

        public XUiObject(int id)
        {
            this.id = idGen = idGen + 1;
            init();
        }

        // 所有的成员属性
        public UIType Type
        {
            get { return type; }
            set { type = value; }
        }
        public int ID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        //------------------------左上点位置---------------------------
        [CategoryAttribute("位置"), DescriptionAttribute("位置 X")]
        public int PosX
        {
            get
            {
                return posX;
            }
            set
            {
                posX = value;
            }
        }
        /// <summary>
        /// The Category and Description attributes group and label these properties when a node is
        /// a PropertyGrid's SelectedObject.
        /// </summary>
        [CategoryAttribute("位置"), DescriptionAttribute("位置 Y")]
        public int PosY
        {
            get
            {
                return posY;
            }
            set
            {
                posY = value;
            }
        }
        //-------------------------大小-----------------------------
        [CategoryAttribute("大小"), DescriptionAttribute("宽度")]
        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }

        [CategoryAttribute("大小"), DescriptionAttribute("高度")]
        public int Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
            }
        }

        //-------------------------名字-----------------------------
        [CategoryAttribute("名字"), DescriptionAttribute("名字")]
        public String Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        //------------------------------------------------------------
        /// <summary>
        /// 移动时更新引擎实时数据
        /// </summary>
        public virtual void move(int x, int y, Point startPt)
        {
            // Screen y grows downward while the sent y grows upward, hence the subtraction.
            // Example: a node at (100, 50) dragged from (10, 10) to (30, 40) sends (120, 20); posX
            // and posY stay unchanged until moveEnd.
            CocosApi.ChangeBaseProperty(name, PosX + x - startPt.X, PosY - y + startPt.Y, Width, Height, id);
        }
        /// <summary>
        /// 移动结束
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="startPt"></param>
        /// <param name="propertyGrid"></param>
        public virtual void moveEnd(int x, int y, Point startPt, PropertyGrid propertyGrid)
        {
            // Same formula as move, so releasing where the last move happened leaves the engine
            // and the stored position equal.
            posX = PosX + x - startPt.X;
            posY = PosY - y + startPt.Y;
        }
        /// <summary>
        /// 生成Lua代码
        /// </summary>
        /// <returns></returns>
        public virtual String genLuaScript()
        {
            // Subclasses that emit Lua override this; the base emits nothing.
            return "";
        }
        /// <summary>
        /// Each node listens to its own events, so raising MCom_MouseDown runs MComponent_MouseDown
        /// on the same node.
        /// </summary>
        public void init()
        {
            // 订阅Component的鼠标事件
            MCom_MouseDown += new MouseEventHandler(MComponent_MouseDown);
            MCom_MouseMove += new MouseEventHandler(MComponent_MouseMove);
            MCom_MouseUp += new MouseEventHandler(MComponent_MouseUp);

            isSelected = false;
        }

        public virtual bool onMouseDown(XUiObject sender, MouseEventArgs ee)
        {
            bool handle = false;
            // Makes the point local to this node. Example: a node at (100, 50) sized 80 by 30 gets
            // (150, 70) as (50, 20), a hit; children then subtract their own position from that.
            MouseEventArgs e = new MouseEventArgs(ee.Button, ee.Clicks, ee.X - PosX, ee.Y - PosY, ee.Delta);
            if (children.Count > 0)   // Component是否含有Children
            {
                // Children are tried from last added to first, so the topmost one wins and the
                // first hit stops the search.
                for (int i = children.Count - 1; i >= 0; i--)
                {
                    XUiObject ctrl = (XUiObject)children[i];
                    handle = ctrl.onMouseDown(ctrl, e);
                    if (handle)
                    {
                        return true;
                    }
                }
            }

            // The test includes both edges, so x equal to width still hits.
            if (!handle && e.X >= 0 && e.Y >= 0 && e.X <= width && e.Y <= height)
            {
                // 鼠标按下时发送委派（如果有人订阅的话）
                if (MCom_MouseDown != null)
                {
                    MCom_MouseDown(this, e);
                }

                // Records the deepest hit node; the filter then starts a drag unless it is the
                // root.
                curMouseDownUiNode = this;
                return true;
            }

            return false;
        }

        public bool onMouseMove(XUiObject sender, MouseEventArgs ee)
        {
            bool handle = false;
            MouseEventArgs e = new MouseEventArgs(ee.Button, ee.Clicks, ee.X - PosX, ee.Y - PosY, ee.Delta);
            // While a node is pressed, every move goes to it with coordinates relative to its
            // root-relative position, no hit test is made, and the move counts as handled.
            XUiObject lastDown = curMouseDownUiNode;
            if (null != lastDown)
            {
                e = new MouseEventArgs(ee.Button, ee.Clicks, ee.X - lastDown.getXInParentTopestView(), ee.Y - lastDown.getYInParentTopestView(), ee.Delta);
                // 鼠标移动时发送委派（如果有人订阅的话）
                if (lastDown.MCom_MouseMove != null)
                {
                    lastDown.MCom_MouseMove(lastDown, e);
                }
                return true;
            }
            else
            {

                if (children.Count > 0)   // Component是否含有Children
                {
                    for (int i = children.Count - 1; i >= 0; i--)
                    {
                        XUiObject ctrl = (XUiObject)children[i];
                        handle = ctrl.onMouseMove(ctrl, e);

                        if (handle)
                        {
                            return true;
                        }
                    }
                }

                // Only a selected node raises its own move event and becomes the hovered node; the
                // move counts as handled only when a handler is subscribed.
                if (!handle && isSelected)
                {
                    if (e.X >= 0 && e.Y >= 0 && e.X <= Width && e.Y <= Height)
                    {
                        if (lastMouseMoveOnUiNode != null && lastMouseMoveOnUiNode != this)
                        {
                            lastMouseMoveOnUiNode = null;
                        }
                        lastMouseMoveOnUiNode = this;
                        // 鼠标移动时发送委派（如果有人订阅的话）
                        if (MCom_MouseMove != null)
                        {
                            MCom_MouseMove(this, e);
                            return true;
                        }
                    }
                    else
                    {
                        // Leaving the node clears the hovered node only if it was this one, so
                        // another node's hover is kept.
                        if (lastMouseMoveOnUiNode != null && lastMouseMoveOnUiNode == this)
                        {
                            lastMouseMoveOnUiNode = null;
                        }
                    }
                }
                return false;
            }
        }


        /// <summary>
        /// 鼠标按下时
        /// </summary>
        protected virtual void MComponent_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The context menu opens at the point local to this node.
                UiHelper.getInstance().openContextMenuStrip(this, e.X, e.Y);
            }
        }

        /// <summary>
        /// 鼠标按下后移动
        /// </summary>
        protected virtual void MComponent_MouseMove(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// 鼠标释放
        /// </summary>
        protected virtual void MComponent_MouseUp(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Passes the shared filter down the whole subtree. Children added after this call get it
        /// from addChild.
        /// </summary>
        public void setParentTopestPanel(CLButtonDownFilter panelParent)
        {
            buttonDownFilter = panelParent;
            for (int i = children.Count - 1; i >= 0; i--)
            {
                XUiObject uiObject = (XUiObject)children[i];
                uiObject.setParentTopestPanel(panelParent);
            }
        }

        /// <summary>
        /// Appends a child, drawn above the earlier ones, with this node as its parent and this
        /// node's filter.
        /// </summary>
        public void addChild(XUiObject child)
        {
            children.Add(child);
            child.parent = this;
            child.setParentTopestPanel(buttonDownFilter);
        }

        public ArrayList getChildren()
        {
            // Returns the live list; adding through it skips the parent and filter setup that
            // addChild does.
            return children;
        }
    }
}
