/*
 * Drives the running web site over HTTP the way a browser does: one HttpClient with a cookie
 * container carries the sign-in cookie across requests. Keep saves each HTML response's markup,
 * decoded text and address, and PostBack and PostFile rebuild that page's form from the saved
 * markup with regular expressions, so a Get or Post of an HTML page must come first. Every call
 * blocks on .Result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web;

namespace SiteLicenseServer.Tests
{
    /// <summary>
    /// A browser of the started site (SITE_PORT): keeps its cookies and posts a page's form back as a browser does
    /// </summary>
    internal class SiteClient : IDisposable
    {
        /// <summary>
        /// Read once per process; without SITE_PORT the site is expected on port 8080.
        /// </summary>
        public static readonly string Root =
            "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("SITE_PORT") ?? "8080") + "/";

        private readonly HttpClient m_client =
            new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });

        /// <summary>
        /// The last page, HTML-decoded
        /// </summary>
        public string Text { get; private set; }
        public Uri Address { get; private set; }
        private string m_html;

        public static SiteClient SignedIn(string userName, string password)
        {
            SiteClient client = new SiteClient();
            client.SignIn(userName, password);
            return client;
        }

        public HttpResponseMessage Get(string path)
        {
            return Keep(m_client.GetAsync(Root + path).Result);
        }

        public HttpResponseMessage Post(string url, HttpContent content)
        {
            return Keep(m_client.PostAsync(url, content).Result);
        }

        public void SignIn(string userName, string password)
        {
            // Loads the login page first so its hidden form fields are saved for the post that
            // follows.
            Get("Login.aspx");
            // The button's name and value are posted so that WebForms treats the post as a click
            // on that button.
            PostBack("ctrlLogin$UserName", userName, "ctrlLogin$Password", password, "ctrlLogin$LoginButton", "Log In");
        }

        public void ShowView(int menuItem)
        {
            // These are the two hidden fields WebForms' postback script fills in; the menu item's
            // number is sent as the event argument.
            PostBack("__EVENTTARGET", "menuMain", "__EVENTARGUMENT", menuItem.ToString());
        }

        /// <summary>
        /// Posts the form of the last page, with the given names and values set
        /// </summary>
        public HttpResponseMessage PostBack(params string[] namesAndValues)
        {
            Dictionary<string, string> fields = FormFields();
            // Arguments come in name-value pairs, and an odd count throws IndexOutOfRangeException
            // on the last name. A name already in the form has its value replaced; any other name
            // is added.
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                fields[namesAndValues[i]] = namesAndValues[i + 1];
            }
            // Posts back to the address of the last HTML page; with no page saved yet, Address is
            // null and this throws NullReferenceException.
            return Post(Address.ToString(), new FormUrlEncodedContent(fields));
        }

        /// <summary>
        /// Posts the form of the last page with a file in the given file field
        /// </summary>
        public HttpResponseMessage PostFile(string button, string fileField, byte[] file)
        {
            MultipartFormDataContent form = new MultipartFormDataContent();
            foreach (var field in FormFields())
            {
                // Multipart field names are wrapped in double quotes, the form their
                // Content-Disposition header takes.
                form.Add(new StringContent(field.Value), Quote(field.Key));
            }
            form.Add(new StringContent(button), Quote(button));
            // The file is always sent under the name "License.lic", whatever its contents.
            form.Add(new ByteArrayContent(file), Quote(fileField), Quote("License.lic"));
            return Post(Address.ToString(), form);
        }

        public void Dispose()
        {
            m_client.Dispose();
        }

        private static string Quote(string value)
        {
            return "\"" + value + "\"";
        }

        private HttpResponseMessage Keep(HttpResponseMessage response)
        {
            // Only HTML responses replace the saved page, so after a non-HTML response PostBack
            // still posts the previous page's form.
            if (response.Content.Headers.ContentType != null && response.Content.Headers.ContentType.MediaType == "text/html")
            {
                m_html = response.Content.ReadAsStringAsync().Result;
                Text = HttpUtility.HtmlDecode(m_html);
                // After a followed redirect this is the redirected address, so the next postback
                // goes to the page actually shown.
                Address = response.RequestMessage.RequestUri;
            }
            return response;
        }

        /// <summary>
        /// What a browser sends of the form: hidden, text and password inputs that are enabled, and selected options
        /// </summary>
        private Dictionary<string, string> FormFields()
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            // Only double-quoted attributes are read, and any "disabled" text in the tag drops it.
            // For example, <input type="text" name="a" value="x &amp; y"> yields a = "x & y",
            // while checkboxes, radios and submit inputs are left out.
            foreach (Match input in Regex.Matches(m_html, "<input ([^>]*)>"))
            {
                string attributes = input.Groups[1].Value;
                if (Regex.IsMatch(attributes, "type=\"(hidden|text|password)\"") && !attributes.Contains("disabled"))
                {
                    fields[Attribute(attributes, "name")] = HttpUtility.HtmlDecode(Attribute(attributes, "value") ?? "");
                }
            }
            foreach (Match select in Regex.Matches(m_html, "<select ([^>]*)>(.*?)</select>", RegexOptions.Singleline))
            {
                // Matches only the exact markup <option selected="selected" value="...">; a select
                // with no option written that way sends nothing.
                Match selected = Regex.Match(select.Groups[2].Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
                if (selected.Success)
                {
                    fields[Attribute(select.Groups[1].Value, "name")] = HttpUtility.HtmlDecode(selected.Groups[1].Value);
                }
            }
            return fields;
        }

        private static string Attribute(string attributes, string name)
        {
            Match match = Regex.Match(attributes, name + "=\"([^\"]*)\"");
            // Returns the first name="..." in the attribute text, or null when there is none.
            return match.Success ? match.Groups[1].Value : null;
        }
    }
}
