// The ZalmeRex server stand-in: log in, forgot and reset password, change password, terms links (IZalmeRexAPI.2.cs routes).
using System.Net;
using Newtonsoft.Json;
using ZalmeRex.Model.Customer.ForgotPassword;
using ZalmeRex.Model.Customer.Preference;
using ZalmeRex.Model.Enums;
using ZalmeRex.Model.NetworkModels;
using static ZalmeRex.Server.Api;
using CustomerDetailDTO = ZalmeRex.Model.Common.CustomerDetail.CustomerDetail;

namespace ZalmeRex.Server
{
    public static class AccountRoutes
    {
        private const string WrongLogin = "Invalid username or password.";

        public static void Map(WebApplication app, Store store)
        {
            // GlobalLoginAndFetchCustomerDetailsApiCall: body UserModel.
            Api.Map(app, store, "POST", "/Account/Login", async c =>
            {
                var request = await c.Body<UserModel>();
                Account account = c.Store.AccountByUserName(request?.UserName);
                // An account logs in only in its own country.
                if (account == null || request.Password != account.Password || !string.Equals(account.Country, request.Country, StringComparison.OrdinalIgnoreCase))
                    return Fail<LoginResDTO>(ResponseStatusEnum.ERROR, WrongLogin);

                bool mustChange = account.PasswordChangeRequired || account.ForcefullyUpdatePassword;
                var customer = JsonConvert.DeserializeObject<CustomerDetailDTO>(JsonConvert.SerializeObject(account.CustomerDetail));
                customer.Password = null;
                return Ok(new LoginResDTO
                {
                    // No session until the required password change is done (ResetPassword needs no token).
                    AuthToken = mustChange ? null : c.Store.IssueToken(account),
                    BaseUrl = c.BaseUrl,
                    CustomerDetail = customer,
                    ProfilePicURL = account.ProfilePicURL,
                    SignatureUrl = account.SignatureUrl,
                    IsTicketingAllowed = account.IsTicketingAllowed,
                    isPasswordChangeRequired = account.PasswordChangeRequired,
                    isForcefullyUpdatePassword = account.ForcefullyUpdatePassword
                }, mustChange ? "Please change your password before you continue." : "Login successful.");
            }, auth: false);

            // ForgotPasswordApiCall (countries other than GB): body UserModel {UserName, Email, Country}; one step: mails a new
            // temporary password, which the next login asks to change.
            Api.Map(app, store, "POST", "/Account/ForgotPassword", async c =>
            {
                var request = await c.Body<UserModel>();
                Account account = FindForReset(c.Store, request?.UserName, request?.Email, request?.Country);
                if (account == null)
                    return Fail<string>(ResponseStatusEnum.NO_RECORD_FOUND, "No account matches this username and email address.");
                c.Store.MailTemporaryPassword(account);
                string message = "A temporary password has been sent to " + account.Email + ". Please log in with it and choose a new password.";
                return Ok(message, message);
            }, auth: false);

            // SendUserDetailsApiCall (GB): body ForgotPasswordDTO. isVerify=false mails a code; isVerify=true takes the code once and sets the password.
            Api.Map(app, store, "POST", "/Account/SendUserDetails", async c =>
            {
                var request = await c.Body<ForgotPasswordDTO>();
                Account account = FindForReset(c.Store, request?.Username, request?.Email, request?.CountryCode);
                if (account == null)
                    return Fail<Dictionary<string, object>>(ResponseStatusEnum.NO_RECORD_FOUND, "No account matches this username and email address.");
                if (!request.IsVerify)
                {
                    c.Store.MailCode(account);
                    return Ok(Changed(false), "A verification code has been sent to " + account.Email + ".");
                }
                if (string.IsNullOrWhiteSpace(request.Password))
                    return Fail(ResponseStatusEnum.ERROR, "Please enter a new password.", Changed(false));
                if (!c.Store.UseCode(account, request.Code))
                    return Fail(ResponseStatusEnum.ERROR, "The verification code is not valid.", Changed(false));
                account.Password = request.Password;
                account.PasswordChangeRequired = account.ForcefullyUpdatePassword = false;
                return Ok(Changed(true), "Your password has been changed. Please log in with your new password.");
            }, auth: false);

            // ResetPasswordApiCall: the password change a login asked for; body ChangePasswordDTO {Username, NewPassword, IsForcefullyUpdate}.
            Api.Map(app, store, "POST", "/Account/ResetPassword", async c =>
            {
                var request = await c.Body<ChangePasswordDTO>();
                Account account = c.Store.AccountByUserName(request?.Username);
                if (account == null || !(account.PasswordChangeRequired || account.ForcefullyUpdatePassword))
                    return Fail<string>(ResponseStatusEnum.ERROR, "This account has no password change pending. Please log in.");
                string problem = NewPasswordProblem(account, request.NewPassword);
                if (problem != null)
                    return Fail<string>(ResponseStatusEnum.ERROR, problem);
                account.Password = request.NewPassword;
                account.PasswordChangeRequired = account.ForcefullyUpdatePassword = false;
                const string done = "Your password has been changed. Please log in with your new password.";
                return Ok(done, done);
            }, auth: false);

            // ChangePasswordApiCall: body ChangePasswordDTO {CurrentPassword, NewPassword} for the token's account.
            Api.Map(app, store, "POST", "/Preference/ChangePassword", async c =>
            {
                var request = await c.Body<ChangePasswordDTO>();
                if (request == null || request.CurrentPassword != c.Account.Password)
                    return Fail(ResponseStatusEnum.ERROR, "The current password is not correct.", false);
                string problem = NewPasswordProblem(c.Account, request.NewPassword);
                if (problem != null)
                    return Fail(ResponseStatusEnum.ERROR, problem, false);
                c.Account.Password = request.NewPassword;
                return Ok(true, "Your password has been changed.");
            });

            // GetTermsUrlApiCall: ?serviceName= names the document; the answer is its address on this server.
            Api.Map(app, store, "GET", "/CommonTerms/GetTermsUrl", c =>
            {
                string key = TermsKey(c.Store, c.Query("serviceName"));
                return Ok(c.BaseUrl + "/CommonTerms/Document/" + Uri.EscapeDataString(key) + ".html?name=" + Uri.EscapeDataString(key));
            }, auth: false);

            // The terms page itself, as the app's web view loads it or downloads it (named after the address's last segment).
            Api.Map(app, store, "GET", "/CommonTerms/Document/{file}", c =>
            {
                if (!c.Store.Data.Catalogue.Terms.TryGetValue(c.Query("name"), out string[] doc))
                    return Results.NotFound();
                string html = $"<html><head><title>{WebUtility.HtmlEncode(doc[0])}</title></head><body><h1>{WebUtility.HtmlEncode(doc[0])}</h1><p>{WebUtility.HtmlEncode(doc[1])}</p></body></html>";
                return Results.Content(html, "text/html");
            }, auth: false);
        }

        private static Dictionary<string, object> Changed(bool changed) =>
            new Dictionary<string, object> { ["IsPasswordChanged"] = changed };

        /// <summary>The account a reset is for, in its own country as at login: the email must match; the username too when one is given.</summary>
        private static Account FindForReset(Store store, string userName, string email, string country)
        {
            if (string.IsNullOrWhiteSpace(email))
                return null;
            return store.Data.Accounts.FirstOrDefault(a => string.Equals(a.Email, email.Trim(), StringComparison.OrdinalIgnoreCase)
                && string.Equals(a.Country, country, StringComparison.OrdinalIgnoreCase)
                && (string.IsNullOrWhiteSpace(userName) || string.Equals(a.UserName, userName.Trim(), StringComparison.OrdinalIgnoreCase)));
        }

        private static string NewPasswordProblem(Account account, string newPassword)
        {
            if (string.IsNullOrWhiteSpace(newPassword) || newPassword.Length < 8)
                return "The new password must have at least 8 characters.";
            if (newPassword == account.Password)
                return "The new password must differ from the current one.";
            return null;
        }

        /// <summary>Which terms document a serviceName means: a document key itself, or privacy / enhance / cargo / insurance in it; else the terms and conditions.</summary>
        private static string TermsKey(Store store, string serviceName)
        {
            string name = serviceName ?? "";
            string key = store.Data.Catalogue.Terms.Keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase))
                ?? new[] { "privacy", "enhance", "cargo", "insurance" }.FirstOrDefault(k => name.Contains(k, StringComparison.OrdinalIgnoreCase));
            return key ?? "terms";
        }
    }
}
