/*
 * Numbers transaction kinds from 0 to 11. Shipment takes 0, so a default-initialised value reads
 * as Shipment.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    public enum TransactionType
    {
        Shipment = 0,
        Manual_Shipment = 1,
        Credit_Note_Against_TrackingNo = 2,
        Credit_Note_Against_Customer = 3,
        Duty_And_Tax = 4,
        FranchiseLedger=5,
        CreditLedgerInvoice = 6,
        SAASInvoice = 7,
        GoodWill = 8,
        Temporary_Debt = 9,
        Temporary_Credit = 10,
        GoodWillSFS = 11
    }
}
