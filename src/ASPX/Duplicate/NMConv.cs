/*
 * Splits "entry=value" text lines into NMConv pairs and lets any sort that takes an IComparer
 * order them with NMComparer, whose Key field chooses entry text or value text as the sort key.
 */
using System;
using System.Collections;

namespace PELMERIO.ASPX.Duplicate
{
    /// <summary>
    /// NMConv の概要の説明です。
    /// </summary>
    public class NMConv
    {
        public string m_strEntry;
        public string m_strValue;
        public NMConv( string p_strLine )
        {
            // The text is split at every '=', so "a=b=c" keeps only "a" and "b", and a line with
            // no '=' has no sTemp[1] to read.
            string[] sTemp = p_strLine.Split('=');
            m_strEntry = sTemp[0];
            m_strValue = sTemp[1];
        }
    }

    public class NMComparer : IComparer
    {
        public enum SortKey { Value, Entry };

        public SortKey Key = SortKey.Entry;

        public int Compare( Object x, Object y)
        {
            int iRET = 0;
            NMConv A = (NMConv) x;
            NMConv B = (NMConv) y;

            // A Key other than Value or Entry leaves iRET at 0, so all pairs compare equal.
            if (Key == SortKey.Value) iRET = String.Compare(A.m_strValue, B.m_strValue);
            else if (Key == SortKey.Entry) iRET = String.Compare(A.m_strEntry, B.m_strEntry);

            return iRET;
        }
    }
}
