/*
 * Looks up a command by id in the CAD program's Command.json and runs its procedure through
 * EAPCmdExcutor, returning the text that procedure produced. The configuration is loaded once in
 * the constructor. Each Invoke works on a deep copy of the command entry, so merged parameters
 * don't carry over to later calls.
 */
using EAPCADCommonHelper;
using JsonObjectHelper;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace EAPCADCmdInvokeHelper
{
    public class EAPCmdInvoker
    {
        private EAPCmdCfgBody m_cmdCfgFile = new EAPCmdCfgBody();
        private bool m_bInitMFC = false;

        public EAPCmdInvoker(string _cadName, bool _initMFC)
        {
            EAPCADPathHelper _pathHelper = new EAPCADPathHelper();
            string _cfgPath = _pathHelper.GetCADCfgPath(_cadName);
            m_cmdCfgFile.CreateFromFile(_cfgPath+ "/Command.json");
            m_bInitMFC = _initMFC;
        }
        /// <summary>
        /// Returns "" on every failure: a missing command, a missing Procedures key, a procedure
        /// without Type, BodyName and ProcedureName, or a failed run. An empty procedure list also
        /// gives "".
        /// </summary>
        public string Invoke(string _commandId,string _parameter = "")
        {
            if (!m_cmdCfgFile.IsExistKey(_commandId))
            {
                return "";
            }
            EAPCmdCfgBody _commandCfg = m_cmdCfgFile.GetCmdCfgObjectValue(_commandId);
            if (_commandCfg == null)
            {
                return "";
            }
            if (!_commandCfg.IsExistKey("Procedures"))
            {
                return "";
            }
            List<EAPCmdCfgBody> _procedures = _commandCfg.GetCmdCfgObjectListValue("Procedures");
            string _result = "";
            foreach (EAPCmdCfgBody _procedure in _procedures)
            {
                // The caller's JSON text is merged into the procedure's Parameter object before
                // the run.
                if (_parameter.Length>0)
                {
                    var _cfgParameter = _procedure.GetObjectValue("Parameter");
                    var _paraObject = new JsonObject();
                    _paraObject.CreateFromString(_parameter);
                    _cfgParameter.Merge(_paraObject);
                    _procedure.SetObjectProperty("Parameter", _cfgParameter);
                }
                bool _bRet = _procedure.IsExistKeys(new string[] { "Type", "BodyName", "ProcedureName" });
                if (!_bRet)
                {
                    return "";
                }
                _bRet = EAPCmdExcutor.Excute(_procedure,ref _result,m_bInitMFC);
                if (!_bRet)
                {
                    return "";
                }
                // Only the first procedure runs; the loop stops after it.
                break;
            }
            return _result;
        }

    }
  
}
