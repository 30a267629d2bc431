/*
 * As a message filter, it sees mouse messages before dispatch and turns those aimed at the engine
 * window into designer actions on a tree of XUiObject nodes rooted at curShowUiObj. A left press
 * hit-tests the tree, which records the pressed node in this filter; if that node is not the root,
 * a drag starts, moves push live positions to the engine, and the release commits the position.
 * Every left release clears the pressed node. A right press opens the form's context menu and
 * hit-tests the tree. setForm must be called before a drag ends or a right press arrives, since
 * both use form.
 */
using System.Windows.Forms;
using System.Drawing;
using ui_designer.ui;

namespace ui_designer
{
    public class CLButtonDownFilter : IMessageFilter
    {
        /// <summary>
        /// Press point of the current drag, in engine-window client pixels; startFlag is true only
        /// between a press on a non-root node and the next left release.
        /// </summary>
        private Point startPt = new Point(0, 0);
        private bool startFlag = false;
        private int lastMovex;
        private int lastMovey;

        /// <summary>
        /// Shared by every node given this filter: XUiObject's curMouseDownUiNode and
        /// lastMouseMoveOnUiNode properties read and write these two fields.
        /// </summary>
        public XUiObject curMouseDownUiNode;
        public XUiObject lastMouseMoveOnUiNode;
        public XUiObject curShowUiObj;

        public XUiObject CurShowUiObj
        {
            get { return curShowUiObj; }
            set { curShowUiObj = value; }
        }

        private XUiObject curSelectUiObj = null;

        private UiForm form;

        public CLButtonDownFilter()
        {
            // The root covers a 480 by 320 area at the origin and gets this filter, so children
            // added to it later share the pressed-node state.
            curShowUiObj = new XUiObject(1);
            curShowUiObj.PosX = 0;
            curShowUiObj.PosY = 0;
            curShowUiObj.Width = 480;
            curShowUiObj.Height = 320;
            curShowUiObj.setParentTopestPanel(this);
        }

        public bool PreFilterMessage(ref Message m)
        {
            // Always returns false below, so every message still reaches its window after this
            // handling.
            switch (m.Msg)
            {
                case 0x0201: // 鼠标按下
                    {
                        // GetHWnd is queried on each message; messages for any other window are
                        // ignored.
                        if (((int)m.HWnd) == CocosApi.GetHWnd())
                        {
                            // The low word of LParam is x and the high word is y, both read as
                            // unsigned; for example 0x00A00140 gives x 320 and y 160.
                            int x = m.LParam.ToInt32() & 0xFFFF;
                            int y = m.LParam.ToInt32() >> 16 & 0xFFFF;
                            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 1);
                            // onMouseDown sets curMouseDownUiNode to the node it hits, through the
                            // filter set on the root.
                            bool b = curShowUiObj.onMouseDown(curShowUiObj, e);
                            // The root stands for the empty screen: a press on any other node
                            // starts dragging it.
                            if (b && curMouseDownUiNode != curShowUiObj)
                            {
                                curSelectUiObj = curMouseDownUiNode;
                                startPt = new Point(x, y);
                                startFlag = true;
                            }
                            if (!b)
                            {
                                if (e.Button == MouseButtons.Left)
                                {
                                    lastMovex = e.X;
                                    lastMovey = e.Y;
                                }
                            }
                        }
                        break;
                    }
                case 0x0200: // 鼠标移动
                    {
                        if (((int)m.HWnd) == CocosApi.GetHWnd())
                        {
                            // The cursor is reapplied on every move with the style held by
                            // UiHelper.
                            CocosApi.setCursor(UiHelper.getInstance().CurCursorStyle);
                            int x = m.LParam.ToInt32() & 0xFFFF;
                            int y = m.LParam.ToInt32() >> 16 & 0xFFFF;
                            if (startFlag)
                            {
                                // move computes the position from startPt, not from the previous
                                // move, so each update is absolute for the whole drag.
                                curSelectUiObj.move(x, y, startPt);
                            }
                            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 1);
                            // While a node is pressed, onMouseMove routes the move to that node
                            // and returns true.
                            bool b = curShowUiObj.onMouseMove(curShowUiObj, e);
                            if (!b)
                            {
                                if (e.Button == MouseButtons.Left)
                                {
                                    int movex = e.X - lastMovex;
                                    int movey = e.Y - lastMovey;
                                    lastMovex = e.X;
                                    lastMovey = e.Y;
                                }
                            }
                        }
                        break;
                    }
                case 0x0202: // 鼠标抬起
                    {
                        if (((int)m.HWnd) == CocosApi.GetHWnd())
                        {
                            int x = m.LParam.ToInt32() & 0xFFFF;
                            int y = m.LParam.ToInt32() >> 16 & 0xFFFF;
                            // Ends a drag that the press started, then clears the pressed node
                            // so that the next move hit-tests again.
                            if (startFlag)
                            {
                                // moveEnd commits the position and may show the node in the form's
                                // property grid, so form must be set.
                                curSelectUiObj.moveEnd(x, y, startPt, form.getPropertyGrid());
                            }
                            startFlag = false;
                            startPt.X = 0;
                            startPt.Y = 0;
                            curMouseDownUiNode = null;
                        }
                        break;
                    }
                // Right button down, handled only when the message is for the engine window. It
                // opens the form's context menu at the click.
                case 0x0204:
                    {
                        if (((int)m.HWnd) == CocosApi.GetHWnd())
                        {
                            int x = m.LParam.ToInt32() & 0xFFFF;
                            int y = m.LParam.ToInt32() >> 16 & 0xFFFF;
                            // Coordinates are passed as engine-window client pixels.
                            form.openContextMenu(x, y);
                            // cocos2dx 内部鼠标点击处理
                            MouseEventArgs e = new MouseEventArgs(MouseButtons.Right, 1, x, y, 1);
                            // A right press never starts a drag, even when it hits a node.
                            bool b = curShowUiObj.onMouseDown(curShowUiObj, e);
                            if (!b)
                            {
                                if (e.Button == MouseButtons.Right)
                                {
                                    lastMovex = e.X;
                                    lastMovey = e.Y;
                                }
                            }
                        }
                        break;
                    }
                default:
                    break;
            }
            return false;
        }


        /// <summary>
        /// Also passes the form to the UiHelper singleton.
        /// </summary>
        public void setForm(UiForm f)
        {
            form = f;
            UiHelper.getInstance().setForm(f);
        }
    }
}
