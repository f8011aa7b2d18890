// Stand-in for the web services the client calls by URL (sign-in, server list, select server,
// registration, payments). Requests for the *.example hosts reach it through the client's
// redirect setting; the path tells the service.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace GameServer
{
	public partial class StandInServer
	{
		private void WebLoop()
		{
			while (m_Running)
			{
				HttpListenerContext context;
				try { context = m_WebListener.GetContext(); }
				catch (Exception) { return; }
				try
				{
					Dictionary<string, string> form = ReadForm(context.Request);
					string reply;
					lock (State)
						reply = Answer(context.Request.Url.AbsolutePath, form);
					byte[] bytes = Encoding.UTF8.GetBytes(reply ?? string.Empty);
					context.Response.StatusCode = reply == null ? 404 : 200;
					context.Response.OutputStream.Write(bytes, 0, bytes.Length);
					context.Response.Close();
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("stand-in web: " + e);
					try { context.Response.Abort(); } catch (Exception) { }
				}
			}
		}

		/// <summary>Query and url-encoded body fields, merged.</summary>
		private static Dictionary<string, string> ReadForm(HttpListenerRequest request)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
			foreach (string part in (request.Url.Query.TrimStart('?') + "&" + body).Split('&'))
			{
				int eq = part.IndexOf('=');
				if (eq > 0)
					form[WebUtility.UrlDecode(part.Substring(0, eq))] = WebUtility.UrlDecode(part.Substring(eq + 1));
			}
			return form;
		}

		private static string Field(Dictionary<string, string> form, string name)
		{
			string value;
			return form.TryGetValue(name, out value) ? value : string.Empty;
		}

		private string Answer(string path, Dictionary<string, string> form)
		{
			if (path.EndsWith("/client.php") && Field(form, "mod") == "login")
				return JsonLogin(form);
			if (path.EndsWith("/server_list.php"))
				return ServerList(form);
			if (path.EndsWith("/message.php"))
				return SelectServer(form);
			if (path.EndsWith("/version.php"))
				return VersionCheck(form);
			return WebJobs(path, form);
		}

		partial void WebAccount(string path, Dictionary<string, string> form, ref string reply);
		partial void WebPayments(string path, Dictionary<string, string> form, ref string reply);

		private string WebJobs(string path, Dictionary<string, string> form)
		{
			string reply = null;
			WebAccount(path, form, ref reply);
			if (reply == null)
				WebPayments(path, form, ref reply);
			return reply;
		}

		private string ServerEntry()
		{
			return "\"name\":\"Stand-in\",\"ip\":\"127.0.0.1\",\"port\":\"" + GamePort + "\",\"num\":\"" + CountOnline() + "\",\"new\":\"0\"";
		}

		private int CountOnline()
		{
			int n = 0;
			foreach (Account a in State.Accounts.Values)
				if (a.Online)
					n++;
			return n;
		}

		/// <summary>The account API: email and password give the game token and the server list.</summary>
		private string JsonLogin(Dictionary<string, string> form)
		{
			Account account = State.CheckPassword(Field(form, "email"), Field(form, "password"));
			if (account == null)
				return "{\"message\":\"failed\"}";
			account.Token = ServerState.NewToken();
			return "{\"message\":\"success\",\"gamecode\":\"" + account.Token + "\",\"token\":\"" + account.Token.Substring(0, 16)
				+ "\",\"key\":\"" + account.Token.Substring(16, 16) + "\",\"uid\":\"" + account.Id + "\",\"server\":{\"1\":{" + ServerEntry() + "}}}";
		}

		/// <summary>The older list API, read by fixed offsets: every value is a quoted string.</summary>
		private string ServerList(Dictionary<string, string> form)
		{
			Account account = State.CheckPassword(Field(form, "User"), Field(form, "Pass"));
			if (account == null)
				return "Invalid";
			account.Token = ServerState.NewToken();
			return "{\"token\":\"" + account.Token + "\",\"user\":\"" + account.Id + "\",\"servers\":[{\"id\":\"1\"," + ServerEntry() + "}]}";
		}

		/// <summary>Version codes the Android app check lists; "true" means current, "false" outdated.</summary>
		public int MinAppVersion;
		public readonly List<int> AppVersionChecks = new List<int>();

		/// <summary>The Android app's version check: its posted code against the oldest one still served.</summary>
		private string VersionCheck(Dictionary<string, string> form)
		{
			int version;
			if (!int.TryParse(Field(form, "Ver"), out version))
				return "false";
			AppVersionChecks.Add(version);
			return version >= MinAppVersion ? "true" : "false";
		}

		/// <summary>Choosing a server: a valid token gets "ip:port" back.</summary>
		private string SelectServer(Dictionary<string, string> form)
		{
			Account account = State.FindById(Field(form, "user"));
			if (account == null || account.Token.Length == 0 || account.Token != Field(form, "codes"))
				return "SystemError";
			if (account.Online)
				return "AlreadyOnline";
			if (Field(form, "port") != GamePort.ToString())
				return "InvalidRegion";
			return "127.0.0.1:" + GamePort;
		}
	}
}
