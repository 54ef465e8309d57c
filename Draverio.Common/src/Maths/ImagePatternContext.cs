/*
 * Holds the hit rectangles cached under one context name, one ImagePatternReplaceStorage per
 * replace task, in task order.
 */
using System.Collections.Generic;
using System.Windows;

namespace Draverio.Common.Maths
{
    public class ImagePatternContext
    {
        private string name;

        /// <summary>
        /// Index i belongs to the task at index i in Replace. Entries can be null where Replace
        /// pads the list.
        /// </summary>
        private List<ImagePatternReplaceStorage> replacestorages = new List<ImagePatternReplaceStorage>();

        public ImagePatternContext(string _name)
        {
            name = _name;
        }

        public string Name
        {
            get { return name; }
        }

        public List<ImagePatternReplaceStorage> ReplaceStorages
        {
            get { return replacestorages; }
        }
    }

    public class ImagePatternReplaceStorage
    {
        public List<Int32Rect> Hits
        {
            get { return hits; }
        }

        private List<Int32Rect> hits = new List<Int32Rect>();

        public ImagePatternReplaceStorage()
        {
        }
    }
}
