using System;
using System.Collections.Generic;

namespace DortaRen.TopUpCreditSystem
{
   public class  CreditBalanceResponse
    {
        /// <summary>
        /// Current credit balance
        /// </summary>
        public string CreditBalance { get; set; }
        /// <summary>
        /// List of credit balance amounts
        /// </summary>
        public List<CreditBalanceAmount> PrepaidCreditAmounts { get; set; }
    }
   public class CreditBalanceAmount
    {
        /// <summary>
        /// Top Up amount available
        /// </summary>
        public string Amount { get; set; }
    }

   public class GenerateReceiptResponse
   {
      /// <summary>
      /// Payment Description
      /// </summary>
      public string PaymentDescription { get; set; }

      /// <summary>
      /// Payment Id
      /// </summary>
      public string PaymentId { get; set; }
      /// <summary>
      /// Total Price
      /// </summary>
      public Decimal TotalPrice { get; set; }

      /// <summary>
      /// Payment Method Used
      /// </summary>
      public string PaymentMethodUsed { get; set; }
      /// <summary>
      /// Payment Date
      /// </summary>
      public DateTime PaymentDate { get; set; }
      /// <summary>
      /// Reseller,Company Info
      /// </summary>
      public CompanyInfoDTO CompanyInfo { get; set; }
   }
   public class CompanyInfoDTO
   {
      /// <summary>
      /// Company Name
      /// </summary>
      public string CompanyName { get; set; }
      /// <summary>
      /// Logo URL
      /// </summary>
      public string LogoURL { get; set; }
      /// <summary>
      /// Support Email
      /// </summary>
      public string SupportEmail { get; set; }
      /// <summary>
      /// Registration Number
      /// </summary>
      public string RegistrationNumber { get; set; }
      /// <summary>
      /// Vat Number
      /// </summary>
      public string VATNumber { get; set; }
      /// <summary>
      /// Contact Number
      /// </summary>
      public string ContactNumber { get; set; }
   }

}
