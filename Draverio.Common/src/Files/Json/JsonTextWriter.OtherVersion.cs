/*
 * Writes JSON tokens to a TextWriter as they are called, without building a tree, and indents each
 * new line with one tab per open array or object. Two flags control commas: startofitem is true
 * right after an opener, so the first item gets no comma, and property is true right after a
 * property name, so its value gets none either. Each Start call pushes the outer startofitem and
 * each End call pops it, so calls must be balanced; an End on an empty stack throws from
 * Stack.Pop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Draverio.Common.Files.Json
{
    public class JsonTextWriter : IDisposable
    {
        TextWriter writer = null;
        /// <summary>
        /// True right after a line break, so the next token is preceded by tabs.
        /// </summary>
        bool startofline = true;
        /// <summary>
        /// Set by WritePropertyName and cleared by every value and container write.
        /// </summary>
        bool property = false;
        bool startofitem = true;
        /// <summary>
        /// Its Count is the current nesting depth, which WriteTabs uses for indentation.
        /// </summary>
        readonly Stack<bool> startofitem_stack = new Stack<bool>();

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="writer"></param>
        public JsonTextWriter(TextWriter writer)
        {
            this.writer = writer;
        }

        public void Dispose()
        {
            writer = null;
        }

        /// <summary>
        /// Replaces raw carriage return and line feed characters with their escapes in each
        /// fragment before it reaches the writer.
        /// </summary>
        private string Convert(string text)
        {
            var VV = new StringBuilder();
            foreach (char v in text)
            {
                switch (v)
                {
                    case '\n':
                        VV.Append("\\n");
                        break;
                    case '\r':
                        VV.Append("\\r");
                        break;
                    default: VV.Append(v); break;
                };
            }
            return VV.ToString();
        }

        private static string Escape(string text)
        {
            if (text == null) return text;
            var sb = new StringBuilder();
            foreach (char c in text)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 写
        /// </summary>
        /// <param name="text"></param>
        private void Write(string text)
        {
            text = Convert(text);
            writer.Write(text);
            startofline = false;
        }

        /// <summary>
        /// 写一行
        /// </summary>
        /// <param name="text"></param>
        private void WriteLine(string text)
        {
            text = Convert(text);
            writer.WriteLine(text);
            startofline = true;
        }

        /// <summary>
        /// 写制表符
        /// </summary>
        private void WriteTabs()
        {
            // Tabs are written only at the start of a line, one per open container; tokens on the
            // same line get none.
            if (startofline) Write(new string('\t', startofitem_stack.Count));
        }

        /// <summary>
        /// 写开始数组
        /// </summary>
        /// <param name="endline"></param>
        public void WriteStartArray(bool endline = true)
        {
            WriteTabs();
            // A comma goes before this container unless it is the first item in its parent or the
            // value of the property just named.
            if (!startofitem && !property) Write(",");
            if (endline) WriteLine("[");
            else Write("[");
            property = false;
            // Saves whether the parent was still at its first item, then starts the new container
            // fresh.
            startofitem_stack.Push(startofitem);
            startofitem = true;
        }

        /// <summary>
        /// 写结束数组
        /// </summary>
        /// <param name="endline"></param>
        public void WriteEndArray(bool endline = true)
        {
            property = false;
            startofitem = startofitem_stack.Pop();
            // The popped value is overwritten at once: once a container closes, its parent holds
            // at least one item, so the next sibling gets a comma.
            startofitem = false;
            // Tabs are written after the pop, so the closer lines up with its opener's depth.
            WriteTabs();
            if (endline) WriteLine("]");
            else Write("]");
        }

        /// <summary>
        /// 写开始对象
        /// </summary>
        /// <param name="endline"></param>
        public void WriteStartObject(bool endline = true)
        {
            WriteTabs();
            if (!startofitem && !property) Write(",");
            if (endline) WriteLine("{");
            else Write("{");
            property = false;
            startofitem_stack.Push(startofitem);
            startofitem = true;
        }

        /// <summary>
        /// 写结束对象
        /// </summary>
        /// <param name="endline"></param>
        public void WriteEndObject(bool endline = true)
        {
            property = false;
            startofitem = startofitem_stack.Pop();
            startofitem = false;
            WriteTabs();
            if (endline) WriteLine("}");
            else Write("}");
        }

        /// <summary>
        /// 写属性名
        /// </summary>
        /// <param name="name"></param>
        public void WritePropertyName(string name)
        {
            WriteTabs();
            // A comma goes before every name except the first in its object. After a value written
            // with endline, the comma lands at the start of the new line, e.g. a tab, then ,"b":.
            if (!startofitem) Write(",");
            Write("\"");
            Write(Escape(name));
            Write("\"");
            Write(":");
            // Tells the next value or container not to write a comma.
            property = true;
        }

        /// <summary>
        /// 写值
        /// </summary>
        /// <param name="endline"></param>
        public void WriteValue(string value, bool endline = false)
        {
            WriteTabs();
            // Every value is written as a quoted string, with the same comma rule as containers.
            if (!startofitem && !property) Write(",");
            Write("\"");
            Write(Escape(value));
            if (endline) WriteLine("\"");
            else Write("\"");
            property = false;
            // Marks the parent as holding an item, so the next sibling gets a comma.
            startofitem = false;
        }
    }
}
