// Stand-in for the search host, which no one serves here: an HTTP proxy on 127.0.0.1:8080 that
// answers GET http://www.google.com/search?num=N&q=Q with a page of at most N result links, taken
// from its own small index: the pages whose name holds one of the query's letters.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

class SearchStandIn
{
    // Every name here is in both zone files of stubs/, so the DNS stand-ins resolve it.
    static readonly string[] Pages = { "alpha", "bravo", "charlie", "delta", "echo", "foxtrot",
        "golf", "hotel", "india", "juliet", "kilo", "lima", "quebec", "sierra", "whiskey", "yankee", "zulu" };

    static void Main()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 8080);
        listener.Start();
        while (true)
        {
            using (TcpClient client = listener.AcceptTcpClient())
            {
                NetworkStream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string[] request = (reader.ReadLine() ?? "").Split(' ');
                for (string header = reader.ReadLine(); !string.IsNullOrEmpty(header); header = reader.ReadLine()) { }
                string status = "404 Not Found", page = "";
                Uri uri;
                if (request.Length == 3 && request[0] == "GET" && Uri.TryCreate(request[1], UriKind.Absolute, out uri)
                    && uri.Host == "www.google.com" && uri.AbsolutePath == "/search")
                {
                    status = "200 OK";
                    page = Results(uri.Query.TrimStart('?'));
                }
                byte[] body = Encoding.ASCII.GetBytes(page);
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: text/html\r\nContent-Length: "
                    + body.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(body, 0, body.Length);
            }
        }
    }

    static string Results(string query)
    {
        int num = 10;
        string q = "";
        foreach (string pair in query.Split('&'))
        {
            string[] kv = pair.Split(new[] { '=' }, 2);
            if (kv.Length < 2) continue;
            if (kv[0] == "num") int.TryParse(kv[1], out num);
            if (kv[0] == "q") q = Uri.UnescapeDataString(kv[1].Replace('+', ' ')).ToLowerInvariant();
        }
        StringBuilder html = new StringBuilder("<html><head><title>" + WebUtility.HtmlEncode(q) + " - Search</title></head><body>\n"
            + "<form action=\"http://www.google.com/search\"><input name=\"q\"></form>\n");
        foreach (string name in Pages.Where(p => p.IndexOfAny(q.ToCharArray()) >= 0).Take(num))
            html.Append("<p><a href=\"http://www." + name + ".com/\">" + name + "</a><br><cite>www." + name + ".com/</cite></p>\n");
        return html.Append("</body></html>\n").ToString();
    }
}
