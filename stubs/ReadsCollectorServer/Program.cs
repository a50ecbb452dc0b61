// Stand-in for the reads-collector server that Torroza.Terminals.Remote talks to over REST (its address
// comes from the IM4 licence). It keeps topics (collector accounts), the route requests sent to them and
// the responses the collectors post, in memory, and answers only from what it was sent. Requests must
// carry HTTP Basic credentials equal to the login and password it was started with.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ReadsCollectorServer
{
    public static class Program
    {
        private static readonly Dictionary<Guid, JObject> Topics = new Dictionary<Guid, JObject>();
        private static readonly Dictionary<Guid, List<JObject>> Requests = new Dictionary<Guid, List<JObject>>();

        public static HttpListener Start(string prefix, string login, string password)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            var basic = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(login + ":" + password));
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var context = listener.GetContext();
                        lock (Topics) Answer(context, basic);
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            return listener;
        }

        private static void Answer(HttpListenerContext context, string basic)
        {
            var request = context.Request;
            var body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            var sent = body.Length > 0 ? JObject.Parse(body) : null;
            var path = request.Url.AbsolutePath.Trim('/').Split('/');
            var topicId = path.Length > 1 ? Guid.Parse(path[1]) : Guid.Empty;
            var status = HttpStatusCode.OK;
            JToken result = null;
            if (request.Headers["Authorization"] != basic)
                status = HttpStatusCode.Unauthorized;
            else if (path.Length == 1 && request.HttpMethod == "GET")
                result = new JArray(Topics.Values);
            else if (path.Length == 1 && request.HttpMethod == "POST")
            {
                var id = Guid.NewGuid();
                Topics[id] = new JObject { ["TopicId"] = id, ["Login"] = sent["Login"], ["Password"] = sent["Password"], ["Description"] = sent["Description"] };
                Requests[id] = new List<JObject>();
                status = HttpStatusCode.Created;
            }
            else if (!Topics.ContainsKey(topicId))
                status = HttpStatusCode.NotFound;
            else if (path.Length == 2)
            {
                if (request.HttpMethod == "GET")
                    result = Topics[topicId];
                else if (request.HttpMethod == "PUT")
                {
                    Topics[topicId]["Login"] = sent["Login"];
                    Topics[topicId]["Description"] = sent["Description"];
                }
                else if (request.HttpMethod == "DELETE")
                {
                    Topics.Remove(topicId);
                    Requests.Remove(topicId);
                }
            }
            else if (path[2] == "change-password")
                Topics[topicId]["Password"] = sent["Password"];
            else if (path[2] == "requests")
                result = new JArray(Requests[topicId].Select(e => new JObject { ["RequestId"] = e["RequestId"], ["Date"] = e["Date"], ["Name"] = e["Name"] }));
            else if (path.Length == 3 && request.HttpMethod == "POST")
            {
                Requests[topicId].Add(new JObject { ["TopicId"] = topicId, ["RequestId"] = sent["RequestId"], ["Date"] = sent["Date"], ["Name"] = sent["Name"], ["Data"] = sent["Data"], ["Responses"] = new JArray() });
                status = HttpStatusCode.Created;
            }
            else
            {
                var found = Requests[topicId].FirstOrDefault(e => (Guid)e["RequestId"] == Guid.Parse(path[3]));
                if (found == null)
                    status = HttpStatusCode.NotFound;
                else if (path.Length == 5 && request.HttpMethod == "POST")
                {
                    // A collector posts the reads of a request here.
                    ((JArray)found["Responses"]).Add(new JObject { ["TopicId"] = topicId, ["RequestId"] = found["RequestId"], ["ResponseId"] = Guid.NewGuid(), ["Date"] = sent["Date"], ["Data"] = sent["Data"] });
                    status = HttpStatusCode.Created;
                }
                else if (request.HttpMethod == "GET")
                    result = found;
                else if (request.HttpMethod == "DELETE")
                    Requests[topicId].Remove(found);
            }
            var answer = Encoding.UTF8.GetBytes(result?.ToString(Formatting.None) ?? "");
            context.Response.StatusCode = (int)status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = answer.Length;
            context.Response.OutputStream.Write(answer, 0, answer.Length);
            context.Response.Close();
        }

        private static void Main(string[] args)
        {
            Start(args.Length > 0 ? args[0] : "http://127.0.0.1:8089/", args.Length > 1 ? args[1] : "torroza", args.Length > 2 ? args[2] : "torroza");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
