/*
 * Edits the phone, email and address from the profile screen that a login lands on, and checks
 * that each edit survives leaving and reopening the profile and also an app restart. The picture
 * test uploads an image through the gallery choice and checks that the next login after logout
 * shows it again, fetched from the server.
 */
using Xunit;

namespace ZalmeRex.Tests
{
    /// <summary>
    /// The profile the first login lands on: phone, address and email edits, and the picture
    /// </summary>
    public class ProfileTests
    {
        /// <summary>From the profile to the dashboard, then back to the profile through More</summary>
        private static string LeaveAndComeBack(AppSession app) => app.Do("tap startShippingtBtn", "tap moreTab", "tap profileImgViewCircular");

        [Fact]
        public void PhoneAddressAndEmailEditsStayAfterLeavingAndComingBack()
        {
            using var app = new AppSession();
            app.LogIn();

            // Rows 1 and 2 of accountSettingsRV edit the phone and the email; each save is
            // confirmed by a dialog that is closed with OK.
            app.Do("tap accountSettingsRV 1", "type phone_number_et 20-7946-1234", "tap Save");
            Assert.Contains("Your profile has been updated.", app.Screen);
            app.Do("tap OK", "tap accountSettingsRV 2", "type emailAddressET dana@demo-trading.example", "tap Save");
            Assert.Contains("Your profile has been updated.", app.Screen);
            app.Do("tap OK", "tap editAddressImgTV", "type et_address_line_one 99 New Road", "type et_city Camden", "tap Save");
            Assert.Contains("Your profile has been updated.", app.Screen);
            app.Do("tap OK");

            // Both screens are checked: one reached inside the running app, and one after a
            // restart, which lands on the dashboard and so needs the More tab to reach the
            // profile.
            foreach (string profile in new[] { LeaveAndComeBack(app), app.Restart() + app.Do("tap moreTab", "tap profileImgViewCircular") })
            {
                // The phone shows with +44 in front of the number typed.
                Assert.Contains("accountSettingTypeValueTV TextView \"+44 20-7946-1234\"", profile);
                Assert.Contains("accountSettingTypeValueTV TextView \"dana@demo-trading.example\"", profile);
                // Address parts that were not edited, such as Clerkenwell, stay in the joined
                // address.
                Assert.Contains("addressValueTV TextView \"Demo Trading Ltd, 99 New Road, Clerkenwell, Camden, United Kingdom\"", profile);
            }
        }

        [Fact]
        public void ChangedPictureShowsOnTheProfileAndComesBackFromTheServer()
        {
            using var app = new AppSession();
            app.LogIn();
            Assert.DoesNotContain("profileImgView ImageView src=", app.Screen);

            app.Do("tap cameraImgTV", "tap Gallery");
            // Choosing Gallery waits until a file command supplies the picture.
            Assert.Contains("waiting for a file to pick", app.Screen);
            app.Do("file " + AppSession.ImageFile("face.jpg"));
            Assert.Matches("profileImgView ImageView src=\\S+/WOCustomerProfilePic.jpg", app.Screen);

            // Logged out, the device forgets the picture; the next login fetches it from the server
            app.Do("tap startShippingtBtn", "tap moreTab", "tap moreOptionsRV 9");
            Assert.Matches("toolbarProfileImgView ImageView src=\\S+/WOCustomerProfilePic.jpg", app.LogIn());
        }
    }
}
