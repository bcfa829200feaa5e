// A plain stand-in for the game's server: one request's form fields by name, and the account it acts on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;

namespace GameServer
{
    public class Request
    {
        public readonly string Method;
        public readonly Dictionary<string, string> Fields;
        public readonly Account Account;

        public Request(string method, Dictionary<string, string> fields, Account account)
        {
            Method = method;
            Fields = fields;
            Account = account;
        }

        public bool Has(string name) { return Fields.ContainsKey(name); }

        public string Str(string name)
        {
            string value;
            return Fields.TryGetValue(name, out value) ? value : string.Empty;
        }

        public int Int(string name) { return int.Parse(Num(name), CultureInfo.InvariantCulture); }
        public uint UInt(string name) { return uint.Parse(Num(name), CultureInfo.InvariantCulture); }
        public ulong ULong(string name) { return ulong.Parse(Num(name), CultureInfo.InvariantCulture); }
        public byte Byte(string name) { return byte.Parse(Num(name), CultureInfo.InvariantCulture); }
        public ushort UShort(string name) { return ushort.Parse(Num(name), CultureInfo.InvariantCulture); }

        private string Num(string name)
        {
            string s = Str(name);
            return s.Length == 0 ? "0" : s;
        }

        // Gives the account a new AppKey and returns it (most replies end with it).
        public string NewAppKey() { return Account.NewAppKey(); }

        // Form fields from the query string and the body (x-www-form-urlencoded or multipart/form-data).
        public static Dictionary<string, string> ReadFields(HttpListenerRequest request)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            ParseUrlEncoded(request.Url.Query.TrimStart('?'), fields);
            if (!request.HasEntityBody)
                return fields;
            byte[] body;
            using (MemoryStream ms = new MemoryStream())
            {
                request.InputStream.CopyTo(ms);
                body = ms.ToArray();
            }
            string type = request.ContentType ?? string.Empty;
            if (type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
                ParseMultipart(body, type, fields);
            else
                ParseUrlEncoded(Encoding.UTF8.GetString(body), fields);
            return fields;
        }

        public static void ParseUrlEncoded(string text, Dictionary<string, string> fields)
        {
            foreach (string pair in text.Split('&'))
            {
                if (pair.Length == 0)
                    continue;
                int eq = pair.IndexOf('=');
                string name = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
                fields[WebUtility.UrlDecode(name)] = WebUtility.UrlDecode(value);
            }
        }

        private static void ParseMultipart(byte[] body, string contentType, Dictionary<string, string> fields)
        {
            int b = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (b < 0)
                return;
            string boundary = "--" + contentType.Substring(b + 9).Split(';')[0].Trim().Trim('"');
            string text = Encoding.UTF8.GetString(body);
            foreach (string part in text.Split(new string[] { boundary }, StringSplitOptions.None))
            {
                int headEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (headEnd < 0)
                    continue;
                string head = part.Substring(0, headEnd);
                int n = head.IndexOf("name=", StringComparison.OrdinalIgnoreCase);
                if (n < 0)
                    continue;
                string name = head.Substring(n + 5).Split(';', '\r', '\n')[0].Trim().Trim('"');
                string value = part.Substring(headEnd + 4);
                if (value.EndsWith("\r\n"))
                    value = value.Substring(0, value.Length - 2);
                fields[name] = value;
            }
        }
    }
}
