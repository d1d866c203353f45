/*
 * Wraps one JSON object from the command configuration and gives typed access to nested command
 * entries, their procedure lists and each procedure's body type. Nested objects come back as new
 * wrappers around the inner tokens, so one instance can be walked from the file root down to a
 * single procedure.
 */
using JsonObjectHelper;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace EAPCADCmdInvokeHelper
{
    internal class EAPCmdCfgBody : JsonObject
    {
        public EAPCmdCfgBody GetCmdCfgObjectValue(string _property)
        {
            EAPCmdCfgBody _result = new EAPCmdCfgBody();
            // The cast throws if the property holds a non-object value; a missing property yields
            // a wrapper around null rather than a null result.
            // It wraps a copy, so that a caller's changes don't stick to this object.
            _result.m_jsonObject = (JObject)m_jsonObject[_property]?.DeepClone();
            return _result;
        }
        /// <summary>
        /// The wrappers share this object's children rather than copies, so edits made through them
        /// change this tree. A missing property throws, and any element that isn't a JSON object
        /// fails the cast.
        /// </summary>
        public List<EAPCmdCfgBody> GetCmdCfgObjectListValue(string _property)
        {
            List<EAPCmdCfgBody> _result = new List<EAPCmdCfgBody>();
            foreach (JToken _value in m_jsonObject[_property].Children())
            {
                EAPCmdCfgBody _object = new EAPCmdCfgBody();
                _object.m_jsonObject = (JObject)_value;
                _result.Add(_object);
            }
            return _result;
        }

        public enum PROCEDURE_BODY_TYPE
        {
            PROCEDURE_BODY_UNKNOWN = -1,
            PROCEDURE_BODY_SCRIPT = 0,
            PROCEDURE_BODY_DLL = 1,
            PROCEDURE_BODY_COM = 2,
            PROCEDURE_BODY_EXE = 3
        };

        /// <summary>
        /// Matching is exact and case-sensitive, so "script" or a missing Type key both give
        /// PROCEDURE_BODY_UNKNOWN; the value "C++DLL" selects the DLL body.
        /// </summary>
        public PROCEDURE_BODY_TYPE GetBodyType()
        {
            if (IsExistKey("Type"))
            {
                if (GetStringValue("Type") == "Script")
                {
                    return PROCEDURE_BODY_TYPE.PROCEDURE_BODY_SCRIPT;
                }
                if (GetStringValue("Type") == "C++DLL")
                {
                    return PROCEDURE_BODY_TYPE.PROCEDURE_BODY_DLL;
                }
                if (GetStringValue("Type") == "COM")
                {
                    return PROCEDURE_BODY_TYPE.PROCEDURE_BODY_COM;
                }
                if (GetStringValue("Type") == "Exe")
                {
                    return PROCEDURE_BODY_TYPE.PROCEDURE_BODY_EXE;
                }
            }
            return PROCEDURE_BODY_TYPE.PROCEDURE_BODY_UNKNOWN;
        }
    }
}
