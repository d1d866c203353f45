using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.IO;

namespace JsonObjectHelper
{
    /// <summary>
    /// Wraps one JSON object read from a file or a string.
    /// </summary>
    internal class JsonObject
    {
        protected JObject m_jsonObject = new JObject();

        public void CreateFromFile(string _path)
        {
            m_jsonObject = JObject.Parse(File.ReadAllText(_path));
        }
        public void CreateFromString(string _text)
        {
            m_jsonObject = JObject.Parse(_text);
        }
        public bool IsExistKey(string _key)
        {
            return m_jsonObject.ContainsKey(_key);
        }
        public bool IsExistKeys(IEnumerable<string> _keys)
        {
            foreach (string _key in _keys)
            {
                if (!IsExistKey(_key))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// A string value as it is, any other value as its JSON text, "" when the key is absent.
        /// </summary>
        public string GetStringValue(string _key)
        {
            JToken _value = m_jsonObject[_key];
            if (_value == null)
            {
                return "";
            }
            return _value.Type == JTokenType.String ? (string)_value : _value.ToString(Formatting.None);
        }
        /// <summary>
        /// The object under the key, or an empty object when the key is absent.
        /// </summary>
        public JsonObject GetObjectValue(string _key)
        {
            JsonObject _result = new JsonObject();
            if (m_jsonObject[_key] is JObject _value)
            {
                _result.m_jsonObject = _value;
            }
            return _result;
        }
        /// <summary>
        /// The other object's keys override or extend this object's.
        /// </summary>
        public void Merge(JsonObject _other)
        {
            foreach (JProperty _property in _other.m_jsonObject.Properties())
            {
                m_jsonObject[_property.Name] = _property.Value;
            }
        }
        public void SetObjectProperty(string _key, JsonObject _object)
        {
            m_jsonObject[_key] = _object.m_jsonObject;
        }
        public string ToJson()
        {
            return m_jsonObject.ToString(Formatting.None);
        }
    }
}
