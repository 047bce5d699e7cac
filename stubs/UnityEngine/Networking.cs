// Stand-in for the Unity engine: WWW, WWWForm, UnityWebRequest and JsonUtility, over .NET's HttpClient and
// System.Text.Json. Requests run on the thread pool and only fill fields; callers see them via isDone.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>One HTTP exchange: the body, the status, and the error text as Unity words it.</summary>
    internal sealed class HttpExchange
    {
        private static readonly HttpClient client = new HttpClient();

        internal readonly Task task;
        internal byte[] data;
        internal long code;
        internal string reason;
        internal string networkError;

        internal HttpExchange(HttpRequestMessage request)
        {
            task = Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage response = await client.SendAsync(request))
                    {
                        data = await response.Content.ReadAsByteArrayAsync();
                        reason = response.ReasonPhrase;
                        code = (int)response.StatusCode;
                    }
                }
                catch (TaskCanceledException)
                {
                    networkError = "Request timed out";
                }
                catch (Exception e)
                {
                    networkError = e.InnerException?.Message ?? e.Message;
                }
            });
        }
    }

    /// <summary>A GET; error is the network error, or "code reason" for a status of 400 or more.</summary>
    public class WWW : IDisposable
    {
        private readonly HttpExchange exchange;

        public WWW(string url)
        {
            exchange = new HttpExchange(new HttpRequestMessage(HttpMethod.Get, url));
        }

        public bool isDone => exchange.task.IsCompleted;
        public byte[] bytes => isDone && exchange.data != null ? exchange.data : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);

        public string error
        {
            get
            {
                if (!isDone)
                {
                    return null;
                }
                return exchange.networkError ?? (exchange.code >= 400 ? exchange.code + " " + exchange.reason : null);
            }
        }

        public void Dispose()
        {
        }
    }

    /// <summary>Fields sent url-encoded (application/x-www-form-urlencoded).</summary>
    public class WWWForm
    {
        private readonly List<string> fields = new List<string>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? ""));
        }

        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields));

        public Dictionary<string, string> headers => new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
    }

    /// <summary>Like Unity, public fields only: no properties, readonly or [NonSerialized] fields.</summary>
    public static class JsonUtility
    {
        /// <summary>
        /// Only public fields reach the JSON, because System.Text.Json leaves out non-public
        /// members by default, whereas Unity's JsonUtility also writes and reads private fields
        /// marked [SerializeField].
        /// </summary>
        private static readonly JsonSerializerOptions options = Options();

        private static JsonSerializerOptions Options()
        {
            var resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(info =>
            {
                if (info.Kind != JsonTypeInfoKind.Object)
                {
                    return;
                }
                for (int i = info.Properties.Count - 1; i >= 0; i--)
                {
                    if (!(info.Properties[i].AttributeProvider is FieldInfo f) || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        info.Properties.RemoveAt(i);
                    }
                }
            });
            return new JsonSerializerOptions { IncludeFields = true, TypeInfoResolver = resolver };
        }

        public static string ToJson(object obj)
        {
            return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            return JsonSerializer.Deserialize(json, type, options);
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal HttpExchange exchange;

        /// <summary>The body received, or null while nothing has been.</summary>
        public byte[] data => exchange != null && exchange.task.IsCompleted ? exchange.data : null;
        public string text => data == null ? null : Encoding.UTF8.GetString(data);
    }

    public class UnityWebRequest : IDisposable
    {
        private byte[] body;
        private string contentType;
        private HttpExchange exchange;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest(uri, "POST") { body = formData.data, contentType = formData.headers["Content-Type"] };
        }

        public AsyncOperation Send()
        {
            var request = new HttpRequestMessage(new HttpMethod(method), url);
            request.Content = new ByteArrayContent(body);
            request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
            exchange = new HttpExchange(request);
            downloadHandler.exchange = exchange;
            return new AsyncOperation { task = exchange.task };
        }

        public bool isDone => exchange != null && exchange.task.IsCompleted;
        public bool isNetworkError => isDone && exchange.networkError != null;
        public long responseCode => isDone ? exchange.code : 0;

        public string error
        {
            get
            {
                if (!isDone)
                {
                    return null;
                }
                return exchange.networkError ?? (exchange.code >= 400 ? "HTTP/1.1 " + exchange.code + " " + exchange.reason : null);
            }
        }

        /// <summary>
        /// An empty body, so the exchange keeps running, whereas Unity's Dispose releases the
        /// request's resources and handlers.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
