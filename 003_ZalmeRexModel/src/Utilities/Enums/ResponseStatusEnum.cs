namespace ZalmeRex.Model.Enums
{
    public enum ResponseStatusEnum
    {
        ERROR = 1002,
        SUCCESS = 1001,
        NO_RECORD_FOUND = 1006,
        INVALID_CREDENTIALS = 1007,
        PASSWORD_NOT_MATCH = 1008,
        INVALID_TOKEN = 1009
    }
}
