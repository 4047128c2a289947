// The ZalmeRex server stand-in: how a route is mapped, what a call sees (token, query, body) and how answers are written (Newtonsoft JSON).
using System.Text;
using Newtonsoft.Json;
using ZalmeRex.Model.Enums;
using ZalmeRex.Model.NetworkModels;

namespace ZalmeRex.Server
{
    /// <summary>One request as a route handler sees it.</summary>
    public sealed class Call
    {
        public Call(HttpContext http, Store store)
        {
            Http = http;
            Store = store;
            Account = store.AccountByToken(Token);
        }

        public HttpContext Http { get; }
        public Store Store { get; }

        /// <summary>The account the request's token belongs to, or null.</summary>
        public Account Account { get; }

        /// <summary>The bare token of the <c>Authorization</c> header (a "Bearer " prefix is tolerated).</summary>
        public string Token
        {
            get
            {
                string value = Http.Request.Headers.Authorization.ToString().Trim();
                return value.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? value.Substring(7).Trim() : value;
            }
        }

        /// <summary>The server's own address as this request reached it, e.g. http://127.0.0.1:5080.</summary>
        public string BaseUrl => $"{Http.Request.Scheme}://{Http.Request.Host}{Http.Request.PathBase}";

        public string Query(string key) => Http.Request.Query[key].ToString();

        public bool QueryBool(string key) => bool.TryParse(Query(key), out bool value) && value;

        public async Task<T> Body<T>()
        {
            using var reader = new StreamReader(Http.Request.Body, Encoding.UTF8);
            string json = await reader.ReadToEndAsync();
            return string.IsNullOrWhiteSpace(json) ? default : JsonConvert.DeserializeObject<T>(json);
        }
    }

    public static class Api
    {
        // One request at a time: the handlers change the in-memory data without locks of their own.
        internal static readonly SemaphoreSlim Gate = new SemaphoreSlim(1, 1);

        /// <summary>Maps a route whose handler returns a DTO (written as JSON) or an IResult. With auth, a missing or unknown token gets HTTP 401.</summary>
        public static void Map(WebApplication app, Store store, string verb, string path, Func<Call, Task<object>> handler, bool auth = true)
        {
            app.MapMethods(path, new[] { verb }, async (HttpContext http) =>
            {
                await Gate.WaitAsync();
                try
                {
                    var call = new Call(http, store);
                    if (auth && call.Account == null)
                        return Json(Fail<object>(ResponseStatusEnum.INVALID_TOKEN, "Your session has expired. Please log in again."), 401);
                    object result = await handler(call);
                    return result as IResult ?? Json(result);
                }
                finally
                {
                    Gate.Release();
                }
            });
        }

        public static void Map(WebApplication app, Store store, string verb, string path, Func<Call, object> handler, bool auth = true) =>
            Map(app, store, verb, path, call => Task.FromResult(handler(call)), auth);

        public static IResult Json(object value, int status = 200) =>
            Results.Content(JsonConvert.SerializeObject(value), "application/json", Encoding.UTF8, status);

        public static ResponseDTO<T> Ok<T>(T data, string message = null) =>
            new ResponseDTO<T> { Data = data, Message = message, Status = ResponseStatusEnum.SUCCESS, IsSuccess = true };

        public static ResponseDTO<T> Fail<T>(ResponseStatusEnum status, string message, T data = default) =>
            new ResponseDTO<T> { Data = data, Message = message, Status = status, IsSuccess = false };
    }
}
