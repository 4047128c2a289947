/*
 * Flat monthly ledger statement for a franchise. Every date and amount is a string, so values
 * arrive already formatted and must be parsed before any arithmetic. Most charges come as a trio
 * of base, _vat and _total fields, and franchise_ledger_id is the only numeric member. No member
 * computes anything, so totals and balances are whatever the filler supplies.
 */
namespace ZalmeRex.Model.Common
{
    public class FranchiseLedger
    {
        /// <summary>
        /// A single vat string for the ledger as a whole, separate from the per-charge _vat fields.
        /// </summary>
        public string vat { get; set; }
        /// <summary>
        /// Period boundaries and the balance-forward date are also strings, so no date checks or
        /// ordering happen here.
        /// </summary>
        public string endDate { get; set; }
        public string startDate { get; set; }
        public string secondEndDate { get; set; }
        public string thirdEndDate { get; set; }
        public string balanceForwardDate { get; set; }
        public string salesMonthYear { get; set; }
        /// <summary>
        /// Shipment costs are split into euro and int streams; only the euro stream has vat and
        /// gross variants.
        /// </summary>
        public string cost_int_ships { get; set; }
        public string cost_euro_ships { get; set; }
        public string vat_euro_ships { get; set; }
        public string gross_cost_euro_ships { get; set; }
        public string total_carrier_cost { get; set; }
        public string gross_margin_int { get; set; }
        /// <summary>
        /// A percentage held as text among the money fields; parse it apart from the money values.
        /// </summary>
        public string margin_fee_percent { get; set; }
        public string gross_management_fee { get; set; }
        public string monthly_software_fee { get; set; }
        public string vat_monthly_software_fee { get; set; }
        public string gross_monthly_software_fee { get; set; }
        public string monthly_collection_fee { get; set; }
        public string vat_monthly_collection_fee { get; set; }
        public string gross_monthly_collection_fee { get; set; }
        /// <summary>
        /// Shipment counts are strings as well. Each click-fee stream has count, rate, cost, vat
        /// and gross fields.
        /// </summary>
        public string count_euro_ships { get; set; }
        public string tech_click_fee_euro { get; set; }
        public string cost_tech_click_fee_euro { get; set; }
        public string vat_tech_click_fee_euro { get; set; }
        public string gross_tech_click_fee_euro { get; set; }
        public string count_int_ships { get; set; }
        public string tech_click_fee_int { get; set; }
        public string cost_tech_click_fee_int { get; set; }
        public string vat_tech_click_fee_int { get; set; }
        public string gross_tech_click_fee_int { get; set; }
        /// <summary>
        /// Franchise cost, audited total, cash settled and payment are separate strings, and the
        /// model does not tie them together.
        /// </summary>
        public string total_franchise_cost { get; set; }
        public string total_franchise_audited { get; set; }
        public string cash_settled { get; set; }
        public string franchise_payment { get; set; }
        /// <summary>
        /// Euro sales totals are split into gross, vat and net, but int has only gross and net.
        /// </summary>
        public string sales_total_gross_euro { get; set; }
        public string sales_total_gross_int { get; set; }
        public string sales_total_vat_euro { get; set; }
        public string sales_total_net_euro { get; set; }
        public string sales_total_net_int { get; set; }
        public string total_gross_sales { get; set; }
        public string diff_raised_invoice_and_franchise_cost { get; set; }
        public string net_balance { get; set; }
        public string balance_forward { get; set; }
        /// <summary>
        /// From here on, fixed fees follow the base, _vat, _total pattern.
        /// </summary>
        public string extra_charges { get; set; }
        public string extra_charges_vat { get; set; }
        public string extra_charges_total { get; set; }
        public string key_accounts_fee { get; set; }
        public string key_accounts_fee_vat { get; set; }
        public string key_accounts_fee_total { get; set; }
        public string car_fee { get; set; }
        public string car_fee_vat { get; set; }
        public string car_fee_total { get; set; }
        public string laptop_fee { get; set; }
        public string laptop_fee_vat { get; set; }
        public string laptop_fee_total { get; set; }
        public string business_cards_fee { get; set; }
        public string business_cards_fee_vat { get; set; }
        public string business_cards_fee_total { get; set; }
        public string franchise_fee { get; set; }
        public string franchise_fee_vat { get; set; }
        public string franchise_fee_total { get; set; }
        public string buffer { get; set; }
        public string buffer_vat { get; set; }
        public string buffer_total { get; set; }
        public string other_charge_fee { get; set; }
        public string other_charge_fee_vat { get; set; }
        public string other_charge_fee_total { get; set; }
        /// <summary>
        /// Free-text label for other_charge_fee; the inc_vat fields below carry a second,
        /// separately named other charge.
        /// </summary>
        public string other_charge_fee_name { get; set; }
        public string gross_mgmtfee_vat { get; set; }
        public string ledger_credit_amount { get; set; }

        public string net_mgmt_fee { get; set; }
        /// <summary>
        /// hubspot charges
        /// </summary>
        public string hubspot_fee { get; set; }
        public string hubspot_fee_vat { get; set; }
        public string hubspot_fee_total { get; set; }
        /// <summary>
        /// email account charges
        /// </summary>
        public string additional_email_account_fee { get; set; }
        public string additional_email_account_fee_vat { get; set; }
        public string additional_email_account_fee_total { get; set; }

        /// <summary>
        /// Other charge entered including VAT, split into name, net, vat and total.
        /// </summary>
        public string other_charge_name_inc_vat { get; set; }
        public string other_charge_fee_inc_vat_net { get; set; }
        public string other_charge_fee_inc_vat { get; set; }
        public string other_charge_fee_inc_vat_total { get; set; }

        /// <summary>
        /// wle ledger charges
        /// </summary>
        public string ledger_credit_amount_inc_vat { get; set; }

        /// <summary>
        /// On-stop, good-will, bad-debt and credit-chase amounts use _net, _vat and _total suffixes
        /// instead of a bare base name.
        /// </summary>
        public string on_stop_amount_net { get; set; }
        public string on_stop_amount_vat { get; set; }
        public string on_stop_amount_total { get; set; }
        /// <summary>
        /// The only numeric member; null when no ledger id is set.
        /// </summary>
        public long? franchise_ledger_id { get; set; }

        public string good_will_amount_net { get; set; }
        public string good_will_amount_vat { get; set; }
        public string good_will_amount_total { get; set; }
        public string bad_debt_amount_net { get; set; }
        public string bad_debt_amount_vat { get; set; }
        public string bad_debt_amount_total { get; set; }
        public string credit_chase_amount_net { get; set; }
        public string credit_chase_amount_vat { get; set; }
        public string credit_chase_amount_total { get; set; }
    }
}
