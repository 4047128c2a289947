/*
 * Tests of the app's core layers, each building real objects rather than mocks. They cover stored
 * sign-in settings, ticket drafts in the local database, culture-based time conversion and the
 * mapping of errors to response statuses. The tests share process-wide state: an environment
 * variable, a static database helper and the current culture. Parallel runs are therefore turned
 * off so one test cannot change that state under another.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Refit;
using Xunit;
using ZalmeRex.Data;
using ZalmeRex.DataLayer;
using ZalmeRex.Model.Enums;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;
using ZalmeRex.ViewModels;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZalmeRex.Tests
{
    public class CoreTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own empty temporary
        /// directory under this variable.
        /// </summary>
        public CoreTests()
        {
            Environment.SetEnvironmentVariable("ZALMEREX_DEVICE_DATA", Directory.CreateTempSubdirectory("zalmerex-device").FullName);
        }

        [Fact]
        public async Task AuthTokenAndPreferencesSurviveANewDataLayer()
        {
            var data = new ZalmeRexDataImplementation();
            await data.SetAuthTokenSecurelyInPreference("token-1");
            data.SetBaseUrlInPreference("http://127.0.0.1:5999");
            data.SetLoggedInUserIdInPreference(42);
            data.SetIsUserLoggedInFirstTime(true);

            // A second data layer must read back what the first one wrote, which shows the values
            // are stored rather than held in the instance.
            var again = new ZalmeRexDataImplementation();
            Assert.Equal("token-1", await again.GetAuthTokenFromPreference());
            Assert.Equal("http://127.0.0.1:5999", new BaseViewModel(again).GetApiBaseURL());
            Assert.Equal(42, new BaseViewModel(again).GetLoggedInUserIDFromPreference());
            Assert.True(again.GetIsUserLoggedInFirstTime());

            again.ClearAllSharedPreferences();
            // A third instance is used so the missing token is read from storage after the clear,
            // not from anything `again` still holds.
            Assert.Null(await new ZalmeRexDataImplementation().GetAuthTokenFromPreference());
            Assert.False(again.GetIsUserLoggedInFirstTime());
        }

        [Fact]
        public void DraftOfATicketIsKeptUpdatedAndDeleted()
        {
            // Points the database at the per-test directory from the constructor, so tables start
            // empty for this test.
            DatabaseHelper.SetDatabaseInfo(Environment.GetEnvironmentVariable("ZALMEREX_DEVICE_DATA"), null);
            DatabaseHelper.CreateAllTables();
            var db = DatabaseHelper.Instance;

            db.AddRecord(new DraftMessage { TicketNumber = 7, DraftMessageText = "hello", DraftMessageType = 1 });
            // A second add for the same ticket number leaves the first draft as it was, so the
            // single row still says "hello".
            db.AddRecord(new DraftMessage { TicketNumber = 7, DraftMessageText = "again" });
            Assert.Equal("hello", Assert.Single(db.GetRecordBasedOnID(7)).DraftMessageText);

            // Update matches on the ticket number and replaces the text, type and chat id
            // together.
            db.UpdateRecord(new DraftMessage { TicketNumber = 7, DraftMessageText = "it's changed", DraftMessageType = 2, ChatId = 3 });
            var draft = Assert.Single(db.GetRecordBasedOnID(7));
            Assert.Equal(("it's changed", 2, 3L), (draft.DraftMessageText, draft.DraftMessageType, draft.ChatId));

            db.DeleteRecordBaedOnId(7);
            Assert.Empty(db.GetRecordBasedOnID(7));
        }

        [Fact]
        public void LocalTimeOfTheCountryFollowsItsSummerAndWinterClock()
        {
            string culture = ApplicationUtility.GetCurrentUICulture().Name;
            ApplicationUtility.SetCurrentCulture("en-GB");
            // With en-GB, UTC noon stays 12:00 in January and becomes 13:00 in July.
            Assert.Equal(new DateTime(2026, 1, 15, 12, 0, 0), ApplicationUtility.ConvertUTCDateTimeToCurrentSetCulture(new DateTime(2026, 1, 15, 12, 0, 0, DateTimeKind.Utc)));
            Assert.Equal(new DateTime(2026, 7, 15, 13, 0, 0), ApplicationUtility.ConvertUTCDateTimeToCurrentSetCulture(new DateTime(2026, 7, 15, 12, 0, 0, DateTimeKind.Utc)));
            ApplicationUtility.SetCurrentCulture("en-US");
            // With en-US, January UTC noon becomes 07:00, five hours behind.
            Assert.Equal(new DateTime(2026, 1, 15, 7, 0, 0), ApplicationUtility.ConvertUTCDateTimeToCurrentSetCulture(new DateTime(2026, 1, 15, 12, 0, 0, DateTimeKind.Utc)));
            // The culture is process-wide, so it is restored for later tests.
            ApplicationUtility.SetCurrentCulture(culture);
        }

        [Fact]
        public async Task ErrorsGiveTheStatusAndMessageTheScreensCheck()
        {
            var data = new ZalmeRexDataImplementation();
            string authenticationFailure = null;
            data.RegisterAuthenticationFailedEvent((sender, message) => authenticationFailure = message);
            var viewModel = new BaseViewModel(data);

            var noInternet = viewModel.PrepareNoInternetAvailableResponse(new ResponseDTO<string>());
            Assert.Equal((ResponseStatusEnum.ERROR, ZalmeRexStringResource.InternetConnectionMsg), (noInternet.Status, noInternet.Message));

            // An ordinary network exception gives ERROR with the caller's message and does not
            // raise the authentication event.
            var failed = viewModel.HandleError(new HttpRequestException("down"), "Could not load", new ResponseDTO<string>());
            Assert.Equal((ResponseStatusEnum.ERROR, "Could not load"), (failed.Status, failed.Message));
            Assert.Null(authenticationFailure);

            // A Refit exception built from a 401 response makes HandleError return INVALID_TOKEN
            // and pass the caller's message to the registered handler.
            var unauthorized = await ApiException.Create(new HttpRequestMessage(), HttpMethod.Get, new HttpResponseMessage(HttpStatusCode.Unauthorized), new RefitSettings());
            var expired = viewModel.HandleError(unauthorized, "Could not load", new ResponseDTO<string>());
            Assert.Equal(ResponseStatusEnum.INVALID_TOKEN, expired.Status);
            Assert.Equal("Could not load", authenticationFailure);
        }
    }
}
