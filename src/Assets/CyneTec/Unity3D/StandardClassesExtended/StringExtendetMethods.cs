/*
 * WordWrap splits text on Newline and then cuts each line longer than width, using BreakLine to
 * find the last whitespace in the allowed span. It appends Newline after every piece and skips the
 * whitespace after each cut. For "aaa bbb ccc" with width 5 it gives "aaa", "bbb" and "ccc" on
 * three lines.
 */
using System;
using System.Text;

namespace Assets.CyneTec.Unity3D.StandardClassesExtended
{
    public static class StringExtendetMethods
    {
        /// <summary>
        /// A mutable static value: changing it alters both how input lines are split and which
        /// separator the output uses.
        /// </summary>
        public static string Newline = Environment.NewLine;
        public static string WordWrap(this string text, int width)
        {
            int pos, next;
            StringBuilder sb = new StringBuilder();

            // A width below 1 returns the input unchanged, without wrapping.
            if (width < 1)
                return text;
        
            for (pos = 0; pos < text.Length; pos = next)
            {
                int eol = text.IndexOf(Newline, pos);
                if (eol == -1)
                    next = eol = text.Length;
                else
                    next = eol + Newline.Length;

                if (eol > pos)
                {
                    do
                    {
                        int len = eol - pos;
                        if (len > width) len = BreakLine(text, pos, width);
                        sb.Append(text, pos, len);
                        sb.Append(Newline);

                        // Trim whitespace following break
                        pos += len;
                        while (pos < eol && Char.IsWhiteSpace(text[pos])) pos++;
                    }
                    while (eol > pos);
                }
                else sb.Append(Newline); // Empty line
            }
            // Trim drops the Newline added after the last piece, and also any leading or trailing
            // whitespace of the whole result.
            return sb.ToString().Trim();
        }

        public static int BreakLine(string text, int pos, int max)
        {
            // Find last whitespace in line
            int i = max - 1;
            while (i >= 0 && !Char.IsWhiteSpace(text[pos + i])) i--;
            // With no whitespace in the first max characters, the word itself is cut at max.
            if (i < 0) return max; // Found no whitespace; hard break

            // Find last non-whitespace character
            while (i >= 0 && Char.IsWhiteSpace(text[pos + i])) i--;
            // This only happens when a line starts with whitespace; WordWrap then emits an empty
            // piece and its whitespace skip moves pos forward.
            if (i < 0) return 0; // Entire line is whitespace

            // Compute length of content (including the non-ws character)
            return i + 1;
        }
    }
}
