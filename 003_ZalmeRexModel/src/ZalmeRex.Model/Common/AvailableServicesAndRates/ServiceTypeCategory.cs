namespace ZalmeRex.Model.Common.AvailableServicesAndRates
{
    /// <summary>
    /// Category of a quoted service: economy (surface), express, standard
    /// </summary>
    public enum ServiceTypeCategory
    {
        SurfaceExport = 0,
        NonSurfaceExport = 1,
        InternationalExport = 2
    }
}
