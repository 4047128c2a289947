/*
 * Returns the package types to choose from and the one to select by default.
 */
using System.Collections.Generic;
using ZalmeRex.Model.Customer.Shared;

namespace ZalmeRex.Model.NetworkModels
{
    public class FillPackageTypesResDTO
    {
        public List<PackageTypeDTO> PackageTypes { get; set; }
        public PackageTypeDTO DefaultPackage { get; set; }
    }
}
