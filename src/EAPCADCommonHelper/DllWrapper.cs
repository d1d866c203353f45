using System;
using System.Runtime.InteropServices;

namespace EAPCADCommonHelper
{
    /// <summary>
    /// Loads native libraries and binds their exports to delegates, on Windows and elsewhere.
    /// </summary>
    internal static class DllWrapper
    {
        /// <summary>
        /// IntPtr.Zero when the library can't be loaded.
        /// </summary>
        public static IntPtr LoadLibrary(string _path)
        {
            NativeLibrary.TryLoad(_path, out IntPtr _handle);
            return _handle;
        }
        /// <summary>
        /// null when the library lacks the export.
        /// </summary>
        public static Delegate GetFunctionAddress(IntPtr _handle, string _name, Type _delegateType)
        {
            if (!NativeLibrary.TryGetExport(_handle, _name, out IntPtr _address))
            {
                return null;
            }
            return Marshal.GetDelegateForFunctionPointer(_address, _delegateType);
        }
        public static void ReleaseLibrary(IntPtr _handle)
        {
            NativeLibrary.Free(_handle);
        }
    }
}
