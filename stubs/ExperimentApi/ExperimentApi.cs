// Stand-in of the experiment web API server, not the real one: it serves participants from the
// files in participants/ and stores posted results in results/, on 127.0.0.1.
using System;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

public static class ExperimentApi
{
	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 4242;
		Start(port, Folder());
		Console.WriteLine("Experiment API stand-in on http://127.0.0.1:" + port + "/api/v1/");
		Thread.Sleep(Timeout.Infinite);
	}

	static string Folder([CallerFilePath] string source = "")
	{
		return Path.GetDirectoryName(source);
	}

	/// <summary>Serves GET /api/v1/participant/{code} and POST /api/v1/experiment/{id}/results from the folder.</summary>
	public static void Start(int port, string folder)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Task.Run(async () => {
			while (listener.IsListening) {
				Answer(await listener.GetContextAsync(), folder);
			}
		});
	}

	static void Answer(HttpListenerContext context, string folder)
	{
		HttpListenerRequest request = context.Request;
		string[] path = request.Url.AbsolutePath.Trim('/').Split('/');
		byte[] body = new byte[0];
		int status = 404;
		if (request.HttpMethod == "GET" && path is ["api", "v1", "participant", var code]) {
			string file = Path.Combine(folder, "participants", code + ".json");
			if (File.Exists(file)) {
				status = 200;
				body = File.ReadAllBytes(file);
			}
		} else if (request.HttpMethod == "POST" && path is ["api", "v1", "experiment", var id, "results"]) {
			Directory.CreateDirectory(Path.Combine(folder, "results"));
			using (FileStream file = File.Create(Path.Combine(folder, "results", id + ".json"))) {
				request.InputStream.CopyTo(file);
			}
			status = 200;
		}
		Console.WriteLine(request.HttpMethod + " " + request.Url.AbsolutePath + " " + status);
		context.Response.StatusCode = status;
		context.Response.ContentType = "application/json";
		context.Response.OutputStream.Write(body);
		context.Response.Close();
	}
}
