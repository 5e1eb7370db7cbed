/*
 * Compares strings so that digit runs compare by numeric value, putting item2 before item10, while
 * other characters compare by character code; it is an extension method on string.
 */
using System;
using System.Globalization;

public static class English
{
    public static int NaturalCompareTo(this string a, string b)
    {
        int ia = 0, ib = 0;                    

        while (ia < a.Length && ib < b.Length)
        {
            if (char.IsDigit(a[ia]) && char.IsDigit(b[ib]))
            {
                int aLength = 0,
                    bLength = 0;

                while (ia + aLength < a.Length && char.IsDigit(a[ia + aLength]))
                {
                    aLength++;
                }
                while (ib + bLength < b.Length && char.IsDigit(b[ib + bLength]))
                {
                    bLength++;
                }

                string sa = a.Substring(ia, aLength);
                string sb = b.Substring(ib, bLength);
                ia += aLength;
                ib += bLength;

                // Compared without parsing, so runs of any length work: leading zeros aside, the
                // longer run is larger, and equal lengths compare digit by digit. Equal values with
                // different padding, as 07 and 7, count as equal and the scan goes on.
                sa = sa.TrimStart('0');
                sb = sb.TrimStart('0');
                int c = sa.Length != sb.Length ? sa.Length.CompareTo(sb.Length) : string.CompareOrdinal(sa, sb);
                if (c == 0)
                {
                    continue;
                }
                else
                {
                    return c;
                }
            }
            else if (a[ia] == b[ib])
            {
                ia++;
                ib++;
            }
            else
            {
                return a[ia].CompareTo(b[ib]);
            }
        }
        // When either string runs out, total length decides: a7 sorts before a07, since their
        // digit runs were equal.
        return a.Length.CompareTo(b.Length);
    }
}
