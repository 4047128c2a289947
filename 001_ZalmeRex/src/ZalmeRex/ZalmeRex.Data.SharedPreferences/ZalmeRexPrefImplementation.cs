/*
 * Keeps each app setting in Xamarin.Essentials Preferences under a fixed string key, with a getter
 * and a setter for each key, and keeps the auth token apart in SecureStorage. A getter returns a
 * default when its key was never set: an empty string for text, false for the first-login flag and
 * 0 for the user id. ClearAllSharedPreferences wipes both stores, so any value that must outlive
 * it has to be read first and written back afterwards.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace ZalmeRex.Data.SharedPreferences
{
    /// <summary>
    /// The app's settings in the device's preferences; the auth token in its secure storage
    /// </summary>
    public class ZalmeRexPrefImplementation : IZalmeRexPref
    {
        /// <summary>
        /// The only SecureStorage key used here; setting, removing and reading the token must all
        /// go through it.
        /// </summary>
        private const string AuthTokenKey = "AuthToken";

        /// <summary>
        /// The getter and setter of each pair repeat the same literal key; changing one side alone
        /// makes the getter read a key that nothing writes.
        /// </summary>
        public string GetCultureCodeFromPreference() => Preferences.Get("CultureCode", "");
        public void SetCultureCodeInPreference(string cultureCode) => Preferences.Set("CultureCode", cultureCode);

        public string GetCurrencySymbol() => Preferences.Get("CurrencySymbol", "");
        public void SetCurrencySymbol(string currencySymbol) => Preferences.Set("CurrencySymbol", currencySymbol);

        public string GetCountryCodeFromPreference() => Preferences.Get("CountryCode", "");
        public void SetCountryCodeInPreference(string value) => Preferences.Set("CountryCode", value);

        public string GetCountryNameFromPreference() => Preferences.Get("CountryName", "");
        public void SetCountryNameInPreference(string value) => Preferences.Set("CountryName", value);

        public string GetBaseUrlFromPreference() => Preferences.Get("BaseUrl", "");
        public void SetBaseUrlInPreference(string value) => Preferences.Set("BaseUrl", value);

        public string GetLoggedInUserNameFromPreference() => Preferences.Get("LoggedInUserName", "");
        public void SetLoggedInUserNameInPreference(string value) => Preferences.Set("LoggedInUserName", value);

        /// <summary>
        /// False until first set. Logout saves it before clearing the stores and writes it back
        /// afterwards.
        /// </summary>
        public bool GetIsUserLoggedInFirstTime() => Preferences.Get("IsUserLoggedInFirstTime", false);
        public void SetIsUserLoggedInFirstTime(bool vlaue) => Preferences.Set("IsUserLoggedInFirstTime", vlaue);

        public string GetDeviceFCMToken() => Preferences.Get("DeviceFCMToken", "");
        public void SetDeviceFCMToken(string value) => Preferences.Set("DeviceFCMToken", value);

        public string GetLoggedInUserProfilePicFilePathFromPreference() => Preferences.Get("ProfilePicFilePath", "");
        public void SetLoggedInUserProfilePicFilePathInPreference(string value) => Preferences.Set("ProfilePicFilePath", value);

        public string GetLoggedInUserProfilePicURLFromPreference() => Preferences.Get("ProfilePicURL", "");
        public void SetLoggedInUserProfilePicURLInPreference(string value) => Preferences.Set("ProfilePicURL", value);

        public string GetLoggedInUserSignatureFilePathFromPreference() => Preferences.Get("SignatureFilePath", "");
        public void SetLoggedInUserSignatureFilePathInPreference(string value) => Preferences.Set("SignatureFilePath", value);

        public string GetLoggedInUserSignatureURLFromPreference() => Preferences.Get("SignatureURL", "");
        public void SetLoggedInUserSignatureURLInPreference(string value) => Preferences.Set("SignatureURL", value);

        /// <summary>
        /// 0 when no user id has been stored.
        /// </summary>
        public int GetLoggedInUserIdFromPreference() => Preferences.Get("LoggedInUserId", 0);
        public void SetLoggedInUserIdInPreference(int value) => Preferences.Set("LoggedInUserId", value);

        public string GetLoggedInUserRefIdFromPreference() => Preferences.Get("LoggedInUserRefId", "");
        public void SetLoggedInUserRefIdInPreference(string value) => Preferences.Set("LoggedInUserRefId", value);

        /// <summary>
        /// The status is kept as text, not as a bool; when unset it reads as an empty string.
        /// </summary>
        public string GetIsTicketingAllowedStatusFromPreference() => Preferences.Get("IsTicketingAllowedStatus", "");
        public void SetIsTicketingAllowedStatusInPreference(string value) => Preferences.Set("IsTicketingAllowedStatus", value);

        public string GetPaymentModeFromPreference() => Preferences.Get("PaymentMode", "");
        public void SetPaymentModeInPreference(string value) => Preferences.Set("PaymentMode", value);

        /// <summary>
        /// Asynchronous, unlike the preference setters; await it before reading the token back.
        /// </summary>
        public Task SetAuthTokenSecurelyInPreference(string value) => SecureStorage.SetAsync(AuthTokenKey, value);
        /// <summary>
        /// Returns whether a stored token was actually removed.
        /// </summary>
        public bool RemoveAuthTokenSecurelyFromPreference() => SecureStorage.Remove(AuthTokenKey);
        /// <summary>
        /// Yields null when no token is stored.
        /// </summary>
        public Task<string> GetAuthTokenFromPreference() => SecureStorage.GetAsync(AuthTokenKey);

        /// <summary>
        /// Preferences.Clear removes every key, IsUserLoggedInFirstTime and the base URL included.
        /// SecureStorage.RemoveAll then drops the auth token along with every other secure entry.
        /// </summary>
        public void ClearAllSharedPreferences()
        {
            Preferences.Clear();
            SecureStorage.RemoveAll();
        }
    }
}
