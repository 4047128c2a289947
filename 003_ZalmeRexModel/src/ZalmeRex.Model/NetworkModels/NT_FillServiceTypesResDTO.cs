/*
 * Returns the service types to choose from and the one to select by default.
 */
using System.Collections.Generic;
using ZalmeRex.Model.Customer.Shared;

namespace ZalmeRex.Model.NetworkModels
{
    public class FillServiceTypesResDTO
    {
        public List<ServiceTypeDTO> ServiceTypes { get; set; }
        public ServiceTypeDTO DefaultServiceType { get; set; }
    }
}
