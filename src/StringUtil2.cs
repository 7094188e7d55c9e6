/*
 * String helpers for tab-separated placeholder filling, replace-all, a separator splitter with
 * optional trimming, empty-piece dropping and backslash escapes, and loaders that split text
 * assets into lines or integers. Placeholder filling and splitIntegers both go through the
 * five-argument split, whose escape mode hands each piece to _escape for decoding.
 */
using UnityEngine;
using mySystem.util;

public class StringUtil2
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public static string replace(string value, string args)
    {
        // Pieces are trimmed and empty ones kept, so piece i fills every "<i>": "<0> has <1>" with
        // "cat\t3" gives "cat has 3", and empty args leave value unchanged.
        string[] arry = split(args, "\t");
        for (int i = 0; i < arry.GetLength(0); i++)
        {
            value = replace(value, "<" + i + ">", arry[i]);
        }
        return value;
    }

    /// <summary>
    /// Replaces every occurrence, searching again just after each inserted replacement.
    /// </summary>
    public static string replace(string value, string oldStr, string newStr)
    {
        // An empty oldStr returns at once; IndexOf would otherwise keep matching at start.
        if (oldStr.Length == 0)
        {
            return value;
        }
        int start = 0;
        for (; ; )
        {
            int index = value.IndexOf(oldStr, start);
            if (index == -1)
            {
                break;
            }

            value = value.Substring(0, index) + newStr + value.Substring(index + oldStr.Length);
            // Skipping past the inserted text keeps replace("aa", "a", "aa") finite: it yields
            // "aaaa" rather than growing endlessly.
            start = index + newStr.Length;
        }
        return value;
    }

    public static string[] split(string value, string sep)
    {
        return split(value, sep, true, false, false);
    }
    public static string[] split(string value, string sep, bool zeroSkip)
    {
        return split(value, sep, true, zeroSkip, false);
    }
    public static string[] split(string text, string sep, bool trim, bool excludeZeroLength, bool escape)
    {
        // Null or empty text gives an empty array; otherwise a trailing separator yields a
        // trailing empty piece, since the remainder after it is still added.
        if (text == null || text.Length == 0)
        {
            return new string[] { };
        }

        System.Collections.Generic.List<string> vec = new System.Collections.Generic.List<string>();

        int oldIndex = 0;
        string result = string.Empty;
        for (; ; )
        {
            int index = text.IndexOf(sep, oldIndex);
            if (index == -1)
            {
                result += text.Substring(oldIndex);
            }
            else
            {
                if (escape)
                {
                    bool escapeNot = true;
                    // Counts the backslashes directly before the separator; an odd count means the
                    // separator is escaped.
                    for (int i = (index - 1); i >= oldIndex; i--)
                    {
                        if (text[i] == '\\')
                        {
                            escapeNot = !escapeNot;
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (!escapeNot)
                    {
                        // Drops only the last backslash, keeps the separator inside the piece and
                        // resumes after it: a\,b,c split on "," gives "a,b" and "c".
                        result += text.Substring(oldIndex, index - 1 - oldIndex) + sep;
                        oldIndex = index + sep.Length;
                        continue;
                    }
                }

                if (index >= text.Length)
                {
                    break;
                }
                result += text.Substring(oldIndex, index - oldIndex);
                oldIndex = index + sep.Length;
            }
            if (escape)
            {
                // Decoding happens before trimming, so a decoded tab or newline at a piece's edge
                // is trimmed away, and the zero-length check sees the trimmed piece.
                result = _escape(result);
            }
            if (trim)
            {
                result = result.Trim();
            }
            if (!excludeZeroLength || result.Length > 0)
            {
                vec.Add(result);
            }
            result = string.Empty;
            if (index == -1)
            {
                break;
            }
        }

        string[] strings = new string[vec.Count];
        for (int i = 0; i < strings.Length; i++)
        {
            strings[i] = vec[i];
        }
        return strings;
    }

    public static string _escape(string text)
    {
        string result = string.Empty;
        int startIndex = 0;
        // After a backslash, only \\, \t and \n produce a character; any other escaped character,
        // or a lone trailing backslash, is dropped together with the backslash, so a\qb becomes
        // ab.
        for (; startIndex < text.Length; )
        {
            int index = text.IndexOf('\\', startIndex);
            if (index == -1)
            {
                result += text.Substring(startIndex);
                break;
            }
            result += text.Substring(startIndex, index - startIndex);

            if (index + 1 < text.Length)
            {
                char c = text[index + 1];
                if (c == '\\')
                {
                    result += '\\';
                }
                else if (c == 't')
                {
                    result += '\t';
                }
                else if (c == 'n')
                {
                    result += '\n';
                }
            }
            startIndex = index + 2;
        }
        return result;
    }

    public static string[] loadStringArray(TextAsset data, bool zeroSkip)
    {
        if (data == null)
        {
            return null;
        }
        // Splits only on '\n', so lines from CRLF text keep a trailing '\r' and zeroSkip does not
        // drop lines holding just '\r'; a null asset gives null.
        return data.text.Split(new char[] { "\n"[0] }, zeroSkip ? System.StringSplitOptions.RemoveEmptyEntries : System.StringSplitOptions.None);
    }

    public static int[] splitIntegers(string src, string sep)
    {
        // Trims and drops empty pieces, so "1, 2,,3" on "," gives 1, 2 and 3; a non-numeric piece
        // makes int.Parse throw.
        string[] strs = split(src, sep, true, true, false);
        int[] values = new int[strs.Length];
        for (int i = 0; i < values.Length; i++)
        {
            values[i] = int.Parse(strs[i]);
        }
        return values;
    }

    public static string formatString(string value, int len)
    {
        return formatString(value, len, ' ', false);
    }

    public static string formatString(string value, int len, char padding)
    {
        return formatString(value, len, padding, false);
    }

    public static string formatString(string value, int len, char padding, bool left)
    {
        string buffer = string.Empty;

        return buffer + value;
    }
}
