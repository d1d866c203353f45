using System;
using System.Runtime.InteropServices;
using System.Text;

namespace EAPCADCommonHelper
{
    internal static class FormatChangeHelper
    {
        /// <summary>
        /// An unmanaged NUL-terminated UTF-8 copy of the text and its byte count.
        /// </summary>
        public static void StringToUtf8(string _text, ref IntPtr _ptr, ref int _len)
        {
            _ptr = Marshal.StringToCoTaskMemUTF8(_text);
            _len = Encoding.UTF8.GetByteCount(_text);
        }
        public static string IntPtr2String(IntPtr _ptr)
        {
            return Marshal.PtrToStringUTF8(_ptr);
        }
    }
}
