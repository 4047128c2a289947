/*
 * Trade terms listed alphabetically from CFR at 0, except DAP, which takes 13 at the end.
 */
using System.Resources;

namespace ZalmeRex.Model.Common.GlobalTypes
{
    public enum UPSTermsTrade
    {
        CFR = 0,
        CIF = 1,
        CIP = 2,
        CPT = 3,
        DAF = 4,
        DDP = 5,
        DDU = 6,
        DEQ = 7,
        DES = 8,
        EXW = 9,
        FAS = 10,
        FCA = 11,
        TPB = 12,
        DAP=13
    }
}
