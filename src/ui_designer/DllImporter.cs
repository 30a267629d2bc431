using System;
using System.Runtime.InteropServices;

namespace ui_designer
{
    /// <summary>
    /// Loads a native library at run time and calls its exports through delegate types. The export
    /// is named after the delegate type less its leading M, so MGameLoop calls GameLoop. Windows
    /// loads through kernel32, Mono on Linux through libdl.
    /// </summary>
    class DllImporter
    {
        private IntPtr handle = IntPtr.Zero;

        private static bool isUnix
        {
            get { return Environment.OSVersion.Platform == PlatformID.Unix; }
        }

        [DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr LoadLibrary(String path);
        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        private static extern IntPtr GetProcAddress(IntPtr module, String name);
        [DllImport("kernel32")]
        private static extern bool FreeLibrary(IntPtr module);

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(String path, int flags);
        [DllImport("libdl.so.2")]
        private static extern IntPtr dlsym(IntPtr module, String name);
        [DllImport("libdl.so.2")]
        private static extern int dlclose(IntPtr module);

        public void Open(String path)
        {
            // 2 is RTLD_NOW: every symbol is resolved at load time.
            handle = isUnix ? dlopen(path, 2) : LoadLibrary(path);
            if (handle == IntPtr.Zero)
            {
                throw new DllNotFoundException(path);
            }
        }

        public void Close()
        {
            if (handle != IntPtr.Zero)
            {
                if (isUnix)
                    dlclose(handle);
                else
                    FreeLibrary(handle);
                handle = IntPtr.Zero;
            }
        }

        public TResult Invoke<TDelegate, TResult>(params object[] args)
        {
            String name = typeof(TDelegate).Name.Substring(1);
            IntPtr proc = isUnix ? dlsym(handle, name) : GetProcAddress(handle, name);
            if (proc == IntPtr.Zero)
            {
                throw new EntryPointNotFoundException(name);
            }
            Delegate function = Marshal.GetDelegateForFunctionPointer(proc, typeof(TDelegate));
            return (TResult)function.DynamicInvoke(args);
        }
    }
}
