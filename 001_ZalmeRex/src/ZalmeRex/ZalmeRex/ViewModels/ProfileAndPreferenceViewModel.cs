/*
 * Backs the profile and preference screens. It builds display rows for the account, address and
 * platform sections, and it wraps the remote calls that fetch and update preferences, upload a
 * profile picture or signature, and change the password. Each remote call checks connectivity,
 * reads the auth token, calls the Refit client for the current base URL through the injected data
 * layer, and passes exceptions to HandleError. Fetched preference data is then reshaped in place
 * for binding. After an upload, the copy helpers put the picked file into a local folder under a
 * fixed name and store its path and URL in preferences through the same data layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using Newtonsoft.Json;
using Refit;
using ZalmeRex.Constants;
using ZalmeRex.Data;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;
using GarroLix.Customer.Preference;
using ZalmeRex.Model.Common.UserPanelPages;
using ZalmeRex.Model.Customer.Preference;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Model.Enums;

namespace ZalmeRex.ViewModels
{
    public class ProfileAndPreferenceViewModel : BaseViewModel
    {
        /// <summary>
        /// Kept alongside the base class; every API call and every preference read or write in this
        /// class goes through it.
        /// </summary>
        IData _data;
        public ProfileAndPreferenceViewModel(IData data) : base(data) { _data = data; }

        /// <summary>
        /// This method is used to get the Account Settings items
        /// </summary> 
        public List<KeyValuePair<string, ListItemDTO>> GetAccountSettingsItems(string companyName, string phoneNumber, string emailAddress)
        {
            // The order of the list is the display order: company, phone, email. Each key is an
            // icon resource string, and each value pairs a label with the value passed in, which
            // may be null.
            List<KeyValuePair<string, ListItemDTO>> accountSettingsItems = new List<KeyValuePair<string, ListItemDTO>>();

            ListItemDTO companyNameListItem = new ListItemDTO()
            {
                Name = ZalmeRexStringResource.CompanyNameText,
                Value = companyName
            };
            KeyValuePair<string, ListItemDTO> companyKVP = new KeyValuePair<string, ListItemDTO>(ZalmeRexStringResource.FontIconComapny, companyNameListItem);

            ListItemDTO phoneListItem = new ListItemDTO()
            {
                Name = ZalmeRexStringResource.PhoneNumberText,
                Value = phoneNumber
            };
            KeyValuePair<string, ListItemDTO> phoneKVP = new KeyValuePair<string, ListItemDTO>(ZalmeRexStringResource.FontIconPhoneHolo, phoneListItem);

            ListItemDTO emailListItem = new ListItemDTO()
            {
                Name = ZalmeRexStringResource.EmailAddressText,
                Value = emailAddress
            };
            KeyValuePair<string, ListItemDTO> emailKVP = new KeyValuePair<string, ListItemDTO>(ZalmeRexStringResource.FontIconEmail, emailListItem);

            accountSettingsItems.Add(companyKVP);
            accountSettingsItems.Add(phoneKVP);
            accountSettingsItems.Add(emailKVP);

            return accountSettingsItems;
        }

        /// <summary>
        /// This method is used to get the Addresses items
        /// </summary> 
        public List<KeyValuePair<string, ListItemDTO>> GetAddressItems(List<string> addresses)
        {
            List<KeyValuePair<string, ListItemDTO>> addressesItems = new List<KeyValuePair<string, ListItemDTO>>();
            // Adds one row per address, in input order; an empty list gives an empty result. A
            // null list throws NullReferenceException from the foreach, since there is no guard.
            foreach (string addressInItem in addresses)
            {
                ListItemDTO addressListItem = new ListItemDTO()
                {
                    Name = ZalmeRexStringResource.CollectionText,
                    Value = addressInItem
                };
                // Every address row uses the same label and the same icon key as the email row in
                // GetAccountSettingsItems.
                KeyValuePair<string, ListItemDTO> addressKVP = new KeyValuePair<string, ListItemDTO>(ZalmeRexStringResource.FontIconEmail, addressListItem);

                addressesItems.Add(addressKVP);
            }
            return addressesItems;
        }

        /// <summary>
        /// This method is used to get the Platform items
        /// </summary> 
        public List<ListItemDTO> GetPlatformItems(string meterNumber, string apiURL)
        {
            // Four rows in a fixed order. Only the first two carry caller data; the last two hold
            // fixed prompt texts from the resources.
            List<ListItemDTO> platformItems = new List<ListItemDTO>();

            ListItemDTO meterNumberItem = new ListItemDTO()
            {
                Name = ZalmeRexStringResource.MeterNumberText,
                Value = meterNumber
            };

            ListItemDTO apiURLItem = new ListItemDTO()
            {
                Name = ZalmeRexStringResource.APIURLText,
                Value = apiURL
            };

            ListItemDTO platformsListItem = new ListItemDTO()
            {
                Name = ZalmeRexStringResource.PlatformsText,
                Value = ZalmeRexStringResource.ClickHereToViewWhatPlatformsWeSupportText
            };

            ListItemDTO preferencesListItem = new ListItemDTO()
            {
                Name = ZalmeRexStringResource.PreferencesText,
                Value = ZalmeRexStringResource.ClickHereToViewAndEditPluginPreferencesText
            };

            platformItems.Add(meterNumberItem);
            platformItems.Add(apiURLItem);
            platformItems.Add(platformsListItem);
            platformItems.Add(preferencesListItem);

            return platformItems;
        }

        /// <summary>
        /// Gets the Preference Data Api Call response
        /// </summary> 
        public async Task<ResponseDTO<PreferenceDataResDTO>> GetPreferenceDataApiCall(CancellationToken token)
        {
            // This instance is what gets filled in when there is no network, and it is what
            // HandleError receives if the call throws before a response is assigned.
            ResponseDTO<PreferenceDataResDTO> response = new ResponseDTO<PreferenceDataResDTO>();

            try
            {
                //Checking for network connectivity
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                //Making the Api calls
                string authToken = await GetAuthTokenFromPreference();
                // The cancellation token goes straight to the Refit call. A cancellation surfaces
                // as an exception and is routed through the catch block like any other failure.
                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).GetPreferenceDataApiCall(authToken, token);

                //Success
                if (response != null && response.Data != null)
                {
                    return response;
                }
                else
                {
                    // A non-null response without Data keeps the server's other fields but is
                    // marked Fail with the no-data message. A null response falls through and is
                    // returned as null.
                    if (response != null)
                    {
                        response.Status = ResponseStatusEnum.Fail;
                        response.Message = ZalmeRexStringResource.ApiCallGetPreferenceDataNoDataMsg;
                    }
                }

            }
            catch (Exception e)
            {
                // If the Refit call threw, response is still the empty instance created at the
                // top, so HandleError works on that rather than on any server result.
                response = HandleError(e, ZalmeRexStringResource.ApiCallGetPreferenceDataErrorMsg, response);
            }

            return response;
        }

        /// <summary>
        /// Uploads the profile pic Api call response
        /// </summary> 
        public async Task<ResponseDTO<UploadProfilePicResDTO>> UploadProfilePicApiCall(string filePath, CancellationToken token)
        {
            ResponseDTO<UploadProfilePicResDTO> response = new ResponseDTO<UploadProfilePicResDTO>();

            try
            {
                //Checking for network connectivity
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                //Making the Api calls
                string authToken = await GetAuthTokenFromPreference();
                // FileInfo is only used to supply the file name sent with the multipart part.
                FileInfo fileInfo = new FileInfo(filePath);
                // The stream stays open until both the upload and the reading of the reply body
                // finish. A missing file throws here and ends up in the catch block with the
                // upload error message.
                using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    // The part is always labelled image/jpeg, whatever the file's extension. The
                    // literal true is passed as the second argument of the client method.
                    var uploadProfilePicResponse = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).UploadProfilePicApiCall(new StreamPart(fileStream, fileInfo.Name, "image/jpeg"), true, authToken, token);
                    // The reply body is read as a raw string and deserialized by hand. Invalid
                    // JSON throws into the catch block. An empty body makes DeserializeObject
                    // return null, so the method returns null.
                    string responseString = await uploadProfilePicResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
                    response = JsonConvert.DeserializeObject<ResponseDTO<UploadProfilePicResDTO>>(responseString);
                }

                //Success
                if (response != null && response.Data != null)
                {
                    return response;
                }
                else
                {
                    if (response != null)
                    {
                        response.Status = ResponseStatusEnum.Fail;
                        response.Message = ZalmeRexStringResource.ApiCallUploadProfilePicErrorMsg;
                    }
                }
            }
            catch (Exception e)
            {
                response = HandleError(e, ZalmeRexStringResource.ApiCallUploadProfilePicErrorMsg, response);
            }

            return response;
        }

        /// <summary>
        /// Uploads the signature Api call response
        /// </summary> 
        public async Task<ResponseDTO<UploadProfilePicResDTO>> UploadSignatureApiCall(string filePath, CancellationToken token)
        {
            // Follows the same steps as UploadProfilePicApiCall and reuses its result type. It
            // differs in three ways: it calls the signature endpoint, it passes no boolean flag,
            // and it uses the signature error message.
            ResponseDTO<UploadProfilePicResDTO> response = new ResponseDTO<UploadProfilePicResDTO>();

            try
            {
                //Checking for network connectivity
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                //Making the Api calls
                string authToken = await GetAuthTokenFromPreference();
                FileInfo fileInfo = new FileInfo(filePath);
                using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    var uploadProfilePicResponse = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).UploadSignatureApiCall(new StreamPart(fileStream, fileInfo.Name, "image/jpeg"), authToken, token);
                    string responseString = await uploadProfilePicResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
                    response = JsonConvert.DeserializeObject<ResponseDTO<UploadProfilePicResDTO>>(responseString);
                }

                //Success
                if (response != null && response.Data != null)
                {
                    return response;
                }
                else
                {
                    if (response != null)
                    {
                        response.Status = ResponseStatusEnum.Fail;
                        response.Message = ZalmeRexStringResource.ApiCallUploadSignatureErrorMsg;
                    }
                }
            }
            catch (Exception e)
            {
                response = HandleError(e, ZalmeRexStringResource.ApiCallUploadSignatureErrorMsg, response);
            }

            return response;
        }

        /// <summary>
        /// Updates the Preference Api call response
        /// </summary> 
        public async Task<ResponseDTO<UpdatePreferenceApiCallResDTO>> UpdatePreferenceApiCall(PreferenceDTO preference, bool isLogoResetStatus, CancellationToken token)
        {
            // Same pattern as GetPreferenceDataApiCall. The preference object and the logo-reset
            // flag are sent as given, with no checks here.
            ResponseDTO<UpdatePreferenceApiCallResDTO> response = new ResponseDTO<UpdatePreferenceApiCallResDTO>();

            try
            {
                //Checking for network connectivity
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                //Making the Api calls
                string authToken = await GetAuthTokenFromPreference();
                // The client method takes the reset flag first and the preference object second.
                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).UpdatePreferenceApiCall(isLogoResetStatus, preference, authToken, token);

                //Success
                if (response != null && response.Data != null)
                {
                    return response;
                }
                else
                {
                    if (response != null)
                    {
                        response.Status = ResponseStatusEnum.Fail;
                        response.Message = ZalmeRexStringResource.ApiCallUpdatePreferenceErrorMsg;
                    }
                }

            }
            catch (Exception e)
            {
                response = HandleError(e, ZalmeRexStringResource.ApiCallUpdatePreferenceErrorMsg, response);
            }

            return response;
        }

        /// <summary>
        /// This method is used to handle the get preference data api response
        /// </summary> 
        public PreferenceDataResDTO HandleGetPreferenceDataApiCallResponse(ResponseDTO<PreferenceDataResDTO> response)
        {
            //Populating the payload objects
            PreferenceDataResDTO preferenceDataResDTO = response.Data;
            // Changes response.Data in place and returns the same object. Data, its Preference and
            // every list used below must be non-null, or a NullReferenceException is thrown; there
            // is no catch here.
            preferenceDataResDTO.Preference.SaveToAddresBook = true;
            // Converts a stored carrier id into that carrier's code. For example, CarrierType "12"
            // matches the carrier whose Id is 12 and becomes its Code. This must run before the
            // lookup further down, which matches on Code. If no id matches, the value stays as it
            // was.
            preferenceDataResDTO.Carriers.ForEach(item =>
            {
                if (preferenceDataResDTO.Preference.CarrierType == item.Id.ToString())
                {
                    preferenceDataResDTO.Preference.CarrierType = item.Code;
                }
            });

            // Same id-to-code conversion for the import carrier. It is needed for the same reason,
            // before the CarrierImport lookup below.
            preferenceDataResDTO.ImportCarriers.ForEach(item =>
            {
                if (preferenceDataResDTO.Preference.CarrierTypeImport == item.Id.ToString())
                {
                    preferenceDataResDTO.Preference.CarrierTypeImport = item.Code;
                }
            });

            // Packages are matched on Uid rather than Id, and PackageType becomes the matched
            // package's Code.
            preferenceDataResDTO.Packages.ForEach(item =>
            {
                if (preferenceDataResDTO.Preference.PackageType == item.Uid.ToString())
                {
                    preferenceDataResDTO.Preference.PackageType = item.Code;
                }
            });

            // Gives every printing preference a non-null SelectedType for now. The last loop in
            // this method sets these back to null wherever their Value is empty.
            preferenceDataResDTO.Preference.PrintingPreference.ForEach(item =>
            {
                if (item.SelectedType == null)
                {
                    item.SelectedType = new LabelTypeDTO();
                }
            });

            preferenceDataResDTO.DefaultStartupPages.ForEach(item =>
            {
                // Removes the beta marker from module names. Replace leaves any space before it,
                // so "Labels (Beta)" becomes "Labels " with a trailing space.
                if (item.Module.IndexOf("(Beta)") > -1)
                {
                    item.Module = item.Module.Replace("(Beta)", "");
                }
            });

            // The start-up page is rebuilt from the stored page name alone. The module name is
            // always null here.
            DefaultStartUpPageDTO defaultStartUpPage = new DefaultStartUpPageDTO { ModuleName = null, PageName = preferenceDataResDTO.Preference.DefaultStartUpPagePreference };
            preferenceDataResDTO.Preference.DefaultStartUpPage = defaultStartUpPage;

            // Country is replaced by the first entry of Countries whenever that list has any
            // items. The code is then taken from whichever Country results, or it keeps its old
            // value when Country is null.
            preferenceDataResDTO.Preference.Country = preferenceDataResDTO.Countries != null && preferenceDataResDTO.Countries.Count > 0 ? preferenceDataResDTO.Countries[0] : preferenceDataResDTO.Preference.Country;
            preferenceDataResDTO.Preference.CountryCode = preferenceDataResDTO.Preference.Country != null ? preferenceDataResDTO.Preference.Country.Code : preferenceDataResDTO.Preference.CountryCode;
            // Resolves the full carrier object for the code set above. If several carriers share
            // the code, the last one wins. If none match, Carrier is left unchanged. CarrierType
            // must be non-null here because Equals is called on it.
            preferenceDataResDTO.Carriers.ForEach(item =>
            {
                if (preferenceDataResDTO.Preference.CarrierType.Equals(item.Code))
                {
                    preferenceDataResDTO.Preference.Carrier = item;
                }
            });

            preferenceDataResDTO.ImportCarriers.ForEach(item =>
            {
                if (preferenceDataResDTO.Preference.CarrierTypeImport.Equals(item.Code))
                {
                    preferenceDataResDTO.Preference.CarrierImport = item;
                }
            });

            // ServiceType is compared with service codes directly; no id-to-code step runs for
            // services earlier in the method.
            preferenceDataResDTO.Services.ForEach(item =>
            {
                if (preferenceDataResDTO.Preference.ServiceType.Equals(item.Code))
                {
                    preferenceDataResDTO.Preference.Service = item;
                }
            });

            preferenceDataResDTO.ImportServices.ForEach(item =>
            {
                if (preferenceDataResDTO.Preference.ServiceTypeImport.Equals(item.Code))
                {
                    preferenceDataResDTO.Preference.ServiceImport = item;
                }
            });

            preferenceDataResDTO.Packages.ForEach(item =>
            {
                if (preferenceDataResDTO.Preference.PackageType.Equals(item.Code))
                {
                    preferenceDataResDTO.Preference.Package = item;
                }
            });

            // Unlike the other lookups, PackageTypeImport is compared with each item's Uid rather
            // than its Code, and it is not converted earlier in the method.
            preferenceDataResDTO.ImportPackages.ForEach(item =>
            {
                if (preferenceDataResDTO.Preference.PackageTypeImport.Equals(item.Uid))
                {
                    preferenceDataResDTO.Preference.PackageImport = item;
                }
            });

            // Only the first entry of EnhancedCovers is searched. Its value's items are matched by
            // Key against the two stored cover preferences, and the whole matching item is stored.
            if (preferenceDataResDTO.EnhancedCovers != null && preferenceDataResDTO.EnhancedCovers.Count > 0)
            {
                preferenceDataResDTO.EnhancedCovers.FirstOrDefault().Value.ToList().ForEach(item =>
                {
                    if (preferenceDataResDTO.Preference.EnhancedCoverPackagePreference != null && preferenceDataResDTO.Preference.EnhancedCoverPackagePreference.Equals(item.Key))
                    {
                        preferenceDataResDTO.Preference.EnhanceCoverPackage = item;
                    }
                });

                preferenceDataResDTO.EnhancedCovers.FirstOrDefault().Value.ToList().ForEach(item =>
                {
                    if (preferenceDataResDTO.Preference.EnhancedCoverPluginPreference != null && preferenceDataResDTO.Preference.EnhancedCoverPluginPreference.Equals(item.Key))
                    {
                        preferenceDataResDTO.Preference.EnhanceCoverPlugin = item;
                    }
                });
            }

            // Turns a null start-up page name into an empty string. The value stays empty if it
            // already was.
            if (string.IsNullOrEmpty(preferenceDataResDTO.Preference.DefaultStartUpPage.PageName))
            {
                preferenceDataResDTO.Preference.DefaultStartUpPage.PageName = "";
            }

            // Clears any selection whose Value is empty, including the placeholders added earlier.
            // Only selections with a real value stay set after this method.
            preferenceDataResDTO.Preference.PrintingPreference.ForEach(item =>
            {
                if (item.SelectedType != null && string.IsNullOrEmpty(item.SelectedType.Value))
                {
                    item.SelectedType = null;
                }
            });

            return preferenceDataResDTO;
        }

        /// <summary>
        /// This method is used to make the Change password api call
        /// </summary> 
        public async Task<ResponseDTO<bool>> ChangePasswordApiCall(ChangePasswordDTO changePasswordDTO, CancellationToken token)
        {
            // Unlike the other calls, the API result is returned as it comes, with no check for
            // missing data. Only exceptions are turned into an error response.
            ResponseDTO<bool> response = new ResponseDTO<bool>();

            try
            {
                //Checking for network connectivity
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                //Making the Api calls
                string authToken = await GetAuthTokenFromPreference();
                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).ChangePasswordApiCall(changePasswordDTO, authToken, token);

                return response;
            }
            catch (Exception e)
            {
                response = HandleError(e, ZalmeRexStringResource.ApiCallChangePasswordErrorMsg, response);
            }

            return response;
        }

        /// <summary>
        /// This method is used to validate the change password inputs
        /// </summary> 
        public string ValidateChangePasswordInputs(string currentPassword, string newPassword, string confirmPassword)
        {
            // Returns the message for the first rule that fails, in this order: current, new,
            // confirm, then match. Null means all inputs are valid. The match check uses
            // string.Equals, which is ordinal and case-sensitive.
            string errorMessage = null;
            if (string.IsNullOrEmpty(currentPassword))
            {
                errorMessage = ZalmeRexStringResource.ChangePasswordCurrentPasswordEmptyValidationMsg;
            }
            else if (string.IsNullOrEmpty(newPassword))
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
        /// Reads the stored profile-picture URL straight from the data layer.
        /// </summary>
        public string GetLoggedInUserProfilePicURLFromPreference()
        {
            return _data.GetLoggedInUserProfilePicURLFromPreference();
        }

        /// <summary>
        /// Reads the stored signature file path straight from the data layer.
        /// </summary>
        public string GetLoggedInUserSignatureFilePathFromPreference()
        {
            return _data.GetLoggedInUserSignatureFilePathFromPreference();
        }

        /// <summary>
        /// After an upload, copies the uploaded picture into the app's folder as the profile picture and keeps its
        /// file path and its URL (without the AWS token) in the preferences; false when the copy fails
        /// </summary>
        public async Task<bool> CopyUpdatedProfilePicInWODirAndSavePrefdata(string profilePicUrl, string uploadedFilePath, string folderPath)
        {
            // If the copy fails, it returns false before touching the preferences, so the old path
            // and URL stay in place.
            string profilePicFilePath = await CopyUploadedFileInWODir(uploadedFilePath, folderPath, ApplicationConstants.ZALMEREX_LOCAL_PROFILE_PIC_FILE_NAME);
            if (profilePicFilePath == null)
            {
                return false;
            }
            _data.SetLoggedInUserProfilePicFilePathInPreference(profilePicFilePath);
            // The URL is passed through GetProfilePicURLWithoutAWSToken before it is stored.
            _data.SetLoggedInUserProfilePicURLInPreference(ApplicationUtility.GetProfilePicURLWithoutAWSToken(profilePicUrl));
            return true;
        }

        /// <summary>
        /// After an upload, copies the uploaded signature into the app's folder as the stored signature and keeps its
        /// file path and its URL (without the AWS token) in the preferences; false when the copy fails
        /// </summary>
        public async Task<bool> CopyUploadedSignatureInWODirAndSavePrefdata(string signatureUrl, string uploadedFilePath, string folderPath)
        {
            // Same steps as the profile-picture method, but with the signature file name and the
            // signature preference setters.
            string signatureFilePath = await CopyUploadedFileInWODir(uploadedFilePath, folderPath, ApplicationConstants.ZALMEREX_LOCAL_PROFILE_SIGN_FILE_NAME);
            if (signatureFilePath == null)
            {
                return false;
            }
            _data.SetLoggedInUserSignatureFilePathInPreference(signatureFilePath);
            _data.SetLoggedInUserSignatureURLInPreference(ApplicationUtility.GetProfilePicURLWithoutAWSToken(signatureUrl));
            return true;
        }

        /// <summary>
        /// Copies an uploaded file into the app's folder under the given name; its path there, or null when the copy fails
        /// </summary>
        private async Task<string> CopyUploadedFileInWODir(string uploadedFilePath, string folderPath, string fileName)
        {
            try
            {
                // A null, empty or missing source path gives null, which the callers turn into
                // false.
                if (string.IsNullOrEmpty(uploadedFilePath) || !File.Exists(uploadedFilePath))
                {
                    return null;
                }

                // CreateDirectory does nothing when the folder already exists, so this is safe to
                // repeat.
                Directory.CreateDirectory(folderPath);
                string filePath = Path.Combine(folderPath, fileName);
                // The copy is skipped when the source already is the destination file, because
                // opening the same path with FileMode.Create would truncate it before it is read.
                // In that case the existing path is returned.
                if (!Path.GetFullPath(uploadedFilePath).Equals(Path.GetFullPath(filePath)))
                {
                    using (FileStream source = new FileStream(uploadedFilePath, FileMode.Open, FileAccess.Read))
                    using (FileStream destination = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                    {
                        // The destination is opened with FileMode.Create, so each upload
                        // overwrites the earlier local copy under the same fixed name.
                        await source.CopyToAsync(destination);
                    }
                }
                return filePath;
            }
            catch (Exception)
            {
                // Any failure to create the folder, open either file or copy is turned into null
                // instead of being thrown.
                return null;
            }
        }
    }
}
