// Stands in for the game's leaderboard web service (scores kept in memory, answers in JSON).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace LeaderboardServer
{
    class Row
    {
        public string Username, GameTable;
        public long Score;
        public DateTime CreateDate, UpdateDate;
    }

    static class Program
    {
        private static readonly Dictionary<(string, string), Row> Rows = new Dictionary<(string, string), Row>();

        private static void Main(string[] args)
        {
            var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("listening on http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private static void Serve(TcpClient client)
        {
            try
            {
                using (client)
                {
                    NetworkStream stream = client.GetStream();
                    string[] requestLine = (ReadLine(stream) ?? string.Empty).Split(' ');
                    int length = 0;
                    string line;
                    while (!string.IsNullOrEmpty(line = ReadLine(stream)))
                    {
                        int colon = line.IndexOf(':');
                        if (colon > 0 && line.Substring(0, colon).Trim().Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
                            length = int.Parse(line.Substring(colon + 1).Trim());
                    }
                    stream.ReadExactly(new byte[length]);
                    // The target is a path or, through a proxy, an absolute address: both resolve the same.
                    var uri = new Uri(new Uri("http://leaderboard.example/"), requestLine[1]);
                    if (uri.AbsolutePath != "/API/LeaderBoardWriteData.php" && uri.AbsolutePath != "/API/LeaderBoardReadData.php")
                    {
                        Send(stream, "404 Not Found", "text/plain", "not found");
                        return;
                    }
                    var query = new Dictionary<string, string>();
                    foreach (string pair in uri.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
                    {
                        int eq = pair.IndexOf('=');
                        query[WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
                    }
                    Send(stream, "200 OK", "application/json", Answer(query));
                }
            }
            catch (Exception)
            {
            }
        }

        private static string Answer(Dictionary<string, string> query)
        {
            string act = Get(query, "act");
            string gt = Get(query, "gt");
            string username = Get(query, "username");
            if (act != "ADD" && act != "RANK" && act != "USER_RANK")
                return Json(false, act == null ? "missing act" : "unknown act " + act, null);
            if (gt == null)
                return Json(false, "missing gt", null);
            if (username == null && act != "RANK")
                return Json(false, "missing username", null);
            DateTime now = new DateTime(DateTime.Now.Ticks / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond);
            if (act == "ADD")
            {
                if (!long.TryParse(Get(query, "score"), NumberStyles.Integer, CultureInfo.InvariantCulture, out long score))
                    return Json(false, "missing or bad score", null);
                lock (Rows)
                {
                    if (!Rows.TryGetValue((gt, username), out Row row))
                        Rows[(gt, username)] = new Row { Username = username, GameTable = gt, Score = score, CreateDate = now, UpdateDate = now };
                    else if (score > row.Score)
                    {
                        row.Score = score;
                        row.UpdateDate = now;
                    }
                }
                return Json(true, "added", null);
            }
            if (!int.TryParse(Get(query, "iNum"), NumberStyles.Integer, CultureInfo.InvariantCulture, out int num) || num < 0)
                return Json(false, "missing or bad iNum", null);
            if (!DateTime.TryParseExact(Get(query, "wcStartDate"), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime start)
                || !DateTime.TryParseExact(Get(query, "wcEndDate"), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime end))
                return Json(false, "missing or bad wcStartDate or wcEndDate (yyyy-MM-dd)", null);
            lock (Rows)
                return Json(true, "ok", Rows.Values
                    .Where(r => r.GameTable == gt && r.UpdateDate >= start && r.UpdateDate < end && (act == "RANK" || r.Username == username))
                    .OrderByDescending(r => r.Score).ThenBy(r => r.UpdateDate).Take(num).ToList());
        }

        private static string Get(Dictionary<string, string> query, string name)
        {
            return query.TryGetValue(name, out string value) && value.Length > 0 ? value : null;
        }

        private static string Json(bool success, string message, List<Row> rows)
        {
            var sb = new StringBuilder();
            sb.Append("{\"success\":").Append(success ? "true" : "false").Append(",\"message\":").Append(Quote(message)).Append(",\"data\":[");
            for (int i = 0; rows != null && i < rows.Count; i++)
            {
                Row r = rows[i];
                sb.Append(i > 0 ? ",{" : "{")
                    .Append("\"username\":").Append(Quote(r.Username))
                    .Append(",\"gametable\":").Append(Quote(r.GameTable))
                    .Append(",\"score\":").Append(Quote(r.Score.ToString(CultureInfo.InvariantCulture)))
                    .Append(",\"createdate\":").Append(Quote(r.CreateDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)))
                    .Append(",\"updatedate\":").Append(Quote(r.UpdateDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)))
                    .Append('}');
            }
            return sb.Append("]}").ToString();
        }

        private static string Quote(string s)
        {
            var sb = new StringBuilder("\"");
            foreach (char c in s)
                sb.Append(c == '"' || c == '\\' ? "\\" + c : c < ' ' ? "\\u" + ((int)c).ToString("x4") : c.ToString());
            return sb.Append('"').ToString();
        }

        private static string ReadLine(Stream stream)
        {
            var bytes = new List<byte>();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
                bytes.Add((byte)b);
            return b < 0 && bytes.Count == 0 ? null : Encoding.Latin1.GetString(bytes.ToArray()).TrimEnd('\r');
        }

        private static void Send(Stream stream, string status, string contentType, string body)
        {
            byte[] content = Encoding.UTF8.GetBytes(body);
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + contentType + "\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(content, 0, content.Length);
        }
    }
}
