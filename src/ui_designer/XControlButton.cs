/*
 * Designer node for a button: it drags like any node, shows itself in the property grid once a
 * drag ends, and emits Lua that creates, places and adds a Button.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ui_designer.ui;
using System.Drawing.Imaging;

namespace ui_designer
{
    class XControlButton : XUiObject
    {
        public XControlButton(int id)
            : base(id)
        {
            type = XUiObject.UIType.UI_BUTTON;
        }

        public override void move(int x, int y, Point startPt)
        {
            base.move(x, y, startPt);
        }

        public override void moveEnd(int x, int y, Point startPt, PropertyGrid propertyGrid)
        {
            base.moveEnd(x, y, startPt, propertyGrid);
            propertyGrid.SelectedObject = this;
        }
        public override string genLuaScript()
        {
            // For id 3 at (10, 20) the script is three lines: local button3 = Button:create(),
            // button3:setPosition(10, 20), uiLayer:addChild(button3).
            String result = "local button" + id + " = Button:create()\r\n";
            result += "button" + id + ":setPosition(" + posX + ", " + PosY + ")\r\n";
            result += "uiLayer:addChild(button" + id + ")\r\n";
            return result;
        }
    }
}
