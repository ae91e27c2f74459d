// Stand-in for the company's FS.asmx SOAP service (not the real service): the host part.
// HttpListener on a loopback prefix, SOAP 1.1 document/literal wrapped in the namespace
// http://tempuri.org/: the body's method element names the call, its <ds> child is the DataSet
// argument, and the reply DataSet goes back as <MethodResponse><MethodResult>.
//
// Settings (command line wins over the environment):
//   --prefix URL   or FS_PREFIX   listener prefix, default http://127.0.0.1:8080/FSMobile/
//                                 (the app is pointed at <prefix>FS.asmx)
//   --store PATH   or FS_STORE    the XML DataSet store, default store.xml beside the exe; created
//                                 from seed.xml (beside the exe, or --seed / FS_SEED) when missing
// Mail the service would send is printed and appended to outbox.txt beside the store.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

namespace FSService
{
	public static class Program
	{
		const string Ns = "http://tempuri.org/";
		const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
		static readonly Dictionary<string, XmlSerializer> serializers = new Dictionary<string, XmlSerializer>();
		static Service service;

		public static int Main(string[] args)
		{
			string prefix = Setting(args, "prefix", "FS_PREFIX", "http://127.0.0.1:8080/FSMobile/");
			if (!prefix.EndsWith("/")) prefix += "/";
			string exeDir = AppDomain.CurrentDomain.BaseDirectory;
			string storePath = Path.GetFullPath(Setting(args, "store", "FS_STORE", Path.Combine(exeDir, "store.xml")));
			string seedPath = Setting(args, "seed", "FS_SEED", Path.Combine(exeDir, "seed.xml"));

			service = new Service(Store.Open(storePath, seedPath));

			var listener = new HttpListener();
			listener.Prefixes.Add(prefix);
			listener.Start();
			Console.WriteLine("FS.asmx stand-in listening on " + prefix + "FS.asmx (store " + storePath + ")");
			while (true)
			{
				HttpListenerContext ctx = listener.GetContext();
				ThreadPool.QueueUserWorkItem(o => Handle(ctx));
			}
		}

		static string Setting(string[] args, string name, string env, string def)
		{
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--" + name && i + 1 < args.Length) return args[i + 1];
				if (args[i].StartsWith("--" + name + "=")) return args[i].Substring(name.Length + 3);
			}
			string v = Environment.GetEnvironmentVariable(env);
			return string.IsNullOrEmpty(v) ? def : v;
		}

		static XmlSerializer Serializer(string root)
		{
			lock (serializers)
			{
				XmlSerializer xs;
				if (!serializers.TryGetValue(root, out xs))
					serializers[root] = xs = new XmlSerializer(typeof(DataSet), new XmlRootAttribute(root) { Namespace = Ns });
				return xs;
			}
		}

		static void Handle(HttpListenerContext ctx)
		{
			string method = "?";
			int status = 200;
			byte[] reply;
			try
			{
				if (ctx.Request.HttpMethod != "POST")
				{
					Send(ctx, 200, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("FS.asmx stand-in\n"));
					return;
				}
				var doc = new XmlDocument();
				doc.Load(ctx.Request.InputStream);
				XmlElement body = doc.GetElementsByTagName("Body", SoapNs)[0] as XmlElement;
				XmlElement call = FirstElement(body);
				if (call == null) throw new InvalidOperationException("No method element in the SOAP body.");
				method = call.LocalName;
				MethodInfo mi = typeof(Service).GetMethod(method, new[] { typeof(DataSet) });
				if (mi == null || mi.ReturnType != typeof(DataSet)) throw new InvalidOperationException("Unknown method " + method + ".");
				XmlElement arg = FirstElement(call);
				DataSet ds = arg == null ? new DataSet() : (DataSet)Serializer("ds").Deserialize(new XmlNodeReader(arg));
				DataSet result;
				lock (service)
				{
					try { result = (DataSet)mi.Invoke(service, new object[] { ds }); }
					catch (TargetInvocationException e) when (e.InnerException is Service.Refusal) { result = Service.Error(e.InnerException.Message); }
				}
				Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + method + " -> " + (result == null ? "null" : result.DataSetName + "/" + (result.Tables.Count > 0 ? result.Tables[0].TableName : "")));
				reply = Envelope(w =>
				{
					w.WriteStartElement(method + "Response", Ns);
					if (result != null) Serializer(method + "Result").Serialize(w, result);
					w.WriteEndElement();
				});
			}
			catch (Exception ex)
			{
				if (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
				Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + method + " FAULT: " + ex);
				status = 500;
				reply = Envelope(w =>
				{
					w.WriteStartElement("soap", "Fault", SoapNs);
					w.WriteElementString("faultcode", "soap:Server");
					w.WriteElementString("faultstring", ex.Message);
					w.WriteEndElement();
				});
			}
			Send(ctx, status, "text/xml; charset=utf-8", reply);
		}

		static XmlElement FirstElement(XmlNode parent)
		{
			if (parent != null)
				foreach (XmlNode n in parent.ChildNodes)
					if (n is XmlElement) return (XmlElement)n;
			return null;
		}

		static byte[] Envelope(Action<XmlWriter> content)
		{
			var ms = new MemoryStream();
			using (XmlWriter w = XmlWriter.Create(ms, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
			{
				w.WriteStartDocument();
				w.WriteStartElement("soap", "Envelope", SoapNs);
				w.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
				w.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");
				w.WriteStartElement("soap", "Body", SoapNs);
				content(w);
				w.WriteEndElement();
				w.WriteEndElement();
			}
			return ms.ToArray();
		}

		static void Send(HttpListenerContext ctx, int status, string type, byte[] data)
		{
			try
			{
				ctx.Response.StatusCode = status;
				ctx.Response.ContentType = type;
				ctx.Response.ContentLength64 = data.Length;
				ctx.Response.OutputStream.Write(data, 0, data.Length);
				ctx.Response.Close();
			}
			catch (Exception ex)
			{
				Console.WriteLine("Could not answer: " + ex.Message);
			}
		}
	}

	/// <summary>The XML DataSet store: loading, first-start creation from the seed, saving, mail.</summary>
	public class Store
	{
		public DataSet Data;
		string path, outbox;

		public static Store Open(string path, string seedPath)
		{
			var s = new Store { Data = new DataSet(), path = path, outbox = Path.Combine(Path.GetDirectoryName(path), "outbox.txt") };
			if (File.Exists(path))
			{
				s.Data.ReadXml(path, XmlReadMode.ReadSchema);
				return s;
			}
			s.Data.ReadXml(seedPath, XmlReadMode.ReadSchema);
			// The seed writes every shift time relative to the setting SeedAnchor (noon on 1 Jan 2000);
			// the anchor becomes the moment the store is created (to the minute), so e.g. a shift
			// seeded at 12:10 starts ten minutes after the first start. Unset dates (1900) stay.
			DateTime now = DateTime.Now;
			TimeSpan offset = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0) - DateTime.Parse(s.Setting("SeedAnchor"), System.Globalization.CultureInfo.InvariantCulture);
			DataTable shifts = s.Data.Tables["Shifts"];
			foreach (DataRow r in shifts.Rows)
				foreach (DataColumn c in shifts.Columns)
					if (c.DataType == typeof(DateTime) && r[c] != DBNull.Value && ((DateTime)r[c]).Year > 1900)
						r[c] = (DateTime)r[c] + offset;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			s.Save();
			Console.WriteLine("Store created from " + seedPath + "; seed shifts placed around " + now.ToString("g"));
			return s;
		}

		public string Setting(string name)
		{
			DataRow[] r = Data.Tables["Settings"].Select("Name='" + name + "'");
			return r.Length == 0 ? "" : r[0]["Value"].ToString();
		}

		public void Save()
		{
			Data.AcceptChanges();
			Data.WriteXml(path, XmlWriteMode.WriteSchema);
		}

		public void Mail(string to, string subject, string body)
		{
			string text = "---- mail " + DateTime.Now.ToString("s") + "\r\nTo: " + to + "\r\nSubject: " + subject + "\r\n\r\n" + body + "\r\n\r\n";
			Console.Write(text);
			File.AppendAllText(outbox, text);
		}
	}
}
