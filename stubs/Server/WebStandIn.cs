// Stand-in for the web servers that the game calls, which can't be reached here. Requests come in
// proxy form (the game runs with HTTP_PROXY pointing here) and are answered by their host:
// scores.example (score server), drarovan.example (news), google.com (connection check) and
// api.tapsell.ir (the ad service's suggestion check). Data is kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

public static class WebStandIn
{
    class Player
    {
        public string Name, Registered, LastOnline;
        public int Score, Level, Order;
    }

    public static void Main()
    {
        string port = Environment.GetEnvironmentVariable("SERVER_PORT") ?? "5080";
        Create("http://127.0.0.1:" + port, Path.Combine(AppContext.BaseDirectory, "news.txt")).Run();
    }

    public static WebApplication Create(string url, string newsfile)
    {
        var players = new Dictionary<string, Player>();
        WebApplicationBuilder builder = WebApplication.CreateBuilder();
        builder.Logging.ClearProviders();
        WebApplication app = builder.Build();
        app.Urls.Add(url);
        app.Run(async context =>
        {
            HttpRequest q = context.Request;
            string answer;
            lock (players)
            {
                switch (q.Host.Host)
                {
                    case "scores.example" when q.Path == "/drible.php":
                        answer = Scores(players, q.Query);
                        break;
                    case "drarovan.example" when q.Path == "/news.php" && q.Query["stuff"] == "havenews":
                        string news = File.Exists(newsfile) ? File.ReadAllText(newsfile).Trim() : "";
                        answer = news == "" ? "no" : news;
                        break;
                    case "google.com":
                    case "www.google.com":
                        answer = "ok";
                        break;
                    case "api.tapsell.ir" when q.Path == "/v2/suggestions/validate-suggestion" && q.Method == "POST":
                        answer = null;
                        break;
                    default:
                        context.Response.StatusCode = 404;
                        return;
                }
            }
            if (answer == null)
            {
                JsonElement body = await JsonSerializer.DeserializeAsync<JsonElement>(q.Body);
                bool valid = body.TryGetProperty("suggestionId", out JsonElement id) && id.GetString() != "";
                answer = "{\"valid\": " + (valid ? "true" : "false") + "}";
            }
            await context.Response.WriteAsync(answer);
        });
        return app;
    }

    // chkuser stores the player and answers the table of the 8 best; chkrotbe answers a rank.
    static string Scores(Dictionary<string, Player> players, IQueryCollection q)
    {
        string system = q["system"];
        if (q["stuff"] == "chkrotbe")
        {
            if (!players.TryGetValue(system, out Player me)) return (players.Count + 1).ToString();
            return (players.Values.Count(p => p.Score > me.Score) + 1).ToString();
        }
        if (!players.TryGetValue(system, out Player p))
            players[system] = p = new Player { Registered = q["tarikhsabt"], Order = players.Count };
        p.Name = q["name"];
        p.LastOnline = q["lastonline"];
        int.TryParse(q["score"], out p.Score);
        int.TryParse(q["level"], out p.Level);
        var best = players.Values.OrderByDescending(x => x.Score).ThenBy(x => x.Order).Take(8)
            .Select(x => x.Name + "*" + x.Level + "*" + x.Score).ToList();
        while (best.Count < 8) best.Add("**");
        return "ok*" + string.Join("*", best);
    }
}
