/*
 * Plain data holder for one insurance option: its label, info dialog texts, terms and message
 * text, selection flag and the insurance type it stands for.
 */
using ZalmeRex.Model.Common;

namespace ZalmeRex.Model.Utility
{
    public class InsuranceItem
    {
        public string InsuranceItemLabelName { get; set; }



        public string InsuranceItemInfoDialogTitle { get; set; }



        public string InsuranceItemInfoDialogMsg { get; set; }



        public string InsuranceItemTermsText { get; set; }



        public string InsuranceItemMsgText { get; set; }



        public bool IsInsuranceItemSelected { get; set; }



        public GlobalTypes.InsuranceType SelectedInsuranceType { get; set; }
    }
}
