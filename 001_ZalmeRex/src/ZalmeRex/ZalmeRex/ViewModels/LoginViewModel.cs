using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZalmeRex.Constants;
using ZalmeRex.Data;
using ZalmeRex.Model.Customer.ForgotPassword;
using ZalmeRex.Model.Customer.Preference;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.Enums;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;

namespace ZalmeRex.ViewModels
{
    /// <summary>
    /// Login, forgotten and reset password, and the session the login starts
    /// </summary>
    public class LoginViewModel : BaseViewModel
    {
        IData _data;

        /// <summary>
        /// The countries a user may log in for, with the culture and the currency symbol of each
        /// </summary>
        private static readonly List<(CountryDTO Country, string CultureCode, string CurrencySymbol)> LoginCountries = new List<(CountryDTO, string, string)>
        {
            (new CountryDTO { Id = 1, Code = "GB", Name = "United Kingdom", IsEuropean = true }, "en-GB", "£"),
            (new CountryDTO { Id = 2, Code = "US", Name = "United States", IsEuropean = false }, "en-US", "$"),
            (new CountryDTO { Id = 3, Code = "NL", Name = "Netherlands", IsEuropean = true }, "nl-NL", "€"),
            (new CountryDTO { Id = 4, Code = "BE", Name = "Belgium", IsEuropean = true }, "nl-BE", "€"),
            (new CountryDTO { Id = 5, Code = "AU", Name = "Australia", IsEuropean = false }, "en-AU", "$"),
            (new CountryDTO { Id = 6, Code = "SG", Name = "Singapore", IsEuropean = false }, "zh-SG", "$")
        };

        /// <summary>
        /// Set by HandleLoginResponse: whether the user had already logged in on this device before that login
        /// </summary>
        private bool? _isUserLoggedInFirstTime;

        public LoginViewModel(IData data) : base(data)
        {
            _data = data;
        }

        #region Countries

        public Task<List<CountryDTO>> GetLoginCountriesAsync()
        {
            return Task.FromResult(LoginCountries.Select(c => new CountryDTO { Id = c.Country.Id, Code = c.Country.Code, Name = c.Country.Name, IsEuropean = c.Country.IsEuropean }).ToList());
        }

        /// <summary>
        /// The two-letter code of the device's region, or "" when it is not known
        /// </summary>
        public string GetDeviceCurrentRegionName()
        {
            try
            {
                // "IV" is the invariant culture's region, not a country
                string regionName = RegionInfo.CurrentRegion.TwoLetterISORegionName;
                return regionName == "IV" ? "" : regionName;
            }
            catch (Exception)
            {
                return "";
            }
        }

        #endregion

        #region Validation

        /// <summary>
        /// The message the login screen shows for its inputs, or null when they are valid
        /// </summary>
        public string ValidateLoginInputs(string userName, string password, string countryCode)
        {
            string errorMessage = null;
            if (string.IsNullOrWhiteSpace(countryCode))
            {
                errorMessage = ZalmeRexStringResource.LoginCountryEmptyValidationMsg;
            }
            else if (string.IsNullOrWhiteSpace(userName))
            {
                errorMessage = ZalmeRexStringResource.LoginUsernameEmptyValidationMsg;
            }
            else if (string.IsNullOrEmpty(password))
            {
                errorMessage = ZalmeRexStringResource.LoginPasswordEmptyValidationMsg;
            }
            return errorMessage;
        }

        /// <summary>
        /// The message the forgot password screen shows for its inputs, or null when they are valid
        /// </summary>
        public string ValidateForgotPasswordInputs(string userName, string email, string countryCode)
        {
            string errorMessage = null;
            if (string.IsNullOrWhiteSpace(countryCode))
            {
                errorMessage = ZalmeRexStringResource.LoginCountryEmptyValidationMsg;
            }
            else if (string.IsNullOrWhiteSpace(userName))
            {
                errorMessage = ZalmeRexStringResource.LoginUsernameEmptyValidationMsg;
            }
            else if (string.IsNullOrWhiteSpace(email))
            {
                errorMessage = ZalmeRexStringResource.EmailAddressEmptyValidationMsg;
            }
            else if (!ApplicationUtility.IsValidEmail(email.Trim()))
            {
                errorMessage = ZalmeRexStringResource.EmailAddressInvalidValidationMsg;
            }
            return errorMessage;
        }

        /// <summary>
        /// The message the reset password screen shows for the new password and its confirmation, or null when they are valid
        /// </summary>
        public string ValidateResetPasswordInputs(string newPassword, string confirmPassword)
        {
            string errorMessage = null;
            if (string.IsNullOrEmpty(newPassword))
            {
                errorMessage = ZalmeRexStringResource.ChangePasswordNewPasswordEmptyValidationMsg;
            }
            else if (string.IsNullOrEmpty(confirmPassword))
            {
                errorMessage = ZalmeRexStringResource.ChangePasswordConfirmPasswordEmptyValidationMsg;
            }
            else if (!confirmPassword.Equals(newPassword))
            {
                errorMessage = ZalmeRexStringResource.ChangePasswordConfirmAndNewPasswordNotEqualValidationMsg;
            }
            return errorMessage;
        }

        /// <summary>
        /// The message the forgot password screen shows for the emailed verification code and the new password, or null when they are valid
        /// </summary>
        public string ValidateResetPasswordInputs(string email, string verificationCode, string newPassword, string confirmPassword)
        {
            string errorMessage = null;
            if (string.IsNullOrWhiteSpace(email))
            {
                errorMessage = ZalmeRexStringResource.EmailAddressEmptyValidationMsg;
            }
            else if (!ApplicationUtility.IsValidEmail(email.Trim()))
            {
                errorMessage = ZalmeRexStringResource.EmailAddressInvalidValidationMsg;
            }
            else if (string.IsNullOrWhiteSpace(verificationCode))
            {
                errorMessage = ZalmeRexStringResource.VerificationCodeEmptyValidationMsg;
            }
            else
            {
                errorMessage = ValidateResetPasswordInputs(newPassword, confirmPassword);
            }
            return errorMessage;
        }

        #endregion

        #region Requests

        /// <summary>
        /// The login request, with the device's Firebase token
        /// </summary>
        public UserModel CreateLoginRequest(string userName, string password, string countryCode, int deviceType)
        {
            return new UserModel
            {
                UserName = userName != null ? userName.Trim() : userName,
                Password = password,
                Country = countryCode,
                DeviceToken = _data.GetDeviceFCMToken(),
                DeviceType = deviceType
            };
        }

        /// <summary>
        /// The forgot password request of every country but the United Kingdom
        /// </summary>
        public UserModel CreateForgotPasswordRequest(string userName, string email, string countryCode)
        {
            return new UserModel
            {
                UserName = userName != null ? userName.Trim() : userName,
                Email = email != null ? email.Trim() : email,
                Country = countryCode
            };
        }

        /// <summary>
        /// The United Kingdom's forgot password request: first to send the verification code (isVerify false),
        /// then with the code to set the new password (isVerify true)
        /// </summary>
        public ForgotPasswordDTO CreateForgotPasswordRequest(string userName, string email, string verificationCode, bool isVerify, string newPassword, string countryCode)
        {
            return new ForgotPasswordDTO
            {
                Username = userName != null ? userName.Trim() : userName,
                Email = email != null ? email.Trim() : email,
                Code = verificationCode != null ? verificationCode.Trim() : verificationCode,
                IsVerify = isVerify,
                Password = newPassword,
                CountryCode = countryCode
            };
        }

        public void SetDeviceFCMToken(string deviceFCMToken)
        {
            _data.SetDeviceFCMToken(deviceFCMToken ?? "");
        }

        #endregion

        #region Api calls

        // Before the login the API base URL is not known: these calls go to the ZalmeRex server.
        // An answer without data keeps the server's own status and message when it reports a failure.

        public async Task<ResponseDTO<LoginResDTO>> GlobalLoginAndFetchCustomerDetailsApiCall(UserModel userModel, CancellationToken token)
        {
            ResponseDTO<LoginResDTO> response = new ResponseDTO<LoginResDTO>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                response = await _data.GetZalmeRexRefitAPIInstance(ApplicationConstants.ServerUrl).GlobalLoginAndFetchCustomerDetailsApiCall(userModel, token);

                if (response != null && response.Data != null)
                {
                    return response;
                }
                else if (response != null && response.Status == ResponseStatusEnum.SUCCESS)
                {
                    response.Status = ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallLoginNoDataMsg;
                }
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallLoginErrorMsg, response);
            }
            return response;
        }

        /// <summary>
        /// The forgot password request of every country but the United Kingdom; the answer is a message
        /// </summary>
        public async Task<ResponseDTO<string>> ForgotPasswordApiCall(UserModel userModel, CancellationToken token)
        {
            ResponseDTO<string> response = new ResponseDTO<string>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                response = await _data.GetZalmeRexRefitAPIInstance(ApplicationConstants.ServerUrl).ForgotPasswordApiCall(userModel, token);

                if (response == null)
                {
                    response = new ResponseDTO<string> { Status = ResponseStatusEnum.NoData, Message = ZalmeRexStringResource.ApiCallForgotPasswordNoDataMsg };
                }
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallForgotPasswordErrorMsg, response);
            }
            return response;
        }

        /// <summary>
        /// The United Kingdom's forgot password request for the country; the answer tells whether the password was changed (IsPasswordChanged)
        /// </summary>
        public async Task<ResponseDTO<Dictionary<string, object>>> SendUserDetailsApiCall(ForgotPasswordDTO forgotPasswordDTO, string countryCode, CancellationToken token)
        {
            ResponseDTO<Dictionary<string, object>> response = new ResponseDTO<Dictionary<string, object>>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                if (!string.IsNullOrEmpty(countryCode))
                {
                    forgotPasswordDTO.CountryCode = countryCode;
                }
                response = await _data.GetZalmeRexRefitAPIInstance(ApplicationConstants.ServerUrl).SendUserDetailsApiCall(forgotPasswordDTO, token);

                if (response != null && response.Data != null)
                {
                    return response;
                }
                else if (response != null && response.Status == ResponseStatusEnum.SUCCESS)
                {
                    response.Status = ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallForgotPasswordNoDataMsg;
                }
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallForgotPasswordErrorMsg, response);
            }
            return response;
        }

        /// <summary>
        /// Sets the new password of a user whose login asked for it, in the country; the answer is a message
        /// </summary>
        public async Task<ResponseDTO<string>> ResetPasswordApiCall(ChangePasswordDTO changePasswordDTO, string countryCode, CancellationToken token)
        {
            ResponseDTO<string> response = new ResponseDTO<string>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                changePasswordDTO.Country = countryCode;
                response = await _data.GetZalmeRexRefitAPIInstance(ApplicationConstants.ServerUrl).ResetPasswordApiCall(changePasswordDTO, token);

                if (response == null)
                {
                    response = new ResponseDTO<string> { Status = ResponseStatusEnum.NoData, Message = ZalmeRexStringResource.ApiCallResetPasswordNoDataMsg };
                }
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallChangePasswordErrorMsg, response);
            }
            return response;
        }

        /// <summary>
        /// The privacy policy of the country
        /// </summary>
        public async Task<ResponseDTO<string>> GetWOPrivacyPolicyUrlApiCall(string countryCode, CancellationToken token)
        {
            return await GetTermsUrlApiCall(GetCountryTermsServiceName(ApplicationConstants.TERMS_SERVICE_PRIVACY_POLICY, countryCode), token);
        }

        #endregion

        #region Session

        /// <summary>
        /// Starts the session of a successful login: keeps the auth token securely, the API base URL, the user,
        /// the country's culture, currency, code and name, the payment mode and ticketing status, downloads the
        /// profile picture and the signature into the folder at path, and marks the user's first login.
        /// False when the auth token could not be kept.
        /// </summary>
        public async Task<bool> HandleLoginResponse(LoginResDTO loginRes, CountryDTO country, string path)
        {
            if (loginRes == null || string.IsNullOrEmpty(loginRes.AuthToken))
            {
                return false;
            }

            try
            {
                await _data.SetAuthTokenSecurelyInPreference(loginRes.AuthToken);
                if (loginRes.AuthToken != await _data.GetAuthTokenFromPreference())
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }

            _data.SetBaseUrlInPreference(!string.IsNullOrEmpty(loginRes.BaseUrl) ? loginRes.BaseUrl : ApplicationConstants.ServerUrl);

            if (loginRes.CustomerDetail != null)
            {
                _data.SetLoggedInUserNameInPreference(!string.IsNullOrEmpty(loginRes.CustomerDetail.Name) ? loginRes.CustomerDetail.Name : loginRes.CustomerDetail.LoginId);
                _data.SetLoggedInUserIdInPreference(loginRes.CustomerDetail.Id);
                _data.SetLoggedInUserRefIdInPreference(loginRes.CustomerDetail.referenceId);
                _data.SetPaymentModeInPreference(loginRes.CustomerDetail.PaymentMethod);
            }

            string countryCode = country != null ? country.Code : null;
            var loginCountry = LoginCountries.FirstOrDefault(c => c.Country.Code == countryCode);
            string cultureCode = loginCountry.CultureCode ?? "en-GB";
            _data.SetCultureCodeInPreference(cultureCode);
            ApplicationUtility.SetCurrentCulture(cultureCode);
            _data.SetCurrencySymbol(loginCountry.CurrencySymbol ?? "£");
            _data.SetCountryCodeInPreference(countryCode);
            _data.SetCountryNameInPreference(country != null ? country.Name : null);
            _data.SetIsTicketingAllowedStatusInPreference(loginRes.IsTicketingAllowed.ToString());

            if (!string.IsNullOrEmpty(path))
            {
                if (!string.IsNullOrEmpty(loginRes.ProfilePicURL))
                {
                    await DownlaodAndSaveProfilePic(loginRes.ProfilePicURL, path);
                }
                if (!string.IsNullOrEmpty(loginRes.SignatureUrl))
                {
                    string signatureFilePath = Path.Combine(path, ApplicationConstants.ZALMEREX_LOCAL_PROFILE_SIGN_FILE_NAME);
                    ResponseDTO<bool> signatureDownload = await DownloadFile(loginRes.SignatureUrl, signatureFilePath);
                    if (signatureDownload != null && signatureDownload.Data)
                    {
                        _data.SetLoggedInUserSignatureFilePathInPreference(signatureFilePath);
                        _data.SetLoggedInUserSignatureURLInPreference(ApplicationUtility.GetProfilePicURLWithoutAWSToken(loginRes.SignatureUrl));
                    }
                }
            }

            _isUserLoggedInFirstTime = _data.GetIsUserLoggedInFirstTime();
            _data.SetIsUserLoggedInFirstTime(true);

            return true;
        }

        /// <summary>
        /// Whether the user had already logged in on this device before the login just handled: false at the
        /// first login, when the screen opens the profile to set it up, true after it
        /// </summary>
        public bool GetIsUserLoggedInFirstTime()
        {
            return _isUserLoggedInFirstTime ?? _data.GetIsUserLoggedInFirstTime();
        }

        #endregion
    }
}
