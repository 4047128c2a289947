// The ZalmeRex server stand-in: countries and states, the profile (preference data), the profile picture (IZalmeRexAPI.2.cs routes).
using System.Security.Cryptography;
using GarroLix.Customer.Preference;
using Newtonsoft.Json;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.Enums;
using ZalmeRex.Model.NetworkModels;
using static ZalmeRex.Server.Api;

namespace ZalmeRex.Server
{
    public static class ProfileRoutes
    {
        public static void Map(WebApplication app, Store store)
        {
            // GetAllCountriesCountryApiCall.
            Api.Map(app, store, "GET", "/AddressBook/GetAllCountries", c =>
                Ok(new CountriedGetResDTO { Countries = c.Store.Data.Countries.Select(x => x.ToDTO()).ToList() }));

            // GetStatesByCountry and GetStatesApiCall: ?countryCode=; a country without states answers an empty list.
            Func<Call, object> states = c =>
            {
                SeedCountry country = c.Store.Country(c.Query("countryCode"));
                return country == null
                    ? Fail<List<StatesDTO>>(ResponseStatusEnum.NO_RECORD_FOUND, "Unknown country code.")
                    : Ok(country.States);
            };
            Api.Map(app, store, "GET", "/AddressBook/GetStatesByCountry", states);
            Api.Map(app, store, "GET", "/QuickQuote/GetStates", states);

            // GetCountriesApiCall (products' country of origin): countries with their states.
            Api.Map(app, store, "GET", "/Product/Countries", c =>
                Ok(c.Store.Data.Countries.Select(x => new Country
                {
                    Id = x.Id, Code = x.Code, Name = x.Name, ShowStates = x.States.Count > 0,
                    StateList = x.States.Select(s => new States { Id = s.Id, Code = s.Code, Name = s.Name }).ToList()
                }).ToList()));

            // GetPreferenceDataApiCall: the stored profile and the lists to choose from.
            Api.Map(app, store, "GET", "/Preference/GetPreferenceData", c => Ok(PreferenceData(c.Store, c.Account)));

            // UpdatePreferenceApiCall: ?isLogoReset=, body PreferenceDTO; stored so the next GetPreferenceData answers it.
            Api.Map(app, store, "POST", "/Preference/UpdatePreference", async c =>
            {
                var posted = await c.Body<PreferenceDTO>();
                if (posted == null)
                    return Fail<UpdatePreferenceApiCallResDTO>(ResponseStatusEnum.ERROR, "No preference data was sent.");
                PreferenceDTO old = c.Account.Preference;
                posted.Id = old.Id;
                posted.CustomerId = c.Account.Id;
                posted.ProfilePicturePath = old.ProfilePicturePath;
                posted.PreSignedProfilePicturePath = old.PreSignedProfilePicturePath;
                posted.LogoPath = c.QueryBool("isLogoReset") ? null : old.LogoPath;
                posted.IsLogoUploaded = posted.LogoPath != null;
                posted.CountryCode = c.Store.Country(posted.Country?.Code ?? posted.CountryCode)?.Code ?? old.CountryCode;
                posted.StateCode = posted.State?.Code ?? posted.StateCode;
                c.Account.Preference = posted;
                // One name for the customer: the next login answers it too.
                c.Account.CustomerDetail.Name = posted.Name;
                return Ok(new UpdatePreferenceApiCallResDTO { DestLogoPath = posted.LogoPath ?? "" }, "Your profile has been updated.");
            });

            // UploadProfilePicApiCall: multipart part "file", ?isSavingRequired=; the picture is served back from /Files/{name}.
            Api.Map(app, store, "POST", "/Preference/UploadProfilePic", async c =>
            {
                IFormFile file = c.Http.Request.HasFormContentType ? (await c.Http.Request.ReadFormAsync()).Files["file"] : null;
                if (file == null || file.Length == 0)
                    return Fail<UploadProfilePicResDTO>(ResponseStatusEnum.ERROR, "No picture was sent (multipart part \"file\").");
                string name = $"profile-{c.Account.Id}-{Guid.NewGuid():N}{Path.GetExtension(file.FileName)}";
                using var bytes = new MemoryStream();
                await file.CopyToAsync(bytes);
                var stored = new StoredFile
                {
                    Bytes = bytes.ToArray(),
                    ContentType = string.IsNullOrEmpty(file.ContentType) ? "application/octet-stream" : file.ContentType,
                    Signature = Convert.ToHexString(RandomNumberGenerator.GetBytes(12)).ToLowerInvariant()
                };
                c.Store.Files[name] = stored;
                string url = $"{c.BaseUrl}/Files/{name}?X-Amz-Expires=86400&X-Amz-Signature={stored.Signature}";
                if (c.QueryBool("isSavingRequired"))
                {
                    c.Account.Preference.ProfilePicturePath = name;
                    c.Account.Preference.PreSignedProfilePicturePath = url;
                    c.Account.ProfilePicURL = url;
                }
                return Ok(new UploadProfilePicResDTO { ImageName = name, S3ProfilePicUrl = url }, "Your profile picture has been updated.");
            });

            // An uploaded file, by the signed address the upload answered (like a pre-signed storage link).
            Api.Map(app, store, "GET", "/Files/{name}", c =>
            {
                string name = c.Http.Request.RouteValues["name"]?.ToString() ?? "";
                // The file is served whenever the name is known and X-Amz-Signature matches the
                // random signature kept at upload; X-Amz-Expires is never read in this stub,
                // unlike an Amazon S3 pre-signed link, which stops working once that many seconds
                // have passed.
                return c.Store.Files.TryGetValue(name, out StoredFile file) && file.Signature == c.Query("X-Amz-Signature")
                    ? Results.Bytes(file.Bytes, file.ContentType)
                    : Results.StatusCode(403);
            }, auth: false);
        }

        private static PreferenceDataResDTO PreferenceData(Store store, Account account)
        {
            Catalogue catalogue = store.Data.Catalogue;
            // A copy, so that what the app does to the answer never reaches the stored profile.
            var preference = JsonConvert.DeserializeObject<PreferenceDTO>(JsonConvert.SerializeObject(account.Preference));
            preference.PrintingPreference ??= new List<ServiceLabelTypeDTO>();
            SeedCountry country = store.Country(preference.CountryCode) ?? store.Country(account.Country);
            preference.Country = country?.ToDTO();
            return new PreferenceDataResDTO
            {
                Preference = preference,
                // The app takes the first of these as the profile's country.
                Countries = country != null ? new List<CountryDTO> { country.ToDTO() } : new List<CountryDTO>(),
                CountryList = store.Data.Countries.Select(x => x.ToDTO()).ToList(),
                States = country?.States ?? new List<StatesDTO>(),
                Carriers = catalogue.Carriers,
                ImportCarriers = catalogue.Carriers,
                Services = catalogue.Services,
                ImportServices = catalogue.Services,
                Packages = catalogue.Packages,
                ImportPackages = catalogue.Packages,
                Transportations = catalogue.TransportationPayors,
                DefaultStartupPages = catalogue.StartPages,
                Currencies = catalogue.Currencies,
                PackageDescriptions = new List<PackageDescriptionDTO>(),
                BatchFiles = new List<ZalmeRex.Model.Customer.BatchShipmentFile.BatchFileInfoDTO>(),
                CollectionOptions = new List<CollectionOptionsDTO>(),
                CustomerPlugins = new List<GarroLix.Customer.Shared.CustomerPluginDTO>(),
                EnhancedCovers = new Dictionary<string, ICollection<EnhanceCoverDTO>>()
            };
        }
    }
}
