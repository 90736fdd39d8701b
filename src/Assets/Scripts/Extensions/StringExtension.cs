using System;

public static class StringExtension
{
    #region String
    public static bool IsNullOrEmpty(this string str)
    {
        return string.IsNullOrEmpty(str);
    }

    /// <summary>
    /// The text up to and including the first s: "demoooo" gives "demo".
    /// </summary>
    public static string RemoveEverythingAfterFirst(this string str, string s)
    {
        int index = str.IndexOf(s, StringComparison.Ordinal);

        if (index < 0)
        {
            return str;
        }

        return str.Substring(0, index + s.Length);
    }
    #endregion
}
