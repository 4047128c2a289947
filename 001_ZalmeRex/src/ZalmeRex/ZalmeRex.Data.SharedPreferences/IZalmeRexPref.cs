/*
 * Stores app settings and logged-in user details as pairs of getters and setters, one pair per
 * value. Most values are strings; the first-login flag is a bool and the user id is an int. The
 * auth token alone uses asynchronous set and get calls and has its own removal method, apart from
 * the method that clears all preferences.
 */
using System.Threading.Tasks;

namespace ZalmeRex.Data.SharedPreferences
{
    public interface IZalmeRexPref
    {
        string GetCultureCodeFromPreference();
        void SetCultureCodeInPreference(string cultureCode);

        string GetCurrencySymbol();
        void SetCurrencySymbol(string currencySymbol);

        string GetCountryCodeFromPreference();
        void SetCountryCodeInPreference(string value);

        string GetCountryNameFromPreference();
        void SetCountryNameInPreference(string value);

        string GetBaseUrlFromPreference();
        void SetBaseUrlInPreference(string value);

        string GetLoggedInUserNameFromPreference();
        void SetLoggedInUserNameInPreference(string value);

        bool GetIsUserLoggedInFirstTime();
        void SetIsUserLoggedInFirstTime(bool vlaue);

        string GetDeviceFCMToken();
        void SetDeviceFCMToken(string value);

        string GetLoggedInUserProfilePicFilePathFromPreference();
        void SetLoggedInUserProfilePicFilePathInPreference(string value);

        string GetLoggedInUserProfilePicURLFromPreference();
        void SetLoggedInUserProfilePicURLInPreference(string value);

        string GetLoggedInUserSignatureFilePathFromPreference();
        void SetLoggedInUserSignatureFilePathInPreference(string value);

        string GetLoggedInUserSignatureURLFromPreference();
        void SetLoggedInUserSignatureURLInPreference(string value);

        int GetLoggedInUserIdFromPreference();
        void SetLoggedInUserIdInPreference(int value);

        string GetLoggedInUserRefIdFromPreference();
        void SetLoggedInUserRefIdInPreference(string value);

        /// <summary>
        /// The ticketing permission is kept as a string status, not a bool like the first-login
        /// flag.
        /// </summary>
        string GetIsTicketingAllowedStatusFromPreference();
        void SetIsTicketingAllowedStatusInPreference(string value);

        string GetPaymentModeFromPreference();
        void SetPaymentModeInPreference(string value);

        /// <summary>
        /// Callers must await both the set and the get of the token; removal is synchronous and
        /// returns a bool.
        /// </summary>
        Task SetAuthTokenSecurelyInPreference(string value);
        bool RemoveAuthTokenSecurelyFromPreference();
        Task<string> GetAuthTokenFromPreference();

        void ClearAllSharedPreferences();
    }
}
