/*
 * Menu node for the designer: it sets its type to UI_MENU, drags through the base move, and after
 * a drag ends becomes the property grid's selected object.
 */
using System.Windows.Forms;
using System.Drawing;
using ui_designer.ui;

namespace ui_designer
{
    class XMenu : XUiObject
    {
        public XMenu(int id)
            : base(id)
        {
            type = XUiObject.UIType.UI_MENU;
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
    }
}
