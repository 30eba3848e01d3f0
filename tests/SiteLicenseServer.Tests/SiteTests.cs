/*
 * Drives the running site over HTTP through SiteClient the way a browser would, and checks the
 * page text and the action log. It covers signing in and out, setting a license and downloading a
 * license request, managing users, and su resetting the admin password. One test stops and
 * restarts the site through deploy/site.sh to show that users outlive a restart. Another posts a
 * SOAP Validate call the way a scanner server would. These tests don't empty the site's store, so
 * the su test puts the admin password back before it ends.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace SiteLicenseServer.Tests
{
    /// <summary>
    /// The started site, as a person's browser and a scanner server use it
    /// </summary>
    [Trait("Category", "Site")]
    public class SiteTests
    {
        private const string SU_PASSWORD = "SU_PASSWORD_PLACEHOLDER";
        /// <summary>
        /// Indexes that ShowView takes to switch to the action log view and to the users view.
        /// </summary>
        private const int LOG_VIEW = 1;
        private const int USERS_VIEW = 2;

        [Fact]
        public void SignInAndOut()
        {
            using (SiteClient client = new SiteClient())
            {
                // The logo is served without a sign-in, while Default.aspx sends the client to
                // Login.aspx; Address shows where the redirects ended.
                Assert.Equal("image/png", client.Get("Brands/logodefault.png").Content.Headers.ContentType.MediaType);
                client.Get("Default.aspx");
                Assert.EndsWith("/Login.aspx", client.Address.AbsolutePath);

                client.SignIn(Global.ADMIN_USER, "wrong");
                Assert.EndsWith("/Login.aspx", client.Address.AbsolutePath);
                // A failed sign-in stays on the login page, and the version text of the signed-in
                // page doesn't appear.
                Assert.DoesNotContain("Version:", client.Text);

                client.SignIn(Global.ADMIN_USER, Global.ADMIN_PASS);
                Assert.EndsWith("/Default.aspx", client.Address.AbsolutePath);
                Assert.Contains("Version: 5.0.0.19", client.Text);
                Assert.Contains("<span id=\"LoginName1\">admin</span>", client.Text);
                Assert.Contains("Copyright ©", client.Text);

                // Default.aspx is loaded again so that the logout postback is made from that page.
                client.Get("Default.aspx");
                client.PostBack("__EVENTTARGET", "btnLogout");
                Assert.EndsWith("/Login.aspx", client.Address.AbsolutePath);
                // After logout the sign-in no longer holds, so the next request is sent to the
                // login page again.
                client.Get("Default.aspx");
                Assert.EndsWith("/Login.aspx", client.Address.AbsolutePath);
            }
        }

        [Fact]
        public void NewLicenseFilesAreCheckedAndEachTryLogged()
        {
            using (SiteClient client = SiteClient.SignedIn(Global.ADMIN_USER, Global.ADMIN_PASS))
            {
                Assert.Contains("No license set", client.Text);

                client.PostBack("licenseView$btnSet", "Set");
                Assert.Contains("No license file has been provided", client.Text);

                // A SiteLicense whose LicenseData is just the base64 of a four-byte integer, so
                // the site must reject it as corrupted and keep no license set.
                string corrupted = new XElement("SiteLicense", new XElement("ValidTo", "2030-01-01"),
                    new XElement("LicenseData", Convert.ToBase64String(BitConverter.GetBytes(4)))).ToString();
                client.PostFile("licenseView$btnSet", "licenseView$licenceFilePath", Encoding.UTF8.GetBytes(corrupted));
                Assert.Contains("The license file is corrupted", client.Text);
                Assert.Contains("No license set", client.Text);

                // The failed try is logged under the signed-in user; the first cell is matched as
                // any text.
                client.ShowView(LOG_VIEW);
                Assert.Matches("<td>[^<]+</td><td>admin</td><td>Tried to set a corrupted license</td>", client.Text);
            }
        }

        [Fact]
        public void LicenseRequestIsDownloaded()
        {
            using (SiteClient client = SiteClient.SignedIn(Global.ADMIN_USER, Global.ADMIN_PASS))
            {
                HttpResponseMessage response = client.PostBack("licenseView$btnRequest", "Download");

                // The request comes as an attachment named License.req and holds a SiteLicense
                // element that names this machine.
                Assert.Equal("License.req", response.Content.Headers.ContentDisposition.FileName);
                XElement request = XElement.Parse(response.Content.ReadAsStringAsync().Result);
                Assert.Equal("SiteLicense", request.Name.LocalName);
                Assert.Equal(Environment.MachineName, (string)request.Element("ServerName"));
                Assert.NotNull(request.Element("ChannelsInfo"));
            }
        }

        [Fact]
        public void UsersAreCreatedCheckedAndDeleted()
        {
            // Ticks make the name unique, since these tests never empty the site's store.
            string userName = "user" + DateTime.Now.Ticks;
            using (SiteClient client = SiteClient.SignedIn(Global.ADMIN_USER, Global.ADMIN_PASS))
            {
                // Passwords that don't match are refused first; the second post sends matching
                // passwords on the same form without another Add click.
                CreateUser(client, userName, "secret", "other");
                Assert.Contains("Passwords don't match", client.Text);
                client.PostBack("users$txtUserName", userName, "users$txtPassword", "secret",
                    "users$txtPassword2", "secret", "users$btnCreate", "Create");
                Assert.Contains("User '" + userName + "' has been created", client.Text);

                // Setting __EVENTTARGET to the list posts a selection change, which picks the new
                // user for the password change.
                client.PostBack("__EVENTTARGET", "users$listUsers", "users$listUsers", userName);
                client.PostBack("users$txtOldPassword", "wrong", "users$txtPassword", "new",
                    "users$txtPassword2", "new", "users$btnChangePasswd", "Change password");
                Assert.Contains("Old password is incorrect", client.Text);

                // The admin user can't be deleted; the new user can, and then it no longer shows
                // as a list option.
                client.PostBack("users$listUsers", Global.ADMIN_USER, "users$btnDelete", "Delete");
                Assert.Contains("User 'admin' cannot be deleted", client.Text);

                client.PostBack("users$listUsers", userName, "users$btnDelete", "Delete");
                Assert.Contains("The user '" + userName + "' has been deleted", client.Text);
                Assert.DoesNotContain("value=\"" + userName + "\"", client.Text);

                // The deletion is logged with admin as the acting user.
                client.ShowView(LOG_VIEW);
                Assert.Contains("<td>admin</td><td>The user '" + userName + "' has been deleted</td>", client.Text);
            }
        }

        [Fact]
        public void SuResetsTheAdminPassword()
        {
            using (SiteClient admin = SiteClient.SignedIn(Global.ADMIN_USER, Global.ADMIN_PASS))
            {
                // Admin's password is changed first so that su's reset has something to undo; the
                // last block signs in with the default password again.
                admin.ShowView(USERS_VIEW);
                admin.PostBack("users$listUsers", Global.ADMIN_USER, "users$txtOldPassword", Global.ADMIN_PASS,
                    "users$txtPassword", "changed", "users$txtPassword2", "changed", "users$btnChangePasswd", "Change password");
                Assert.Contains("The password has been changed for user 'admin'", admin.Text);
            }

            using (SiteClient su = SiteClient.SignedIn(Global.SU_USER, SU_PASSWORD))
            {
                // The su page shows neither the main menu nor the license view, yet it offers the
                // reset.
                Assert.DoesNotContain("menuMain", su.Text);
                Assert.DoesNotContain("licenseView", su.Text);
                su.PostBack("resetAdminPass$btnResetPasswd", "Reset");
                Assert.Contains("Password for user 'admin' has been successfully reset to default: admin", su.Text);
            }

            using (SiteClient admin = SiteClient.SignedIn(Global.ADMIN_USER, Global.ADMIN_PASS))
            {
                Assert.EndsWith("/Default.aspx", admin.Address.AbsolutePath);
                admin.ShowView(LOG_VIEW);
                // The reset is logged under su.
                Assert.Contains("<td>su</td><td>Password for user 'admin' has been successfully reset to default</td>", admin.Text);
            }
        }

        [Fact]
        public void DataSurvivesARestartOfTheSite()
        {
            string userName = "user" + DateTime.Now.Ticks;
            using (SiteClient client = SiteClient.SignedIn(Global.ADMIN_USER, Global.ADMIN_PASS))
            {
                CreateUser(client, userName, "secret", "secret");
            }

            // Stopping and starting the site through the deploy script shows that the new user was
            // written to storage.
            RunSite("stop");
            RunSite("start");

            using (SiteClient client = SiteClient.SignedIn(userName, "secret"))
            {
                Assert.Contains("<span id=\"LoginName1\">" + userName + "</span>", client.Text);
            }
        }

        [Fact]
        public void ScannerServerIsRefusedWithNoLicense()
        {
            // A SOAP 1.1 Validate call made as a scanner server would; the asserted result relies
            // on no license being set in the site's store.
            string envelope =
                "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body>" +
                "<Validate xmlns=\"http://tempuri.org/\"><serverName>Server1</serverName><serverVersion>5.0.0.1</serverVersion></Validate>" +
                "</s:Body></s:Envelope>";
            using (SiteClient client = new SiteClient())
            {
                StringContent content = new StringContent(envelope, Encoding.UTF8, "text/xml");
                // SOAP 1.1 picks the operation through the quoted SOAPAction header.
                content.Headers.Add("SOAPAction", "\"http://tempuri.org/LicenseService/Validate\"");

                HttpResponseMessage response = client.Post(SiteClient.Root + "LicenseService.svc", content);

                // Elements are found by local name, so the response's namespaces don't affect the
                // lookup.
                XElement result = XElement.Parse(response.Content.ReadAsStringAsync().Result).Descendants()
                    .First(e => e.Name.LocalName == "ValidateResult");
                Assert.Equal("NAckNoLicense", result.Elements().First(e => e.Name.LocalName == "Result").Value);
                // The refusal still carries a signature, which is checked here only by its decoded
                // length.
                Assert.Equal(20, Convert.FromBase64String(result.Elements().First(e => e.Name.LocalName == "Signature").Value).Length);
            }
        }

        /// <summary>
        /// Opens the users view and the create form, then posts the new user; it checks nothing, so
        /// callers assert on the page text.
        /// </summary>
        private static void CreateUser(SiteClient client, string userName, string password, string password2)
        {
            client.ShowView(USERS_VIEW);
            client.PostBack("users$btnAdd", "Add");
            client.PostBack("users$txtUserName", userName, "users$txtPassword", password,
                "users$txtPassword2", password2, "users$btnCreate", "Create");
        }

        private static void RunSite(string command)
        {
            // The repository root is taken as five levels above the test assembly's folder, and
            // deploy/site.sh is run from there.
            string root = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(new Uri(typeof(SiteTests).Assembly.CodeBase).LocalPath), "../../../../.."));
            using (Process site = Process.Start(new ProcessStartInfo("bash", "deploy/site.sh " + command)
                { WorkingDirectory = root, UseShellExecute = false }))
            {
                site.WaitForExit();
                // A script that exits with anything but zero fails the test before the site is
                // used.
                Assert.Equal(0, site.ExitCode);
            }
        }
    }
}
