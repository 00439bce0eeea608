/*
 * Converts items between sItemInven and sItemBase, one at a time or as arrays of equal length.
 * iID, iOpt and iType are copied, and iTimeLimit is mapped to the upper 32 bits of iSN.
 */
using System;

public class DataConverter
{
    public static sItemBase Convert(sItemInven ii)
    {
        sItemBase ib = new sItemBase();
        ib.iID = ii.iID;
        ib.iOpt = ii.iOpt;
        ib.iType = ii.iType;
        // Only the upper half of iSN is kept; its lower 32 bits are dropped.
        ib.iTimeLimit = (int)(ii.iSN >> 32);

        return ib;
    }

    public static sItemBase[] Convert(sItemInven[] iia)
    {
        sItemBase[] ib = new sItemBase[iia.Length];

        for (int i = 0; i < iia.Length; ++i) {
            ib[i] = Convert(iia[i]);
        }

        return ib;
    }

    public static sItemInven Convert(sItemBase ib)
    {
        sItemInven ii = new sItemInven();
        ii.iID = ib.iID;
        ii.iOpt = ib.iOpt;
        ii.iType = ib.iType;
        // The lower half is zero, so iTimeLimit 5 gives iSN 0x500000000.
        ii.iSN = (long)ib.iTimeLimit << 32;

        return ii;
    }

    public static sItemInven[] Convert(sItemBase[] iba)
    {
        sItemInven[] ii = new sItemInven[iba.Length];

        for (int i = 0; i < iba.Length; ++i) {
            ii[i] = Convert(iba[i]);
        }

        return ii;
    }
}
