/*
 * Tests the HTTP helper end to end against a real HttpListener on the loopback address.
 * LoopbackEndpoint serves fixed replies on a background thread and records each request's path and
 * body. HttpTests wires the engine loop, the coroutine host and the HTTP helper to that endpoint,
 * and catches logged errors. HTTP.Post runs as a coroutine, so each test drives EngineLoop until
 * its callbacks or errors appear.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Util;
using Xunit;

namespace Dalritro.Tests
{
    /// <summary>A loopback HTTP endpoint answering each path with a set status and body.</summary>
    public sealed class LoopbackEndpoint : IDisposable
    {
        /// <summary>
        /// Base address with no trailing slash, so request paths such as "/text" append to it
        /// directly.
        /// </summary>
        public readonly string Url;
        /// <summary>
        /// Replies keyed by the request's absolute path; any path not listed gets (404, "no such
        /// page").
        /// </summary>
        public readonly Dictionary<string, (int status, string body)> Answers = new Dictionary<string, (int, string)>();
        /// <summary>
        /// One "path body" entry per request, written by the listener thread under a lock on this
        /// list.
        /// </summary>
        public readonly List<string> Received = new List<string>();
        private readonly HttpListener listener = new HttpListener();

        public LoopbackEndpoint()
        {
            // Binding to port 0 makes the OS pick a free port, which is read back and reused for
            // the HttpListener prefix.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint) probe.LocalEndpoint).Port;
            // The probe is stopped first so the HttpListener can take the same port.
            probe.Stop();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context;
                    // GetContext throws once Dispose closes the listener, and that ends the
                    // thread.
                    try { context = listener.GetContext(); } catch (Exception) { return; }
                    // The whole body is read before answering; a form post of q="a b" to /text is
                    // recorded as "/text q=a%20b".
                    lock (Received) Received.Add(context.Request.Url.AbsolutePath + " " + new StreamReader(context.Request.InputStream).ReadToEnd());
                    var answer = Answers.TryGetValue(context.Request.Url.AbsolutePath, out var a) ? a : (404, "no such page");
                    context.Response.StatusCode = answer.Item1;
                    // Writes the body as UTF-8 and closes the response without blocking on the
                    // send.
                    context.Response.Close(System.Text.Encoding.UTF8.GetBytes(answer.Item2), false);
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }
    }

    /// <summary>
    /// Tests in the same xUnit collection never run in parallel, so they do not race on the shared
    /// engine state.
    /// </summary>
    [Collection("Engine")]
    public class HttpTests : IDisposable
    {
        public class Reply
        {
            public int count;
            public string name;
        }

        /// <summary>
        /// Empty behaviour that only gives SmartCoroutine a GameObject to run coroutines on.
        /// </summary>
        private class Ticker : MonoBehaviour
        {
        }

        private readonly LoopbackEndpoint endpoint = new LoopbackEndpoint();
        private readonly List<string> errors = new List<string>();
        private readonly Application.LogCallback onLog;

        public HttpTests()
        {
            // The engine loop is reset before the coroutine host is attached, so no earlier test's
            // frames or objects carry over.
            EngineLoop.Reset();
            SmartCoroutine.Setup(new GameObject("ticker").AddComponent<Ticker>());
            HTTP.Init();
            Options.PortalHost = endpoint.Url;
            // Only Error entries are kept, because a failed post reports itself through Debug
            // logging rather than its callback.
            onLog = (message, trace, type) => { if (type == LogType.Error) errors.Add(message); };
            Application.logMessageReceived += onLog;
        }

        public void Dispose()
        {
            // Unhooked first, so a finished test's list stops collecting other tests' errors.
            Application.logMessageReceived -= onLog;
            endpoint.Dispose();
        }

        [Fact]
        public void PostSendsTheFormAndGivesTextOrJson()
        {
            endpoint.Answers["/text"] = (200, "plain ü");
            endpoint.Answers["/json"] = (200, "{\"count\":3,\"name\":\"x\"}");
            string text = null;
            Reply reply = null;
            // With string the raw body is passed on; with Reply the JSON body fills the public
            // fields count and name.
            HTTP.Post<string>("/text", form => form.AddField("q", "a b"), r => text = r);
            HTTP.Post<Reply>("/json", form => form.AddField("n", "1"), r => reply = r);
            // Both posts are in flight together; the loop is stepped until both callbacks have
            // run.
            Assert.True(EngineLoop.RunUntil(() => text != null && reply != null));
            Assert.Equal("plain ü", text);
            Assert.Equal((3, "x"), (reply.count, reply.name));
            Assert.Contains("/text q=a%20b", endpoint.Received);
        }

        [Fact]
        public void ErrorStatusAndNoConnectionAreOnlyLogged()
        {
            endpoint.Answers["/fail"] = (500, "boom");
            bool called = false;
            HTTP.Post<string>("/fail", form => { }, r => called = true);
            Assert.True(EngineLoop.RunUntil(() => errors.Count == 1));
            // A non-2xx status logs a fixed prefix, a newline and the response body.
            Assert.Equal("An error has occured.\nboom", errors[0]);

            // Closing the endpoint makes the next post fail at connection time instead of getting
            // a status.
            endpoint.Dispose();
            HTTP.Post<string>("/text", form => { }, r => called = true);
            Assert.True(EngineLoop.RunUntil(() => errors.Count == 2));
            Assert.StartsWith("An error has occured.\nFailed to connect to " + endpoint.Url, errors[1]);
            // Neither an error status nor a failed connection ever reaches the callback.
            Assert.False(called);
        }
    }
}
