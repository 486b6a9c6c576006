using System;

namespace ThunderboltVisualScrutinizer
{
    static class Utils
    {
        /// <summary>
        /// The local time, in a form that can be part of a file name.
        /// </summary>
        public static string CurrentDateAndTime()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss");
        }

        /// <summary>
        /// Returns the text between the first occurrence of begin and the next occurrence of end,
        /// or an empty string when begin or end is missing or end immediately follows begin.
        /// </summary>
        public static string FindSubString(string text, string begin, string end)
        {
            if(text.Length < begin.Length || text.Length < end.Length)
            {
                return "";
            }

            var indexOfBegin = text.IndexOf(begin);
            if (indexOfBegin < 0)
            {
                return "";
            }
            var startIndex = indexOfBegin + begin.Length;

            var fullStringFromStart = text.Substring(startIndex, text.Length - startIndex);

            var indexOfEnd = fullStringFromStart.IndexOf(end);

            // An index of 0 means an empty value, which callers treat the same as not found.
            if(indexOfEnd <= 0)
            {
                return "";
            }

            return fullStringFromStart.Substring(0, indexOfEnd);
        }
    }
}
