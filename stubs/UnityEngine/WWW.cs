// Stand-in for the engine's WWW: a real HTTP GET, done at once in the constructor (5 s timeout).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;

namespace UnityEngine {
	public class WWW {
		// One client per proxy; http_proxy is read on every request, so a changed setting counts.
		static readonly Dictionary<string, HttpClient> clients = new Dictionary<string, HttpClient>();

		public readonly string text = "";
		public readonly string error;

		public WWW(string _url) {
			try {
				using (HttpResponseMessage response = Client().GetAsync(_url).GetAwaiter().GetResult()) {
					text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode) {
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			} catch (Exception e) {
				error = e.Message;
			}
		}

		static HttpClient Client() {
			string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY") ?? "";
			lock (clients) {
				HttpClient client;
				if (!clients.TryGetValue(proxy, out client)) {
					HttpClientHandler handler = new HttpClientHandler();
					if (proxy.Length > 0) {
						handler.Proxy = new WebProxy(proxy);
						handler.UseProxy = true;
					} else {
						handler.UseProxy = false;
					}
					client = new HttpClient(handler);
					client.Timeout = TimeSpan.FromSeconds(5);
					clients[proxy] = client;
				}
				return client;
			}
		}

		public bool isDone {
			get { return true; }
		}

		// Escapes a string for use in a URL, as the engine does (spaces become '+').
		public static string EscapeURL(string _s) {
			return Uri.EscapeDataString(_s).Replace("%20", "+");
		}
	}
}
