// Stand-in for the game's own HTTP backend: plain. An HttpListener on 127.0.0.1 and a free port,
// with the users and withdraw requests in memory. It answers in the shapes the game takes apart.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public sealed class GameServer : IDisposable
{
    // The user fields in the order the backend lists them.
    private static readonly string[] fieldNames =
    {
        "password", "last_login", "is_superuser", "username", "first_name", "last_name", "email", "is_staff",
        "date_joined", "twoPlayerGames", "fourPlayerGames", "totalEarnings", "ticket1_count", "ticket2_count",
        "ticket3_count", "ticket4_count", "ticket5_count", "ticket6_count", "level", "game_won",
        "totalTicketValue", "game_played", "profile_pic", "coins_count", "is_active",
    };

    private readonly HttpListener listener = new HttpListener();
    private readonly object gate = new object();

    /// <summary>Users by username, each its fields by name.</summary>
    public readonly Dictionary<string, Dictionary<string, object>> Users = new Dictionary<string, Dictionary<string, object>>();
    /// <summary>The withdraw requests received, each its form fields.</summary>
    public readonly List<Dictionary<string, string>> Transactions = new List<Dictionary<string, string>>();

    public string Url { get; }

    public GameServer()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port;
        listener.Prefixes.Add(Url + "/");
        listener.Start();
        Task.Run(Serve);
    }

    /// <summary>Adds a user with zero counts and returns its fields.</summary>
    public Dictionary<string, object> AddUser(string username, string firstName, string email = "", string password = "", string lastName = "", string profilePic = "")
    {
        Dictionary<string, object> user = fieldNames.ToDictionary(n => n, n => (object)0);
        user["password"] = password;
        user["last_login"] = null;
        user["is_superuser"] = false;
        user["username"] = username;
        user["first_name"] = firstName;
        user["last_name"] = lastName;
        user["email"] = email;
        user["is_staff"] = false;
        user["date_joined"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss");
        user["totalTicketValue"] = 0.0;
        user["profile_pic"] = profilePic;
        user["is_active"] = true;
        lock (gate)
        {
            Users[username] = user;
        }
        return user;
    }

    private async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            try
            {
                lock (gate)
                {
                    Answer(context.Request, context.Response);
                }
            }
            catch (Exception e)
            {
                Reply(context.Response, 500, JsonConvert.SerializeObject(e.Message));
            }
        }
    }

    private void Answer(HttpListenerRequest request, HttpListenerResponse response)
    {
        string path = request.Url.AbsolutePath.TrimEnd('/');
        string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
        string last = path.Substring(path.LastIndexOf('/') + 1);
        if (request.HttpMethod == "GET" && path == "/api/getuser/" + last)
        {
            Users.TryGetValue(Uri.UnescapeDataString(last), out Dictionary<string, object> user);
            string list = user == null ? "[]" : "[" + Python(new Dictionary<string, object>
            {
                ["model"] = "api.user",
                ["pk"] = Users.Keys.ToList().IndexOf(user["username"].ToString()) + 1,
                ["fields"] = new RawJson(Python(user.Concat(new Dictionary<string, object>
                {
                    ["groups"] = new RawJson("[]"),
                    ["user_permissions"] = new RawJson("[]"),
                }))),
            }) + "]";
            Reply(response, 200, JsonConvert.SerializeObject(list));
        }
        else if (request.HttpMethod == "GET" && path == "/api/signup")
        {
            Reply(response, 200, JsonConvert.SerializeObject(Users.Values));
        }
        else if (request.HttpMethod == "POST" && path == "/api/signup")
        {
            Dictionary<string, string> form = Form(body);
            if (!form.TryGetValue("username", out string username) || username == string.Empty || Users.ContainsKey(username))
            {
                Reply(response, 400, JsonConvert.SerializeObject(new { username = new[] { "A user with that username already exists or none was given." } }));
                return;
            }
            Dictionary<string, object> user = AddUser(username, Value(form, "first_name"), Value(form, "email"), Value(form, "password"), Value(form, "last_name"), Value(form, "profile_pic"));
            Reply(response, 201, JsonConvert.SerializeObject(user));
        }
        else if (request.HttpMethod == "PUT" && path.StartsWith("/api/update") && path.Count(c => c == '/') == 3)
        {
            if (!Users.TryGetValue(Uri.UnescapeDataString(last), out Dictionary<string, object> user))
            {
                Reply(response, 404, JsonConvert.SerializeObject(new { detail = "Not found." }));
                return;
            }
            foreach (JProperty field in JObject.Parse(body).Properties())
            {
                if (!user.ContainsKey(field.Name))
                {
                    Reply(response, 400, JsonConvert.SerializeObject(new { detail = "Unknown field " + field.Name }));
                    return;
                }
                user[field.Name] = user[field.Name] is double ? field.Value.ToObject<double>() : field.Value.ToObject(user[field.Name]?.GetType() ?? typeof(object));
            }
            Reply(response, 200, JsonConvert.SerializeObject(user));
        }
        else if (request.HttpMethod == "POST" && path == "/api/api/newTransaction")
        {
            Transactions.Add(Form(body));
            Reply(response, 201, JsonConvert.SerializeObject(Transactions.Last()));
        }
        else
        {
            Reply(response, 404, JsonConvert.SerializeObject(new { detail = "Not found." }));
        }
    }

    private static string Value(Dictionary<string, string> form, string key)
    {
        return form.TryGetValue(key, out string value) ? value : string.Empty;
    }

    private static Dictionary<string, string> Form(string body)
    {
        return body.Split('&', StringSplitOptions.RemoveEmptyEntries)
            .Select(pair => pair.Split('=', 2))
            .ToDictionary(p => WebUtility.UrlDecode(p[0]), p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : string.Empty);
    }

    private sealed class RawJson
    {
        public readonly string json;

        public RawJson(string json)
        {
            this.json = json;
        }
    }

    // An object written the way the backend's Python writes it: ", " and ": " between the parts.
    private static string Python(IEnumerable<KeyValuePair<string, object>> fields)
    {
        return "{" + string.Join(", ", fields.Select(f => JsonConvert.SerializeObject(f.Key) + ": " +
            (f.Value is RawJson raw ? raw.json : JsonConvert.SerializeObject(f.Value)))) + "}";
    }

    private static void Reply(HttpListenerResponse response, int status, string json)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(json);
        response.StatusCode = status;
        response.ContentType = "application/json";
        response.ContentLength64 = bytes.Length;
        response.OutputStream.Write(bytes, 0, bytes.Length);
        response.Close();
    }

    public void Dispose()
    {
        listener.Close();
    }
}
