/*
 * Names of gazetteer file kinds as upper-case tokens. Services maps to the singular SERVICE and
 * IODFileName to WORLDOPT, so the member names cannot stand in for the values.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// YODEL Gazetteer Files
    /// </summary>
    public struct YodelGazetteerFiles
    {
        public const string Activate = "ACTIVATE";
        public const string Version = "VERSION";
        public const string Services = "SERVICE";
        public const string Reamusid = "REAMUSID";
        public const string DestinationStation = "DESTINATION_STATION";
        public const string DestinationPrdservices = "DESTINATION_PRDSERVICES";
        public const string DestinationException = "DESTINATION_EXCEPTION";
        public const string IODFileName = "WORLDOPT";
        
    }
}
