/*
 * Describes one invoice for a chaser letter: number, customer, invoice and due dates, amount, and
 * whether a credit-control ticket already exists.
 */
using System;

namespace ZalmeRex.Model.Common
{
   public class ChaserLetterInvoiceDetails
    {
        public long invoiceId { get; set; }
        public string invoiceNumber { get; set; }
        public string customerName { get; set; }
        public DateTime invoiceDate { get; set; }
        public DateTime dueDate { get; set; }
        public decimal invoiceAmount { get; set; }
        public bool isCreditControlTicketExists { get; set; }
    }
}
