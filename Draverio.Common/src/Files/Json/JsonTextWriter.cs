/*
 * Writes JSON text piece by piece, deriving commas and tab indentation from a small set of flags
 * rather than from a document model. Each Start call saves whether its level already had an item
 * and then opens a new level. The matching End call restores that level, so Start and End calls
 * must be balanced and properly nested. A property name must be followed by exactly one value,
 * array or object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
namespace Draverio.Common.Files.Json
{
    /// <summary>
    /// A text writer for writing json.
    /// </summary>
    public class JsonTextWriter : IDisposable
    {
        TextWriter writer;
        /// <summary>
        /// True right after a property name, so the value that follows writes no comma.
        /// </summary>
        bool property;
        bool startofline = true;
        /// <summary>
        /// Becomes false once the current level has an item, so the next item is preceded by a
        /// comma. The stack holds this flag for each enclosing level, and its count is the
        /// indentation depth.
        /// </summary>
        bool startofitem = true;
        readonly Stack<bool> startofitem_stack = new Stack<bool>();
        public JsonTextWriter(TextWriter writer)
        {
            this.writer = writer;
        }
        public void Dispose()
        {
            this.writer = null;
        }
        /// <summary>
        /// Every written piece passes through here, brackets included, so a raw line break inside a
        /// value becomes \n or \r. The line breaks added by WriteLine come after this conversion
        /// and stay real.
        /// </summary>
        private string Convert(string text)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in text)
            {
                switch (c)
                {
                    case '\n':
                        sb.Append("\\n");
                        break;
                    case '\r':
                        sb.Append("\\r");
                        break;
                    default:
                        sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Runs before Convert in Write. In the reverse order, the backslashes that Convert adds
        /// would be doubled.
        /// </summary>
        private static string Escape(string text)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in text)
            {
                switch (c)
                {
                    case '"':
                        sb.Append("\\\"");
                        break;
                    case '\\':
                        sb.Append("\\\\");
                        break;
                    case '\t':
                        sb.Append("\\t");
                        break;
                    default:
                        sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }
        private void Write(string text)
        {
            text = Convert(text);
            this.writer.Write(text);
            this.startofline = false;
        }
        private void WriteLine(string text)
        {
            text = Convert(text);
            this.writer.WriteLine(text);
            this.startofline = true;
        }
        /// <summary>
        /// Write the [Tab ('\t')] characters at the start of the line if needed.
        /// </summary>
        private void WriteTabs()
        {
            if (this.startofline)
            {
                this.Write(new string('\t', this.startofitem_stack.Count));
            }
        }
        /// <summary>
        /// Write the start of an array
        /// </summary>
        public void WriteStartArray(bool endline = true)
        {
            this.WriteTabs();
            if (!this.startofitem && !this.property) this.Write(",");
            if (endline) this.WriteLine("[");
            else this.Write("[");
            this.property = false;
            this.startofitem_stack.Push(this.startofitem);
            this.startofitem = true;
        }
        /// <summary>
        /// Write the end of an array
        /// </summary>
        public void WriteEndArray(bool endline = true)
        {
            this.property = false;
            // Popping lowers the depth, so the ']' is indented like its '['. The flag is then
            // forced to false because the closed array is itself an item of its parent, so a
            // following sibling gets a comma. An End with no matching Start makes Pop throw.
            this.startofitem = this.startofitem_stack.Pop();
            this.startofitem = false;
            this.WriteTabs();
            if (endline) this.WriteLine("]");
            else this.Write("]");
        }
        /// <summary>
        /// Write the start of an object
        /// </summary>
        public void WriteStartObject(bool endline = true)
        {
            this.WriteTabs();
            if (!this.startofitem && !this.property) this.Write(",");
            if (endline) this.WriteLine("{");
            else this.Write("{");
            this.property = false;
            this.startofitem_stack.Push(this.startofitem);
            this.startofitem = true;
        }
        /// <summary>
        /// Write the end of an object
        /// </summary>
        public void WriteEndObject(bool endline = true)
        {
            this.property = false;
            this.startofitem = this.startofitem_stack.Pop();
            // As in WriteEndArray, the closed object counts as an item of its parent.
            this.startofitem = false;
            this.WriteTabs();
            if (endline) this.WriteLine("}");
            else this.Write("}");
        }
        /// <summary>
        /// Write the property name
        /// </summary>
        public void WritePropertyName(string name)
        {
            this.WriteTabs();
            // The name leaves startofitem unchanged. The value written after it clears the flag,
            // so the next name gets its comma. After WriteStartObject, the names a and b with
            // values 1 and 2 give {"a":"1","b":"2"}, apart from the line break and tab after the
            // brace.
            if (!this.startofitem) this.Write(",");
            this.Write("\"");
            this.Write(Escape(name));
            this.Write("\"");
            this.Write(":");
            this.property = true;
        }
        /// <summary>
        /// Write the value
        /// </summary>
        public void WriteValue(string value, bool endline = false)
        {
            this.WriteTabs();
            // Every value is written as a quoted string, so numbers and literals passed here also
            // come out quoted.
            if(!this.startofitem && !this.property) this.Write(",");
            this.Write("\"");
            this.Write(Escape(value));
            if (endline) this.WriteLine("\"");
            else this.Write("\"");
            this.property = false;
            this.startofitem = false;
        }
    }
}
