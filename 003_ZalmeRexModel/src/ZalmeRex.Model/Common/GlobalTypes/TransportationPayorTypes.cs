/*
 * Payer choices for transport charges, marked for data contract serialization, where each member
 * travels by its name.
 */
using System.Runtime.Serialization;

namespace ZalmeRex.Model.Common.GlobalTypes
{
    [DataContract]
    public enum TransportationPayorTypes
    {
        [EnumMember]
        Bill_To_Receiver = 1,
        [EnumMember]
        Bill_To_Sender = 2,
        [EnumMember]
        Bill_To_3rdParty = 3
    }
}
