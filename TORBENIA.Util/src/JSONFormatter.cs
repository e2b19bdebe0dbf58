/*
 * Pretty-prints JSON-like text in one left-to-right pass. Each character is copied, and outside
 * double-quoted strings a line break and indentation are added after an opening bracket or comma
 * and before a closing bracket. Nothing is parsed or checked: the pass only tracks nesting depth
 * and whether it is inside a double-quoted string or between single quotes, so malformed input
 * still produces output.
 */
using System;
using System.Text;

namespace TORBENIA.Util
{
    public class JSONFormatter
    {
        public const string INDENT = "  ";

        public static string Format(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            // Line breaks and tabs are removed everywhere, inside strings too, before the pass;
            // spaces are kept as they stand.
            text = text.Replace(Environment.NewLine, string.Empty).Replace("\t", string.Empty);
            int indentLevel = 0;
            var sb = new StringBuilder();
            Action<StringBuilder, int> indent = (s, pos) =>
            {
                for (int i = 0; i < pos; i++)
                {
                    s.Append(INDENT);
                }
            };

            // Returns the nearest non-space character before index i, or null when there is none
            // or i is zero or less.
            Func<string, int, char?> backward = (s, i) =>
            {
                if (string.IsNullOrEmpty(s) || i <= 0)
                {
                    return null;
                }
                char? c = null;
                for (; i > 0 && !c.HasValue; i--)
                {
                    c = s[i - 1];
                    if (c.ToString() == " ")
                    {
                        c = null;
                    }
                }
                return c;
            };

            // Returns the nearest non-space character after index i, scanning up to but not
            // including the last character of s; null when none is found there.
            Func<string, int, char?> forward = (s, i) =>
            {
                if (string.IsNullOrEmpty(s) || i >= s.Length - 1)
                {
                    return null;
                }
                char? c = null;
                while (++i < s.Length - 1 && !c.HasValue)
                {
                    c = s[i];
                    if (c.ToString() == " ")
                    {
                        c = null;
                    }
                }
                return c;
            };

            bool writingString = false;
            // Between single quotes a double quote neither opens nor closes a string, but braces,
            // brackets and commas there are still formatted.
            bool writingChar = false;
            bool escaped = false;
            // For {"a":1,"b":[2]} the result is "{", then "a":1, at two spaces, "b":[ at two, 2 at
            // four, "]" at two and "}" at none, each on its own line; no space is added after a
            // colon.
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                // A quote after an unescaped backslash stays inside the string.
                if (ch == '"' && !writingChar && !escaped)
                {
                    writingString = !writingString;
                }
                // Only a backslash inside a string that is not itself escaped sets this, so after
                // two backslashes a quote still closes the string.
                escaped = writingString && ch == '\\' && !escaped;
                if (ch == '\'' && !writingString)
                {
                    writingChar = !writingChar;
                }
                if (writingString)
                {
                    sb.Append(ch);
                }
                else if (ch.ToString() == "{")
                {
                    indentLevel++;
                    sb.Append(ch);
                    sb.Append(Environment.NewLine);
                    indent(sb, indentLevel);
                }
                else if (ch.ToString() == "}")
                {
                    // Malformed input with extra closing braces drives indentLevel below zero;
                    // indent then writes nothing.
                    indentLevel--;
                    sb.Append(Environment.NewLine);
                    indent(sb, indentLevel);
                    sb.Append(ch);
                }
                else if (ch.ToString() == ",")
                {
                    sb.Append(ch);
                    sb.Append(Environment.NewLine);
                    indent(sb, indentLevel);
                }
                else if (ch.ToString() == "[")
                {
                    sb.Append(ch);
                    // The level only rises when the next non-space character is not "]", so "[]"
                    // and "[ ]" stay on one line.
                    char? c = forward(text, i);
                    if (c.HasValue && c.ToString() != "]")
                    {
                        indentLevel++;
                        sb.Append(Environment.NewLine);
                        indent(sb, indentLevel);
                    }
                }
                else if (ch.ToString() == "]")
                {
                    // Mirrors the "[" case, so an empty array does not lower the level it never
                    // raised.
                    char? c = backward(text, i);
                    if (c.HasValue && c.ToString() != "[")
                    {
                        indentLevel--;
                        sb.Append(Environment.NewLine);
                        indent(sb, indentLevel);
                    }
                    sb.Append(ch);
                }
                else
                {
                    sb.Append(ch);
                }
            }
            // Trim drops the line break and indent that a trailing comma or bracket left at the
            // end.
            return sb.ToString().Trim();
        }
    }
}
