/*
 * Runs one configured procedure according to its body type. A native library export is loaded and
 * called with a UTF-8 parameter buffer, or a helper program next to this assembly is started with
 * the procedure JSON. Excute is the entry point and hands off to ExcuteDll or ExcuteExe. Output
 * comes back through the ref string, and the bool reports whether the procedure could be found and
 * called.
 */
using EAPCADCommonHelper;
using Newtonsoft.Json.Linq;
using System;
using System.Runtime.InteropServices;

namespace EAPCADCmdInvokeHelper
{
    internal class EAPCmdExcutor
    {
        /// <summary>
        /// Both delegates use stdcall and return a native pointer. Delegate_Excute passes the
        /// parameter buffer and its byte length and receives a result length by reference.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public delegate IntPtr Delegate_Init();
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public delegate IntPtr Delegate_Excute(IntPtr _parameter,int _parameterLen,ref int _resultLen);

        /// <summary>
        /// Body types other than DLL and Exe leave _result unchanged and still return true.
        /// </summary>
        public static bool Excute(EAPCmdCfgBody _cfgProcedure,ref string _result, bool _initMFC = false)
        {
            switch (_cfgProcedure.GetBodyType())
            {
                case EAPCmdCfgBody.PROCEDURE_BODY_TYPE.PROCEDURE_BODY_SCRIPT:
                    {
                        break;
                    }
                case EAPCmdCfgBody.PROCEDURE_BODY_TYPE.PROCEDURE_BODY_DLL:
                    {
                        return ExcuteDll(_cfgProcedure, ref _result, _initMFC);
                    }
                case EAPCmdCfgBody.PROCEDURE_BODY_TYPE.PROCEDURE_BODY_COM:
                    {
                        break;
                    }
                case EAPCmdCfgBody.PROCEDURE_BODY_TYPE.PROCEDURE_BODY_EXE:
                    {
                        return ExcuteExe(_cfgProcedure, ref _result);
                    }
            }
            return true;
        }

        private static bool ExcuteDll(EAPCmdCfgBody _cfgProcedure, ref string _result, bool _initMFC)
        {
            EAPCADPathHelper _pathHelper = new EAPCADPathHelper();
            // BodyName is resolved through the environment-based path lookup; an empty path means
            // the library was not found, and nothing is loaded.
            string _bodyPath = _pathHelper.GetFilePathFromEnv(_cfgProcedure.GetStringValue("BodyName"));
            if (_bodyPath.Length == 0)
            {
                return false;
            }
            IntPtr _libraryAddress = DllWrapper.LoadLibrary(_bodyPath);
            if (_libraryAddress == IntPtr.Zero)
            {
                return false;
            }
            // Both InitCSharp and UnInitCSharp must be exported even when _initMFC is false;
            // otherwise the library is released and false is returned.
            Delegate_Init _initMFCDelegate = (Delegate_Init)DllWrapper.GetFunctionAddress(_libraryAddress, "InitCSharp", typeof(Delegate_Init));
            Delegate_Init _unInitMFCDelegate = (Delegate_Init)DllWrapper.GetFunctionAddress(_libraryAddress, "UnInitCSharp", typeof(Delegate_Init));
            if(_initMFCDelegate == null || _unInitMFCDelegate== null)
            {
                DllWrapper.ReleaseLibrary(_libraryAddress);
                return false;
            }

            string _procedureName = _cfgProcedure.GetStringValue("ProcedureName");
            Delegate_Excute _delegateExcute = (Delegate_Excute)DllWrapper.GetFunctionAddress(_libraryAddress, _procedureName, typeof(Delegate_Excute));
            if (_delegateExcute == null)
            {
                DllWrapper.ReleaseLibrary(_libraryAddress);
                return false;
            }
            string _parameter = _cfgProcedure.GetStringValue("Parameter");
            int _resultLen = 0;
            // The init and uninit exports surround only the procedure call, so the library's setup
            // is in place just while it runs.
            if (_initMFC)
            {
                _initMFCDelegate();
            }
            IntPtr _parameterPtr=IntPtr.Zero;
            int _parameterLen = 0;
            FormatChangeHelper.StringToUtf8(_parameter, ref _parameterPtr, ref _parameterLen);
            IntPtr _resultPtr =_delegateExcute(_parameterPtr, _parameterLen, ref _resultLen);
            if (_initMFC)
            {
                _unInitMFCDelegate();
            }
            // The returned pointer is read as NUL-terminated UTF-8 text, a null pointer as "";
            // _resultLen is not used to bound the read.
            string _s = FormatChangeHelper.IntPtr2String(_resultPtr) ?? "";

            // Cuts the text at the first NUL, so a result read as "ok\0x" becomes "ok"; with no
            // NUL the whole string is kept.
            int _endPos = _s.IndexOf('\0');
            if (_endPos == -1)
            {
                _endPos = _s.Length;
            }
            _result = _s.Substring(0, _endPos);
            // The library is released only after the result has been copied into a managed string,
            // since the returned pointer may point into memory owned by the library.
            DllWrapper.ReleaseLibrary(_libraryAddress);

            return true;
        }

        private static bool ExcuteCom(EAPCmdCfgBody _cfgProcedure, ref string _result)
        {
            return true;
        }

        private static bool ExcuteScript(EAPCmdCfgBody _cfgProcedure, ref string _result)
        {
            return true;
        }

        /// <summary>
        /// The helper program is expected next to this assembly and receives the whole procedure
        /// JSON as one argument.
        /// </summary>
        private static bool ExcuteExe(EAPCmdCfgBody _cfgProcedure, ref string _result)
        {
            // The helper's directory is everything before the last separator in this assembly's
            // location.
            string _filePath = System.Reflection.Assembly.GetExecutingAssembly().Location;
            int _pos = _filePath.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            var _exePath = _filePath.Substring(0, _pos) + System.IO.Path.DirectorySeparatorChar + "SydatoVault.exe";
            var _cmd = _cfgProcedure.ToJson();
            var _startInfo = new System.Diagnostics.ProcessStartInfo(_exePath);
            // ArgumentList passes the JSON as a single argument and quotes it as needed, so spaces
            // and quotes inside it survive.
            _startInfo.ArgumentList.Add(_cmd);
            using var _process = System.Diagnostics.Process.Start(_startInfo);
            // Blocks until the program exits; the exit code is not checked, so this path returns
            // true and leaves _result unchanged.
            _process.WaitForExit();
            return true;
        }
    }
}
