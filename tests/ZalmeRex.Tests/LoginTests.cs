/*
 * Drives the app through an AppSession to check login validation, the terms and privacy documents,
 * both forgot-password routes and the password change a login can ask for. Do runs text commands
 * such as tap, type, select and back in order, and its result is checked in the same way as
 * Screen. Each test opens its own session in a using block and asserts on view names and texts in
 * that screen dump, often the app's own string resources.
 */
using Xunit;
using ZalmeRex.Resources;

namespace ZalmeRex.Tests
{
    /// <summary>
    /// Log in, the terms links, forgot password with the mailed code or temporary password, and the password change a login asks for
    /// </summary>
    public class LoginTests
    {
        /// <summary>
        /// Picks the fourth intro page, index 3, and taps nextBtn to reach the login form; the
        /// callers here ignore the returned screen.
        /// </summary>
        private static string OpenLogin(AppSession app) => app.Do("select viewpager 3", "tap nextBtn");

        [Fact]
        public void EmptyUsernameOrPasswordIsRefusedWithTheAppsMessage()
        {
            using var app = new AppSession();
            OpenLogin(app);

            // With both fields empty the username message comes first; the password message only
            // shows once a username is typed, and each message dialog is closed with OK before the
            // next step.
            Assert.Contains(ZalmeRexStringResource.LoginUsernameEmptyValidationMsg, app.Do("tap btn_login"));
            Assert.Contains(ZalmeRexStringResource.LoginPasswordEmptyValidationMsg, app.Do("tap OK", "type et_username demo", "tap btn_login"));

            app.Do("tap OK");
            // After OK no dialog remains and the form is still shown, so a refused login stays on
            // the login screen.
            Assert.DoesNotContain("== dialog", app.Screen);
            Assert.Contains("btn_login", app.Screen);
        }

        [Fact]
        public void TermsAndPrivacyLinksOpenTheirDocuments()
        {
            using var app = new AppSession();
            OpenLogin(app);

            // The terms text holds two links, index 0 for terms and 1 for privacy, and each opens
            // its document from the test server's address with a name query.
            app.Do("tap tv_terms_and_condition 0");
            Assert.Contains("documentWebView WebView url=" + app.Server.Address + "/CommonTerms/Document/terms.html?name=terms", app.Screen);
            Assert.Contains("title=\"ZalmeRex terms and conditions\"", app.Screen);

            // back leaves the web view, so the second link is tapped from the login form again.
            Assert.DoesNotContain("documentWebView", app.Do("back"));
            app.Do("tap tv_terms_and_condition 1");
            Assert.Contains("documentWebView WebView url=" + app.Server.Address + "/CommonTerms/Document/privacy.html?name=privacy", app.Screen);
            Assert.Contains("title=\"ZalmeRex privacy policy\"", app.Screen);
        }

        [Fact]
        public void ForgotPasswordWithTheMailedCodeSetsAPasswordThatLogsIn()
        {
            using var app = new AppSession();
            OpenLogin(app);
            // Username and email must match an account; the default country mails a six-digit
            // code, which is read back from the test server's record of mail sent to that address.
            app.Do("tap tv_forgot_password", "type usernameET demo", "type emailET demo@zalmerex.zr", "tap forgotPassowrdBtn");
            Assert.Contains("A verification code has been sent to demo@zalmerex.zr.", app.Screen);
            string code = app.Server.LastCodeMailedTo("demo@zalmerex.zr");
            Assert.Matches("^[0-9]{6}$", code);

            // Picks a six-digit code that differs from the mailed one: if the server sent 111111
            // the wrong code is 222222, otherwise it is 111111.
            string wrongCode = code == "111111" ? "222222" : "111111";
            app.Do("tap OK", "type verificationCodeET " + wrongCode, "type newPasswordET Fresh@2026", "type confirmPasswordET Fresh@2026", "tap resetPassowrdBtn");
            Assert.Contains("The verification code is not valid.", app.Screen);

            // Only the code field is retyped; the new and confirm password fields keep their
            // values from the refused try.
            app.Do("tap OK", "type verificationCodeET " + code, "tap resetPassowrdBtn");
            Assert.Contains("Your password has been changed. Please log in with your new password.", app.Screen);

            app.Do("tap OK");
            // After the reset the old password is refused, and the new one lands on the screen
            // that holds startShippingtBtn.
            Assert.Contains("Invalid username or password.", app.LogIn("demo", "Demo@123"));
            app.Do("tap OK");
            Assert.Contains("startShippingtBtn", app.LogIn("demo", "Fresh@2026"));
        }

        [Fact]
        public void ForgotPasswordOutsideTheUnitedKingdomMailsATemporaryPasswordThatMustBeChanged()
        {
            using var app = new AppSession();
            OpenLogin(app);
            // Country index 2 sends the request for another country, where the demo account is
            // unknown; nluser exists there and is mailed a temporary password instead of a code.
            app.Do("tap tv_forgot_password", "select countrySpinner 2", "type usernameET demo", "type emailET demo@zalmerex.zr", "tap forgotPassowrdBtn");
            Assert.Contains("No account matches this username and email address.", app.Screen);
            app.Do("tap OK", "type usernameET nluser", "type emailET nluser@zalmerex.zr", "tap forgotPassowrdBtn");
            Assert.Contains("A temporary password has been sent to nluser@zalmerex.zr.", app.Screen);

            // The login form's country spinner is set to the same index before logging in with the
            // mailed temporary password, which opens the password change screen.
            app.Do("tap OK", "back", "select spn_country 2");
            Assert.Contains("resetPassowrdBtn", app.LogIn("nluser", app.Server.LastCodeMailedTo("nluser@zalmerex.zr")));
        }

        [Fact]
        public void NewUserSetsANewPasswordBeforeTheFirstLogin()
        {
            using var app = new AppSession();
            app.LogIn("newuser", "Welcome@1");
            // A new user's first login shows the password change screen instead of the profile.
            Assert.Contains("resetPassowrdBtn", app.Screen);

            // No session before the password is changed: a new start does not open the dashboard
            Assert.DoesNotContain("exceptionsValueTV", app.Restart());
            app.LogIn("newuser", "Welcome@1");

            // Mismatched new and confirm passwords are refused with the app's own resource
            // message.
            app.Do("type newPasswordET Fresh@123", "type confirmPasswordET Fresh@999", "tap resetPassowrdBtn");
            Assert.Contains(ZalmeRexStringResource.ChangePasswordConfirmAndNewPasswordNotEqualValidationMsg, app.Screen);

            app.Do("tap OK", "type confirmPasswordET Fresh@123", "tap resetPassowrdBtn");
            Assert.Contains("Your password has been changed. Please log in with your new password.", app.Screen);

            app.Do("tap OK");
            // Only after the change does a login reach the profile, showing the user's name and
            // the dashboard button.
            Assert.Contains("nameTV TextView \"Noor Ahmed\"", app.LogIn("newuser", "Fresh@123"));
            Assert.Contains("startShippingtBtn", app.Screen);
        }
    }
}
