/*
 * Static front for the engine's native functions: each wrapper calls the shared DllImporter's
 * Invoke with a delegate type describing the native signature and returns its result. open and
 * close pass a library path to that importer and close it; every other method goes through the
 * same instance. The designer uses GetHWnd to pick out messages for the engine window,
 * ChangeBaseProperty to move nodes live and setCursor on mouse moves.
 */
using System;
using System.Security;

namespace ui_designer
{
    class CocosApi
    {
        private static readonly DllImporter mDll = new DllImporter();
        public delegate bool MInitializeApplication(Int32 hwnd);
        /// <summary>
        /// Takes the host window handle as a 32-bit integer.
        /// </summary>
        public static bool InitializeApplication(Int32 hwnd)
        {
            return mDll.Invoke<MInitializeApplication, bool>(hwnd);
        }

        public delegate bool MGameCleanUp();
        public static bool GameCleanUp()
        {
            return mDll.Invoke<MGameCleanUp, bool>();
        }

        public delegate bool MGameLoop(float interval);
        public static bool GameLoop(float interval)
        {
            return mDll.Invoke<MGameLoop, bool>(interval);
        }

        public delegate bool MAddTableView(String name, Int32 posX, Int32 posY, Int32 width, Int32 height, Int32 id);  // 表格
        public static bool AddTableView(String name, Int32 posX, Int32 posY, Int32 width, Int32 height, Int32 id)
        {
            return mDll.Invoke<MAddTableView, bool>(name, posX, posY, width, height, id);
        }


        public delegate bool MAddControlButton(String name, Int32 posX, Int32 posY, Int32 width, Int32 height, Int32 id);  // Button
        public static bool AddControlButton(String name, Int32 posX, Int32 posY, Int32 width, Int32 height, Int32 id)
        {
            return mDll.Invoke<MAddControlButton, bool>(name, posX, posY, width, height, id);
        }

        public delegate bool MChangeBaseProperty(String name, Int32 posX, Int32 posY, Int32 width, Int32 height, Int32 id); // 改变Node基础属性 pos, size
        /// <summary>
        /// XUiObject.move passes a y that rises as the mouse moves up the window.
        /// </summary>
        public static bool ChangeBaseProperty(String name, Int32 posX, Int32 posY, Int32 width, Int32 height, Int32 id)
        {
            return mDll.Invoke<MChangeBaseProperty, bool>(name, posX, posY, width, height, id);
        }

        public delegate int MGetHWnd();

        /// <summary>
        /// The filter compares this value with each message's window handle.
        /// </summary>
        public static int GetHWnd()
        {
            return mDll.Invoke<MGetHWnd, Int32>();
        }

        public static void open(String path)
        {
            mDll.Open(path);
        }
        public static void close()
        {
            mDll.Close();
        }

        public delegate bool MSetCursor(Int32 type);
        public static bool setCursor(Int32 type)
        {
            return mDll.Invoke<MSetCursor, bool>(type);
        }
    }
}
