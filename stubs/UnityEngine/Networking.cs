// Stand-in for Unity's web requests (UnityWebRequest, WWWForm, over HttpClient) and for UNet, the
// engine's old multiplayer layer (UnityEngine.Networking). One process plays the host and every
// client: each spawned player object is the local player of its own client, Commands and ClientRpcs
// run in place, and hooked SyncVars are delivered after each frame's Updates.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal void Finish()
        {
            isDone = true;
        }
    }

    /// <summary>The request is sent when SendWebRequest is called and is done when it answers.</summary>
    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// The 10-second limit is fixed here, whereas a Unity request has no timeout unless its
        /// timeout property is set, and this stub offers no such property.
        /// </summary>
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly HttpRequestMessage request;

        private UnityWebRequest(HttpMethod method, string url, HttpContent content)
        {
            request = new HttpRequestMessage(method, url) { Content = content };
        }

        public bool isNetworkError { get; private set; }
        public bool isHttpError => responseCode >= 400;
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(HttpMethod.Get, uri, null);
        public static UnityWebRequest Post(string uri, WWWForm form) => new UnityWebRequest(HttpMethod.Post, uri, new FormUrlEncodedContent(form.fields));
        public static UnityWebRequest Put(string uri, byte[] bodyData) => new UnityWebRequest(HttpMethod.Put, uri, new ByteArrayContent(bodyData));

        public void SetRequestHeader(string name, string value)
        {
            if (!request.Headers.TryAddWithoutValidation(name, value))
            {
                request.Content?.Headers.Remove(name);
                request.Content?.Headers.TryAddWithoutValidation(name, value);
            }
        }

        /// <summary>
        /// Unlike Unity, which sends in the background and completes the operation on a later
        /// frame, this stub blocks until the answer arrives, so the request and the returned
        /// operation are already done; every connection failure or timeout gives the same error
        /// text.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            UnityWebRequestAsyncOperation operation = new UnityWebRequestAsyncOperation();
            try
            {
                using HttpResponseMessage response = client.Send(request);
                responseCode = (long)response.StatusCode;
                downloadHandler.data = response.Content.ReadAsByteArrayAsync().Result;
                if (isHttpError)
                {
                    error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is InvalidOperationException)
            {
                isNetworkError = true;
                error = "Cannot connect to destination host";
            }
            isDone = true;
            operation.Finish();
            return operation;
        }

        public void Dispose()
        {
            request.Dispose();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SyncVarAttribute : Attribute
    {
        public string hook;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ClientRpcAttribute : Attribute
    {
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        private static readonly List<NetworkBehaviour> spawned = new List<NetworkBehaviour>();
        private readonly Dictionary<FieldInfo, object> delivered = new Dictionary<FieldInfo, object>();

        public bool isServer { get; private set; }
        public bool isClient { get; private set; }
        public bool isLocalPlayer { get; private set; }
        public bool hasAuthority { get; private set; }

        public virtual void OnStartClient()
        {
        }

        public virtual void OnStartLocalPlayer()
        {
        }

        private static readonly Dictionary<Type, List<(FieldInfo field, MethodInfo hook)>> hooks = new Dictionary<Type, List<(FieldInfo, MethodInfo)>>();

        // The hooked SyncVar fields of this script's type, in declaration order, looked up once a type.
        private List<(FieldInfo field, MethodInfo hook)> HookedFields()
        {
            Type type = GetType();
            if (!hooks.TryGetValue(type, out List<(FieldInfo, MethodInfo)> found))
            {
                hooks[type] = found = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .OrderBy(f => f.MetadataToken)
                    .Select(f => (f, f.GetCustomAttribute<SyncVarAttribute>()?.hook))
                    .Where(p => p.hook != null)
                    .Select(p => (p.f, Engine.Method(type, p.hook, 1)))
                    .ToList();
            }
            return found;
        }

        internal static void Spawn(GameObject player)
        {
            foreach (NetworkBehaviour behaviour in player.GetComponents<NetworkBehaviour>())
            {
                behaviour.isServer = behaviour.isClient = behaviour.isLocalPlayer = behaviour.hasAuthority = true;
                foreach ((FieldInfo field, MethodInfo _) in behaviour.HookedFields())
                {
                    behaviour.delivered[field] = field.GetValue(behaviour);
                }
                spawned.Add(behaviour);
                behaviour.OnStartClient();
                behaviour.OnStartLocalPlayer();
            }
        }

        internal static void DeliverSyncVars()
        {
            spawned.RemoveAll(b => b.destroyed);
            foreach (NetworkBehaviour behaviour in spawned.ToList())
            {
                foreach ((FieldInfo field, MethodInfo hook) in behaviour.HookedFields())
                {
                    object value = field.GetValue(behaviour);
                    if (!Equals(value, behaviour.delivered[field]))
                    {
                        Engine.Call(behaviour, hook, new[] { value });
                        behaviour.delivered[field] = field.GetValue(behaviour);
                    }
                }
            }
        }
    }

    public static class NetworkServer
    {
        public static void Spawn(GameObject obj)
        {
            NetworkBehaviour.Spawn(obj);
        }
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;
        public bool HostRunning = true;

        private void Awake()
        {
            singleton = this;
        }

        /// <summary>
        /// Unity's StopHost shuts down the server and the local client; here it only clears
        /// HostRunning, a field Unity lacks, and logs.
        /// </summary>
        public void StopHost()
        {
            HostRunning = false;
            Debug.Log("[network] host stopped");
        }
    }
}
