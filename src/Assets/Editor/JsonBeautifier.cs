/*
 * Pretty-prints a JSON string in one pass over its characters. After an opening bracket or a comma
 * it breaks the line and indents, before a closing bracket it breaks the line and outdents, and
 * after a colon it adds a space. A flag tracks whether the scan is inside a string literal, so
 * brackets, commas and colons there are copied unchanged. Whitespace already in the input is
 * copied too. For example, {"a":1} becomes three lines: {, then four spaces and "a": 1, then }.
 */
using System;
using System.Linq;
using System.Text;

namespace Assets.Editor
{
    public class JsonBeautifier
    {

        public static String INDENT_STRING = "    ";

        //c'mon, we can write our own pretty print function surely
        public static String FormatJson(String str)
        {
            int indentation = 0;
            var inQuotes = false;
            var sb = new StringBuilder();
            for (var i = 0; i < str.Length; ++i)
            {
                var ch = str[i];
                switch (ch)
                {
                    case '{':
                    case '[':
                        sb.Append(ch);
                        if (!inQuotes)
                        {
                            sb.AppendLine();
                            // The level is raised before indenting, so content after an opener
                            // sits one level deeper than the opener.
                            Enumerable.Range(0, ++indentation).ForEach(item => sb.Append(INDENT_STRING));
                        }
                        break;
                    case '}':
                    case ']':
                        if (!inQuotes)
                        {
                            sb.AppendLine();
                            // The level is lowered before the indent is written. More closers than
                            // openers make it negative, and Enumerable.Range then throws.
                            Enumerable.Range(0, --indentation).ForEach(item => sb.Append(INDENT_STRING));
                        }
                        sb.Append(ch);
                        break;
                    case '"':
                        sb.Append(ch);
                        bool escaped = false;
                        var index = i;
                        // Counts the backslashes directly before the quote, and an odd count means
                        // the quote is escaped. After one backslash the quote does not toggle the
                        // flag. After two backslashes it still closes the string.
                        while (index > 0 && str[--index] == '\\')
                            escaped = !escaped;
                        if (!escaped)
                            inQuotes = !inQuotes;
                        break;
                    case ',':
                        sb.Append(ch);
                        if (!inQuotes)
                        {
                            sb.AppendLine();
                            Enumerable.Range(0, indentation).ForEach(item => sb.Append(INDENT_STRING));
                        }

                        break;
                    case ':':
                        sb.Append(ch);
                        if (!inQuotes)
                            sb.Append(" ");
                        break;
                    default:
                        sb.Append(ch);
                        break;
                }
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// Internal helper that runs an action on each element. It is used above to append one
    /// INDENT_STRING per indentation level.
    /// </summary>
    static class Extensions
    {
        public static void ForEach<T>(this System.Collections.Generic.IEnumerable<T> ie, Action<T> action)
        {
            foreach (var i in ie)
            {
                action(i);
            }
        }
    }
}
