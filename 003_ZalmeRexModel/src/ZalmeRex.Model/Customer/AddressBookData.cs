/*
 * Carries one address book query and its answer: the client sets the filter, lookup and paging
 * fields, and the server fills recipientsList with the matching recipients and total with the
 * match count.
 */
using ZalmeRex.Model.Customer;
using System.Collections.Generic;
using ZalmeRex.Model.Customer.Recipient;

namespace ZalmeRex.Model.Customer
{
    public class AddressBookData
    {
         public int customerId { get; set; } //Client
         public bool isRecipientAddress { get; set; } //Client
         public bool isAllAddress { get; set; } //Client
         public  string mode { get; set; } //Client
         public string addressBookFilterSearchValue { get; set; } //Client
         public int recipientId { get; set; } //Client
         /// <summary>
         /// pageSize and skip are short, so neither can hold a value above 32767.
         /// </summary>
         public short pageSize{ get; set; } //Client
         public short skip { get; set; } //Client
         public List<RecipientDTO> recipientsList { get; set; } //Server
         public string autoCompleteField { get; set; } //Client
         public string term { get; set; } //Client
         public string countryCode { get; set; } //Client
         public bool isCommercialInvoiceRequired { get; set; } //Client
         public int total { get; set; } //Server
    }
}
