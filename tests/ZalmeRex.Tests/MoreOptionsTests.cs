/*
 * Logs in, opens the More tab and checks its options: the screens that the first nine entries
 * open, adding, searching and editing contacts, changing the password, uploading the stored
 * signature, logging out, and the return to login when a session has expired. Entries are
 * addressed by their index in moreOptionsRV, with 9 as log out, so the order of the table in
 * EveryEntryOpensItsScreen follows the order in which the app lists them.
 */
using System.IO;
using System.Threading.Tasks;
using Xunit;
using ZalmeRex.Data;
using ZalmeRex.Resources;

namespace ZalmeRex.Tests
{
    /// <summary>
    /// The More tab: every entry, change password, the stored signature, log out
    /// </summary>
    public class MoreOptionsTests
    {
        /// <summary>
        /// Logs in as demo unless told otherwise, then goes from the profile to the dashboard and
        /// the More tab, and returns that screen.
        /// </summary>
        private static string OpenMore(AppSession app, string userName = "demo", string password = "Demo@123")
        {
            app.LogIn(userName, password);
            return app.Do("tap startShippingtBtn", "tap moreTab");
        }

        [Fact]
        public void EveryEntryOpensItsScreen()
        {
            using var app = new AppSession();
            OpenMore(app);

            // Each tuple pairs an entry's label with the title and one view name of the screen it
            // opens; its position in the array is the row index tapped.
            var entries = new (string Option, string Title, string View)[]
            {
                (ZalmeRexStringResource.ContactsOption, ZalmeRexStringResource.ContactSelectScreenTitle, "contactsRV"),
                (ZalmeRexStringResource.InvoiceOption, ZalmeRexStringResource.InvoiceScreenTitle, "invoiceRV"),
                (ZalmeRexStringResource.ProductsOption, ZalmeRexStringResource.ProductsScreenTitle, "productsRV"),
                (ZalmeRexStringResource.SavedQuotesOption, ZalmeRexStringResource.SavedQuotesScreenTitle, "selectQuotationSpinner"),
                (ZalmeRexStringResource.SendParcelOption, ZalmeRexStringResource.QuickQuoteScreenTitle, "getQuoteBtn"),
                (ZalmeRexStringResource.WatchListOption, ZalmeRexStringResource.WatchListScreenTitle, "trackingRV"),
                (ZalmeRexStringResource.WalletOption, ZalmeRexStringResource.WalletScreenTitle, "walletBalanceTV"),
                (ZalmeRexStringResource.ChangePasswordOption, ZalmeRexStringResource.ChangePasswordScreenTitle, "changePasswordBtn"),
                (ZalmeRexStringResource.YourStoredSignature, ZalmeRexStringResource.SignatureScreenTitle, "editSignatureImgTV"),
            };
            for (int i = 0; i < entries.Length; i++)
            {
                // The expected text carries the row index and the dump's indentation, so a label
                // in the wrong row fails the check.
                Assert.Contains($"[{i}]\n        optionNameTV TextView \"{entries[i].Option}\"", app.Screen);
                app.Do("tap moreOptionsRV " + i);
                Assert.Contains($"toolbarTitleTV TextView \"{entries[i].Title}\"", app.Screen);
                // A space follows the view name so that a longer name beginning with it does not
                // match.
                Assert.Contains(entries[i].View + " ", app.Screen);
                // back must return to the list before the next row is tapped.
                Assert.Contains("moreOptionsRV", app.Do("back"));
            }
            // Row 9 is log out; it is checked but not tapped, because tapping it would end the
            // session.
            Assert.Contains($"[9]\n        optionNameTV TextView \"{ZalmeRexStringResource.LogoutOption}\"", app.Screen);

            // A tab opens its screen though the same screen is in the back stack
            Assert.Contains($"toolbarTitleTV TextView \"{ZalmeRexStringResource.TrackingScreenTitle}\"", app.Do("tap moreOptionsRV 5", "tap trackTab"));
        }

        [Fact]
        public void ContactsAddedByPostcodeAndByHandAreFound()
        {
            using var app = new AppSession();
            OpenMore(app);
            // Row 0 opens contacts; the second page of addressSelectViewPager looks up M3 2BW and
            // takes the second result, and saving without a contact name is refused on that field.
            app.Do("tap moreOptionsRV 0", "select addressSelectViewPager 1", "type postCodeET M3 2BW", "tap searchIconImg", "tap postcodeRV 1", "tap useThisAddressBtn#1",
                   "type addressReferenceET Books", "type phoneDialCodeET +44", "type telephoneNumberET 161-555-0199", "type recipientEmailAddressET alex@books.zr", "tap saveAndUseAddressBtn");
            Assert.Contains("contactNameErrorTV TextView \"This field is required.\"", app.Screen);

            // With the name typed the save goes through, then a second contact is entered by hand
            // with every field filled.
            app.Do("type contactNameET Alex Reed", "tap saveAndUseAddressBtn", "tap addAddressManuallyBtn", "type addressReferenceET Bakery", "type postCodeET M1 1AA",
                   "type addressLine1ET 5 Oldham Street", "type town_CityET Manchester", "type collection_Company_IndividualET Oldham Bakery", "type contactNameET Priya Shah",
                   "type phoneDialCodeET +44", "type telephoneNumberET 161-555-0123", "type recipientEmailAddressET priya@bakery.zr", "tap saveAndUseAddressBtn");
            Assert.Contains("contactNameTV TextView \"Priya Shah\"", app.Do("select addressSelectViewPager 0"));
            // Page 0 lists the saved contacts, and a search for Manchester finds the contact that
            // was added by postcode.
            app.Do("type contactSearchET Manchester", "tap contactSearchIconImgTV");
            Assert.Contains("contactNameTV TextView \"Alex Reed\"", app.Screen);
            // The first match's company name is edited, and after saving the new name shows.
            Assert.Contains("Reed Books", app.Do("tap contactsRV 0", "type collection_Company_IndividualET Reed Books", "tap saveAndUseAddressBtn"));
        }

        [Fact]
        public void ChangePasswordRefusesAWrongOldOneAndTheNewOneLogsIn()
        {
            using var app = new AppSession();
            OpenMore(app);
            // Row 7 is change password; a wrong current password is refused with the server's
            // message.
            app.Do("tap moreOptionsRV 7", "type currentPasswordET NotMine@1", "type newPasswordET Other@777", "type confirmPasswordET Other@777", "tap changePasswordBtn");
            Assert.Contains("The current password is not correct.", app.Screen);

            // Only the current password is retyped; the new and confirm fields keep Other@777.
            app.Do("tap OK", "type currentPasswordET Demo@123", "tap changePasswordBtn");
            Assert.Contains("Your password has been changed.", app.Screen);

            // Closing the dialog, going back and tapping row 9 logs out, so the next two logins
            // test the old and the new password.
            app.Do("tap OK", "back", "tap moreOptionsRV 9");
            Assert.Contains("Invalid username or password.", app.LogIn("demo", "Demo@123"));
            app.Do("tap OK");
            Assert.Contains("exceptionsValueTV", app.LogIn("demo", "Other@777"));
        }

        [Fact]
        public void UploadedSignatureIsStoredAndShown()
        {
            using var app = new AppSession();
            OpenMore(app);
            app.Do("tap moreOptionsRV 8");
            // No image source shows before a signature is uploaded.
            Assert.DoesNotContain("sigantureImageView ImageView src=", app.Screen);

            // A text file in a fresh temp folder is picked first and is refused with the
            // invalid-format message.
            string notes = Path.Combine(Directory.CreateTempSubdirectory("zalmerex-files").FullName, "notes.txt");
            File.WriteAllText(notes, "not a picture");
            app.Do("tap editSignatureImgTV", "tap selectSignatureBtn", "file " + notes);
            Assert.Contains(ZalmeRexStringResource.ImageFileSelectInvalidFormatMsg, app.Screen);

            // A JPEG from the test images is accepted: the select button goes away and the view
            // shows the saved WOCustomerSignature.jpg.
            app.Do("tap OK", "tap selectSignatureBtn", "file " + AppSession.ImageFile("signature.jpg"));
            Assert.DoesNotContain("selectSignatureBtn", app.Screen);
            Assert.Matches("sigantureImageView ImageView src=\\S+/WOCustomerSignature.jpg", app.Screen);

            // A restart keeps the signature, which is reached again through the More tab.
            app.Restart();
            Assert.Matches("sigantureImageView ImageView src=\\S+/WOCustomerSignature.jpg", app.Do("tap moreTab", "tap moreOptionsRV 8"));

            // Logged out, the device forgets it; the next login fetches the stored signature from the server
            app.Do("back", "tap moreOptionsRV 9");
            OpenMore(app);
            Assert.Matches("sigantureImageView ImageView src=\\S+/WOCustomerSignature.jpg", app.Do("tap moreOptionsRV 8"));
        }

        [Fact]
        public async Task LogOutClearsTheSessionAndTheNextStartShowsLogin()
        {
            using var app = new AppSession();
            OpenMore(app);
            app.Do("tap moreOptionsRV 9");
            Assert.Contains("btn_login", app.Screen);
            Assert.DoesNotContain("moreTab", app.Screen);
            Assert.DoesNotContain("toolbarProfileImgView", app.Screen);
            // A fresh data implementation reads the stored auth token, which must be null after
            // logout.
            Assert.Null(await new ZalmeRexDataImplementation().GetAuthTokenFromPreference());

            // The next start has no session: login, not the dashboard, and the next login lands on the dashboard
            Assert.Contains("btn_login", app.Restart());
            Assert.Contains("exceptionsValueTV", app.Do("type et_username demo", "type et_password Demo@123", "tap btn_login"));
        }

        [Fact]
        public void ExpiredSessionLogsOutToLoginWithTheMessage()
        {
            using var app = new AppSession();
            app.LogIn();
            app.Do("tap startShippingtBtn", "tap trackTab");
            // The server restart is what expires the session that this test sees logged out.
            app.RestartServer();

            // Opening a shipment's details then fails: the app returns to login with the tracking
            // detail error message and without the details screen's back link.
            string screen = app.Do("tap trackingRV 1");
            Assert.Contains("btn_login", screen);
            Assert.Contains(ZalmeRexStringResource.ApiCallGetTrackingDetailErrorMsg, screen);
            Assert.DoesNotContain("toolbarSecondBackTextTV", screen);
        }
    }
}
