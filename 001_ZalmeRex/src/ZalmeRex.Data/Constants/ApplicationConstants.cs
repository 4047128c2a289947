namespace ZalmeRex.Constants
{
    public class ApplicationConstants
    {
        /// <summary>
        /// The ZalmeRex server: the environment variable ZALMEREX_SERVER_URL, or this machine
        /// </summary>
        public static string ServerUrl => (System.Environment.GetEnvironmentVariable("ZALMEREX_SERVER_URL") ?? "http://127.0.0.1:5080").TrimEnd('/');

        public static readonly long ATTACHMENT_MAX_FILE_SIZE_ALLOWED = 8388608; // 8 * 1048576 bytes, i.e. 8 MB
        public static readonly string[] ATTACHMENT_SUPPORTED_FILE_TYPES
            = { "gif", "png", "jpg", "jpeg", "doc", "docx", "pdf", "xls", "xlsx", "txt", "csv", "msword" };
        public static readonly string[] ATTACHMENT_SUPPORTED_IMAGE_MIME_TYPES
            = { "gif", "png", "jpg", "jpeg" };
        public static readonly string[] ATTACHMENT_SUPPORTED_FILE_MIME_TYPES
            = { "doc", "docx", "pdf", "xls", "xlsx", "txt", "csv" };

        public static string SHIPMENT_PHONE_NUMBER_SEPERATOR = @"/\@$~^";
        public const string DATE_FORMAT = "dd/MM/yyyy";
        public const string TIME_FORMAT = "HH:mm";
        public const string DATE_FORMAT_OF_WO_API_DATA_RESPONSE = DATE_FORMAT + " " + TIME_FORMAT + ":ss"; // "dd/MM/yyyy HH:mm:ss"
        public const string DATE_FORMAT_FOR_APP_UI = "dd MMM yyyy";
        public const string DATE_FORMAT_DD_MMM = "dd MMM";
        public const string DATETIME_FORMAT_FOR_SHIPMENT_DETAILS_APP_UI = "ddd dd MMM - " + TIME_FORMAT;
        public const string DATETIME_FORMAT_FOR_CHAT_QUOTE = "MMM dd, " + TIME_FORMAT;
        public const string DATE_FORMAT_FOR_SHIPMENT_DETAILS_APP_UI = "ddd dd MMM";
        public const string DATE_FORMAT_FOR_APP_CHART_UI = "dd/MM";
        public const string DATE_FORMAT_FOR_INVOICE_GRP_ITEM_UI = "MMM yyyy";
        public const string DATE_FORMAT_FOR_SHORT_DAY_OF_WEEK_NAME = "ddd";
        public const string DATE_FORMAT_FOR_SHORT_MONTH_NAME = "MMM";
        public const string DATE_FORMAT_FOR_DOWNLOAD_INVOICE_FILE_REQ = "dd-MM-yyyy";
        public const string ZALMEREX_FILES_DIR_NAME = "ZalmeRex";
        public const string ZALMEREX_LOCAL_PROFILE_PIC_FILE_NAME = "WOCustomerProfilePic.jpg";
        public const string ZALMEREX_LOCAL_PROFILE_SIGN_FILE_NAME = "WOCustomerSignature.jpg";

        /// <summary>
        /// Service names of the GetTermsUrl route; the country bound ones end with "_" and the country code, e.g. "TermsAndConditions_GB"
        /// </summary>
        public const string TERMS_SERVICE_TERMS_AND_CONDITIONS = "TermsAndConditions";
        public const string TERMS_SERVICE_PRIVACY_POLICY = "PrivacyPolicy";
        public const string TERMS_SERVICE_ENHANCED_COVER = "EnhancedCover";
        public const string TERMS_SERVICE_ALL_RISK_CARGO = "AllRiskCargo";
        public const string TERMS_SERVICE_INSURANCE = "Insurance";

        /// <summary>
        /// The page a web payment (SagePay) comes back to, under the API base URL, with the query keys Status and StatusDetail
        /// </summary>
        public const string PAYMENT_RESPONSE_PAGE_PATH = "/PaymentGateway/PaymentResponse";
    }
}
