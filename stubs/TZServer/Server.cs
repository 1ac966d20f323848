// Stand-in for the app's server (not the real one): its API routes over ServerData, on 127.0.0.1.
// Tokens and codes are random; codes that the real server would e-mail are written to the log.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using HatfShared;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using TZShared;

namespace TZServer
{
    public class Server
    {
        static readonly byte[] VersionKey = SHA256.HashData(Encoding.UTF8.GetBytes("TZ-Android-Version-Check"));

        readonly ServerData _data;
        readonly TextWriter _log;
        readonly ConcurrentDictionary<string, (string User, DateTime Expires)> _accessTokens = new ConcurrentDictionary<string, (string, DateTime)>();
        readonly ConcurrentDictionary<string, string> _refreshTokens = new ConcurrentDictionary<string, string>();
        readonly ConcurrentDictionary<string, string> _verificationCodes = new ConcurrentDictionary<string, string>();
        readonly ConcurrentDictionary<string, string> _recoveryCodes = new ConcurrentDictionary<string, string>();

        Server(ServerData data, TextWriter log)
        {
            _data = data;
            _log = log;
        }

        public static void Main(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            var app = Start(builder, builder.Configuration["urls"] ?? "http://127.0.0.1:5080",
                ServerData.Load(Path.Combine(AppContext.BaseDirectory, "data.json")), Console.Out);
            Console.WriteLine("TZServer stand-in listening on " + string.Join(", ", app.Urls));
            app.WaitForShutdown();
        }

        /// <summary>
        /// Starts the server on the URL with the data; the codes it would e-mail go to log.
        /// </summary>
        public static WebApplication Start(string url, ServerData data, TextWriter log)
        {
            var builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            return Start(builder, url, data, log);
        }

        static WebApplication Start(WebApplicationBuilder builder, string url, ServerData data, TextWriter log)
        {
            builder.WebHost.UseUrls(url);
            var app = builder.Build();
            var server = new Server(data, log);
            app.MapGet("api/AppVersion/Android", (string branch, string version) => Reply(() => server.CheckVersion(branch, version)));
            foreach (var route in new (string Path, Func<RequestModel, object> Handler)[]
            {
                ("api/Account/Login", server.Login),
                ("api/Account/RefreshToken", server.RefreshToken),
                ("api/Account/GetUserInformation", m => new mdLoginResponse { User = server.Public(server.TokenUser(m.Token)) }),
                ("api/Account/Signup", server.Signup),
                ("api/Account/SendAccountVerificationEmail", m => server.SendVerificationCode(server.TokenUser(m.Token))),
                ("api/Account/VerifyEmail", server.VerifyEmail),
                ("api/Account/SendPasswordRecoveryToken", server.SendPasswordRecoveryToken),
                ("api/Account/ResetPassword", server.ResetPassword),
                ("api/Account/VerifyToken", server.VerifyToken),
                ("api/Account/UpdateAccountInfo", server.UpdateAccountInfo),
                ("api/Account/UpdateBasicUserInfo", server.UpdateBasicUserInfo),
                ("api/Order/StockReport", server.StockReport)
            })
            {
                app.MapPost(route.Path, async (HttpRequest request) =>
                {
                    var body = await new StreamReader(request.Body).ReadToEndAsync();
                    return Reply(() => route.Handler(server.CheckClient(body.Deserialize<RequestModel>())));
                });
            }
            app.StartAsync().Wait();
            return app;
        }

        /// <summary>
        /// Every reply is HTTP 200 with an mdCallResponse; a ServerFailure becomes its code and message.
        /// </summary>
        static IResult Reply(Func<object> handler)
        {
            mdCallResponse response;
            try
            {
                response = new mdCallResponse { IsSuccess = true, Extras = handler() };
            }
            catch (ServerFailure failure)
            {
                response = new mdCallResponse { Code = failure.Code, Message = failure.Message };
            }
            return Results.Text(JsonUtils.Serialize(response), "application/json");
        }

        RequestModel CheckClient(RequestModel model)
        {
            if (model == null || !_data.Clients.Any(m => m.ClientId == model.ClientId && m.ClientSecret == model.ClientSecret))
                throw new ServerFailure("Unknown client");
            return model;
        }

        object CheckVersion(string branch, string version)
        {
            string branchId;
            int versionCode;
            try
            {
                branchId = Decrypt(branch);
                versionCode = int.Parse(Decrypt(version));
            }
            catch (Exception)
            {
                throw new ServerFailure("Invalid version check request");
            }
            var data = Branch(branchId);
            return new mdVersionCheckResponse { UpdateAvailable = versionCode < data.LatestVersionCode, Forced = versionCode < data.MinimumVersionCode };
        }

        static string Decrypt(string hex)
        {
            var bytes = Convert.FromHexString(hex);
            using (var aes = Aes.Create())
            {
                aes.Key = VersionKey;
                return Encoding.UTF8.GetString(aes.DecryptCbc(bytes.AsSpan(16), bytes.AsSpan(0, 16)));
            }
        }

        object Login(RequestModel model)
        {
            var user = _data.Users.FirstOrDefault(m => Key(m) == model.UserName);
            if (user == null)
                throw new ServerFailure("User Name not found");
            if (user.Password != model.Password)
                throw new ServerFailure("Password didn't match with the User Name");
            return Tokens(user);
        }

        object RefreshToken(RequestModel model)
        {
            if (model.Token == null || !_refreshTokens.TryGetValue(model.Token, out var userKey))
                throw new ServerFailure("Refresh token is not valid", (int)PriviLioErrorCode.UnAuthenticated);
            var user = User(userKey);
            return new mdLoginResponse { AccessToken = NewAccessToken(userKey), RefreshToken = model.Token, User = Public(user) };
        }

        object Signup(RequestModel model)
        {
            var user = Data<UserInformationVO>(model);
            if (string.IsNullOrWhiteSpace(user?.UserName) || string.IsNullOrWhiteSpace(user.Password))
                throw new ServerFailure("User Name and/or Password not provided");
            Branch(user.BranchId);
            lock (_data.Users)
            {
                if (_data.Users.Any(m => Key(m) == Key(user)))
                    throw new ServerFailure("User Name already taken");
                user.RecordStatus = UserRecordStatus.NotVerified;
                _data.Users.Add(user);
            }
            SendVerificationCode(user);
            return Tokens(user);
        }

        object SendVerificationCode(UserInformationVO user)
        {
            _verificationCodes[Key(user)] = Code("Verification", user);
            return null;
        }

        object VerifyEmail(RequestModel model)
        {
            var user = TokenUser(model.Token);
            if (!_verificationCodes.TryGetValue(Key(user), out var code) || code != Data<string>(model))
                throw new ServerFailure("Verification code is not valid");
            _verificationCodes.TryRemove(Key(user), out _);
            user.RecordStatus = UserRecordStatus.Active;
            return null;
        }

        object SendPasswordRecoveryToken(RequestModel model)
        {
            var user = EmailUser(model.UserName);
            _recoveryCodes[Key(user)] = Code("Password recovery", user);
            return null;
        }

        object ResetPassword(RequestModel model)
        {
            var user = EmailUser(model.UserName);
            var newPassword = Data<mdUserInformation>(model)?.NewPassword;
            if (!_recoveryCodes.TryGetValue(Key(user), out var code) || code != model.Token)
                throw new ServerFailure("Recovery code is not valid");
            if (string.IsNullOrWhiteSpace(newPassword))
                throw new ServerFailure("New Password is required");
            _recoveryCodes.TryRemove(Key(user), out _);
            user.Password = newPassword;
            return null;
        }

        object VerifyToken(RequestModel model)
        {
            var token = Data<RequestModel>(model);
            var live = token?.Token != null && (token.TokenType == TokenType.PasswordRecoveryToken
                ? _recoveryCodes.Any(m => m.Value == token.Token && m.Key.StartsWith(TZAuthHelper.CombineBranchAndUserName(model.UserName, "")))
                : token.TokenType == TokenType.RefreshToken ? _refreshTokens.ContainsKey(token.Token) : LiveAccessToken(token.Token) != null);
            if (!live)
                throw new ServerFailure("Token is not valid");
            return null;
        }

        object UpdateAccountInfo(RequestModel model)
        {
            var user = TokenUser(model.Token);
            var newPassword = Data<mdUserInformation>(model)?.NewPassword;
            if (string.IsNullOrWhiteSpace(newPassword))
                throw new ServerFailure("New Password is required");
            user.Password = newPassword;
            return null;
        }

        object UpdateBasicUserInfo(RequestModel model)
        {
            var user = TokenUser(model.Token);
            var info = Data<UserInformationVO>(model);
            user.Name = info.Name;
            user.CellNo = info.CellNo;
            user.City = info.City;
            user.Address = info.Address;
            user.Email = info.Email;
            return new mdLoginResponse { User = Public(user) };
        }

        object StockReport(RequestModel model)
        {
            var user = model.Token != null && model.Token == _data.GuestAccessToken ? null : TokenUser(model.Token);
            if (user?.RecordStatus == UserRecordStatus.NotVerified)
                throw new ServerFailure("Account is not verified", (int)PriviLioErrorCode.UserAccountNotVerified);
            return new mdStockReport { ReportData = Branch(user?.BranchId ?? _data.GuestBranchId).Stock };
        }

        static T Data<T>(RequestModel model)
        {
            return model.RequestData == null ? default(T) : JToken.FromObject(model.RequestData).ToObject<T>();
        }

        static string Key(UserInformationVO user)
        {
            return TZAuthHelper.CombineBranchAndUserName(user.BranchId, user.UserName);
        }

        BranchData Branch(string branchId)
        {
            return _data.Branches.FirstOrDefault(m => m.BranchId == branchId) ?? throw new ServerFailure("Provided branch not found");
        }

        UserInformationVO User(string key)
        {
            lock (_data.Users)
            {
                return _data.Users.FirstOrDefault(m => Key(m) == key);
            }
        }

        UserInformationVO EmailUser(string branchAndEmail)
        {
            lock (_data.Users)
            {
                return _data.Users.FirstOrDefault(m => m.Email != null && TZAuthHelper.CombineBranchAndUserName(m.BranchId, m.Email) == branchAndEmail)
                    ?? throw new ServerFailure("No account with this e-mail");
            }
        }

        string LiveAccessToken(string token)
        {
            return token != null && _accessTokens.TryGetValue(token, out var entry) && entry.Expires > DateTime.UtcNow ? entry.User : null;
        }

        UserInformationVO TokenUser(string token)
        {
            var key = LiveAccessToken(token);
            return (key == null ? null : User(key)) ?? throw new ServerFailure("Access token is not valid or has expired", (int)PriviLioErrorCode.UnAuthenticated);
        }

        string NewAccessToken(string userKey)
        {
            var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(24));
            _accessTokens[token] = (userKey, DateTime.UtcNow.AddSeconds(_data.AccessTokenSeconds));
            return token;
        }

        mdLoginResponse Tokens(UserInformationVO user)
        {
            var refreshToken = Convert.ToHexString(RandomNumberGenerator.GetBytes(24));
            _refreshTokens[refreshToken] = Key(user);
            return new mdLoginResponse { AccessToken = NewAccessToken(Key(user)), RefreshToken = refreshToken, User = Public(user) };
        }

        /// <summary>
        /// The user as sent to the app: a copy without the password.
        /// </summary>
        UserInformationVO Public(UserInformationVO user)
        {
            var copy = JsonUtils.Serialize(user).Deserialize<UserInformationVO>();
            copy.Password = null;
            return copy;
        }

        string Code(string kind, UserInformationVO user)
        {
            var code = RandomNumberGenerator.GetInt32(100000, 1000000).ToString();
            lock (_log)
            {
                _log.WriteLine($"{kind} code for {Key(user)}: {code}");
                _log.Flush();
            }
            return code;
        }
    }

    class ServerFailure : Exception
    {
        public int Code { get; }

        public ServerFailure(string message, int code = 400) : base(message)
        {
            Code = code;
        }
    }
}
