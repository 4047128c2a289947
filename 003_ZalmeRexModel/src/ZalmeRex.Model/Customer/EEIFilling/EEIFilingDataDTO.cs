/*
 * Supplies option lists for an export filing form. Each option is an int id, an int code and a
 * string value. The wrapper holds one list per option category, plus country and state lists typed
 * as IList of shared DTOs.
 */
using System.Collections.Generic;
using ZalmeRex.Model.Customer.Shared;

namespace ZalmeRex.Model.Customer.EEIFilling
{
    public class EeiFillingDataDTO
    {
        public int id
        {
            get; set;
        }
        public int code
        {
            get; set;
        }
        public string value
        {
            get; set;
        }
    }

    /// <summary>
    /// Any list left unset is null rather than empty, so each one needs a null check before it is
    /// iterated.
    /// </summary>
    public class EEIFilingDataWrapperDTO
    {
        public List<EeiFillingDataDTO> lstModeOfTransport
        {
            get; set;
        }
        public List<EeiFillingDataDTO> lstFilingOptions
        {
            get; set;
        }
        public List<EeiFillingDataDTO> lstIdNumberType
        {
            get; set;
        }
        public List<EeiFillingDataDTO> lstConsigneeType
        {
            get; set;
        }
        public List<EeiFillingDataDTO> lstExportInformationCode
        {
            get; set;
        }
        public List<EeiFillingDataDTO> lstOriginofGoods
        {
            get; set;
        }
        public List<EeiFillingDataDTO> lstLicenseTypeCode
        {
            get; set;
        }
        public IList<CountryDTO> lstCountry
        {
            get; set;
        }
        public IList<StatesDTO> lstState
        {
            get; set;
        }
    }
}
