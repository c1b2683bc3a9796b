// Stand-in for UnityEngine.WWW: a GET in the background, over HTTP through HttpClient (with the
// proxy http_proxy names at the request, as .NET would read it only once a process, so each run
// in one process may set its own) or from a file:// address; a coroutine that yields it waits for
// the end.
// So that runs repeat exactly, the next frame does not start before the request has ended: the
// answer (or the error) is there from the frame after the request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		internal static readonly List<Task> pending = new List<Task>();
		readonly Task<byte[]> f_task;

		public WWW(string url)
		{
			f_task = url.StartsWith("file://") ? Task.Run(() => File.ReadAllBytes(url.Substring(7))) : Get(url);
			pending.Add(f_task);
		}

		// Called by Engine.Step before a frame.
		internal static void WaitPending()
		{
			foreach (Task t in pending) ((IAsyncResult)t).AsyncWaitHandle.WaitOne();
			pending.Clear();
		}

		static async Task<byte[]> Get(string url)
		{
			string proxy = Environment.GetEnvironmentVariable("http_proxy");
			using (var client = new HttpClient(new HttpClientHandler { UseProxy = proxy != null, Proxy = proxy == null ? null : new WebProxy(proxy) }))
			using (HttpResponseMessage response = await client.GetAsync(url)) {
				if (!response.IsSuccessStatusCode) throw new Exception((int)response.StatusCode + " " + response.ReasonPhrase);
				return await response.Content.ReadAsByteArrayAsync();
			}
		}

		public bool isDone { get { return f_task.IsCompleted; } }
		public string error { get { return f_task.IsFaulted ? f_task.Exception.GetBaseException().Message : null; } }
		public byte[] bytes { get { return isDone && error == null ? f_task.Result : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public void Dispose() { }
	}
}
