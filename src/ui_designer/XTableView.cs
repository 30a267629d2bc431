/*
 * Table-view node for the designer: it sets its type to UI_TABLEVIEW, drags through the base move,
 * becomes the property grid's selected object after a drag, and keeps the empty base Lua script.
 */
using System.Windows.Forms;
using System.Drawing;
using ui_designer.ui;

namespace ui_designer
{
    class XTableView : XUiObject
    {
        public XTableView(int id)
            : base(id)
        {
            type = XUiObject.UIType.UI_TABLEVIEW;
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
