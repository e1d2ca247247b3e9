// Stand-in for the Hicora API server, not the real service: answers the OnSiteHicora library's
// OAuthToken and Metadata calls from hicora-data.json beside it, on System.Net.HttpListener.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace FenvoRix.OnSiteHicora.Stubs
{
    public class HicoraServer
    {
        private readonly HttpListener m_Listener = new HttpListener();
        private readonly string m_PrefixPath;
        private readonly JsonNode m_Data;

        // "client refreshToken" -> the user it was issued for; a refresh token is removed once used
        private readonly Dictionary<string, JsonNode> m_RefreshTokens = new Dictionary<string, JsonNode>();

        public HicoraServer(string prefix)
        {
            m_Listener.Prefixes.Add(prefix);
            m_PrefixPath = new Uri(prefix).AbsolutePath;
            m_Data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "hicora-data.json")));
        }

        public static void Main(string[] args)
        {
            var prefix = (args.Length > 0 ? args[0] : "http://127.0.0.1:8080/api/");
            new HicoraServer(prefix).Start();
            Console.WriteLine("Hicora stand-in listening on " + prefix);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            m_Listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            m_Listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = m_Listener.GetContext();
                }
                catch (Exception)
                {
                    return; // the listener was stopped
                }

                int status = 200;
                JsonNode body;
                try
                {
                    body = Answer(context.Request);
                }
                catch (Refusal refusal)
                {
                    status = refusal.Status;
                    body = refusal.Body;
                }

                var bytes = Encoding.UTF8.GetBytes(body.ToJsonString());
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private JsonNode Answer(HttpListenerRequest request)
        {
            var endPoint = request.HttpMethod + " " + request.Url.AbsolutePath.Substring(m_PrefixPath.Length).TrimEnd('/');

            if (endPoint == "POST OAuthToken")
            {
                return Token(ReadForm(request));
            }

            if (endPoint == "GET Metadata")
            {
                var credentials = BasicCredentials(request.Headers["Authorization"]);
                CheckClient(credentials.ElementAtOrDefault(0), credentials.ElementAtOrDefault(1), "Authorization", "Authorization");
                return new JsonObject
                {
                    ["CompanyStructures"] = m_Data["CompanyStructures"].DeepClone(),
                    ["IndustryCategories"] = m_Data["IndustryCategories"].DeepClone(),
                    ["States"] = m_Data["States"].DeepClone()
                };
            }

            throw new Refusal(404, "invalid_request", "There is no end point " + endPoint, "Path");
        }

        private JsonNode Token(Dictionary<string, string> form)
        {
            var grantType = form.GetValueOrDefault("GrantType");
            var clientID = form.GetValueOrDefault("ClientID");
            JsonNode user;

            if (grantType != "Password" && grantType != "RefreshToken")
            {
                throw new Refusal(400, "invalid_request", "GrantType must be Password or RefreshToken", "GrantType");
            }

            CheckClient(clientID, form.GetValueOrDefault("ClientSecret"), "ClientID", "ClientSecret");

            if (grantType == "Password")
            {
                user = Find("Users", "Username", form.GetValueOrDefault("Username"));
                if (user == null)
                {
                    throw new Refusal(400, "invalid_grant", "The user name is unknown", "Username");
                }
                if ((string)user["Password"] != form.GetValueOrDefault("Password"))
                {
                    throw new Refusal(400, "invalid_grant", "The user name or password is incorrect", "Password");
                }
            }
            else if (!m_RefreshTokens.Remove(clientID + " " + form.GetValueOrDefault("RefreshToken"), out user))
            {
                throw new Refusal(400, "invalid_grant", "The refresh token is unknown or already used", "RefreshToken");
            }

            var refreshToken = NewToken();
            m_RefreshTokens[clientID + " " + refreshToken] = user;
            return new JsonObject
            {
                ["AccessToken"] = NewToken(),
                ["RefreshToken"] = refreshToken,
                ["ExpiresIn"] = 3600,
                ["TokenType"] = "bearer",
                ["RelativeEndpointPath"] = (string)user["RelativeEndpointPath"]
            };
        }

        private void CheckClient(string clientID, string clientSecret, string clientField, string secretField)
        {
            var client = Find("Clients", "ClientID", clientID);
            if (client == null)
            {
                throw new Refusal(401, "invalid_client", "The client application is unknown", clientField);
            }
            if ((string)client["ClientSecret"] != clientSecret)
            {
                throw new Refusal(401, "invalid_client", "The client secret is incorrect", secretField);
            }
        }

        private JsonNode Find(string list, string key, string value)
        {
            return m_Data[list].AsArray().FirstOrDefault(item => (string)item[key] == value);
        }

        // an application/x-www-form-urlencoded body; a body of any other content type holds no fields
        private static Dictionary<string, string> ReadForm(HttpListenerRequest request)
        {
            var form = new Dictionary<string, string>();
            if (request.ContentType == null || !request.ContentType.StartsWith("application/x-www-form-urlencoded"))
            {
                return form;
            }
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                foreach (var pair in reader.ReadToEnd().Split('&').Select(p => p.Split('=', 2)).Where(p => p.Length == 2))
                {
                    form[WebUtility.UrlDecode(pair[0])] = WebUtility.UrlDecode(pair[1]);
                }
            }
            return form;
        }

        // "Basic " + Base64 of the UTF-8 bytes of "client:secret"
        private static string[] BasicCredentials(string header)
        {
            if (header == null || !header.StartsWith("Basic "))
            {
                return new string[0];
            }
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6))).Split(':', 2);
            }
            catch (FormatException)
            {
                return new string[0];
            }
        }

        private static string NewToken()
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
        }

        private class Refusal : Exception
        {
            private readonly int m_Status;
            private readonly JsonNode m_Body;

            public Refusal(int status, string error, string description, string propertyInError)
                : base(description)
            {
                m_Status = status;
                m_Body = new JsonArray(new JsonObject
                {
                    ["Error"] = error,
                    ["ErrorResponse"] = new JsonObject { ["ErrorCode"] = status, ["Description"] = description, ["PropertyInError"] = propertyInError }
                });
            }

            public int Status
            {
                get { return m_Status; }
            }

            public JsonNode Body
            {
                get { return m_Body; }
            }
        }
    }
}
