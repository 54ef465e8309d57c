/*
 * Converts JSON text into plain .NET objects and stores them in a dictionary the caller supplies,
 * using the JsonTextReader from Draverio.Common.Files.Json. LoadJson walks the properties of the
 * root object and hands each to LoadJsonNode, which calls the recursive ParseValue and stores
 * results that are not null. Arrays become List<object>, objects become SortedDictionary<string,
 * object>, and anything else is the reader's scalar value. A parse failure inside a value is
 * swallowed and becomes null, so that part is dropped while the rest still loads.
 */
using Draverio.Common.Files.Json;
using Draverio.Common.LLM.Agents;
using System;
using System.Collections.Generic;
using System.IO;

namespace Draverio.LLM.Agents
{
    public static class LLM_AgentJson
    {
        /// <summary>
        /// Merges into dict: keys found in the JSON overwrite existing entries, and other entries
        /// stay. It throws only when the reader reports an error up front. A null root leaves dict
        /// untouched.
        /// </summary>
        public static void LoadJson(IDictionary<string, object> dict, string json_text)
        {
            var jreader = new StringReader(json_text);
            var jparser = new JsonTextReader(jreader);
            if (jparser.Error != null)
            {
                throw new Exception(jparser.Error.ToString());
            }

            var rootobj = jparser.GetRootObject();
            if (rootobj == null) { return; }

            string name = null;
            JsonTextReader.JsonObject jobj = null;
            while (rootobj.NextProperty(out name, out jobj))
            {
                LoadJsonNode(dict, name, jobj);
            }
        }

        public static void LoadJsonNode(IDictionary<string, object> dict, string name,
            JsonTextReader.JsonObject node)
        {
            try
            {
                var val = ParseValue(node);
                // Null values, including a subtree whose parsing threw, are skipped, so a key is
                // never stored with null.
                if (val != null)
                {
                    dict[name] = val;
                }
            }
            catch (Exception) { }
        }

        public static object ParseValue(JsonTextReader.JsonObject node)
        {
            try
            {
                // The opening character decides the shape: '[' gives a list, '{' gives a sorted
                // dictionary, and anything else is read as a scalar.
                char brace = node.StartBraceChar;
                switch (brace)
                {
                    case '[':
                        {
                            var _list = new List<object>();
                            JsonTextReader.JsonObject json_value = null;
                            while (node.NextArrayItem(out json_value))
                            {
                                object _val = ParseValue(json_value);
                                if (_val != null)
                                {
                                    _list.Add(_val);
                                }
                            }
                            return _list;
                        }
                    case '{':
                        {
                            var _dict = new SortedDictionary<string, object>();
                            JsonTextReader.JsonObject json_value = null;
                            string _name = null;
                            while (node.NextProperty(out _name, out json_value))
                            {
                                // Properties with an empty name or no value are skipped, as are
                                // nested values that parse to null.
                                if (!string.IsNullOrEmpty(_name) && json_value != null)
                                {
                                    object _val = ParseValue(json_value);
                                    if (_val != null)
                                    {
                                        _dict[_name] = _val;
                                    }
                                }
                            }
                            return _dict;
                        }
                    default:
                        return node.Value();
                }
            }
            catch (Exception) { }
            return null;
        }
    }
}
