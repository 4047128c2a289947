/*
 * Walks the four intro pages to the login form, then checks that a wrong password or a wrong
 * country is refused with the server's message. With the right ones, login reaches the profile and
 * then the dashboard, which a restart reopens.
 */
using Xunit;

namespace ZalmeRex.Tests
{
    public class StartAndLoginTests
    {
        [Fact]
        public void IntroCarouselLeadsToLogin()
        {
            using var app = new AppSession();
            Assert.Contains("\"Quote\"", app.Screen);
            Assert.DoesNotContain("nextBtn", app.Screen);

            Assert.Contains("\"Ship\"", app.Do("select viewpager 1"));
            Assert.Contains("\"Track\"", app.Do("select viewpager 2"));
            Assert.Contains("\"Grow\"", app.Do("select viewpager 3"));
            Assert.Contains("btn_login", app.Do("tap nextBtn"));
        }

        [Fact]
        public void WrongPasswordOrCountryShowsServerMessageAndRightOnesLandOnProfileThenDashboard()
        {
            using var app = new AppSession();
            Assert.Contains("Invalid username or password.", app.LogIn("demo", "wrong"));

            // demo is a United Kingdom account: in the United States it is unknown
            Assert.Contains("Invalid username or password.", app.Do("tap OK", "select spn_country 1", "type et_password Demo@123", "tap btn_login"));

            // Country index 0 is the United Kingdom; the password typed earlier is kept.
            app.Do("tap OK", "select spn_country 0", "tap btn_login");
            Assert.Contains("startShippingtBtn", app.Screen);

            app.Do("tap startShippingtBtn");
            Assert.Contains("exceptionsValueTV TextView \"3\"", app.Screen);

            // The session survives a restart, which opens the dashboard directly.
            Assert.Contains("exceptionsValueTV", app.Restart());
        }
    }
}
