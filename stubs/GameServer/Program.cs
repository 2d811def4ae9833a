// Stand-in for the game's time, coupon and event servers: answers their paths (reached through HTTP_PROXY) from data.json, keeping its records in a file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

public static class Program
{
    static JsonArray coupons;
    static JsonArray events;
    // What each user did: "user\nCODE" used coupons, "user\nevtId" confirmed events; kept in recordsPath.
    static HashSet<string> usedCoupons = new HashSet<string>();
    static HashSet<string> confirmedEvents = new HashSet<string>();
    static string recordsPath;
    static readonly object gate = new object();
    static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    // Argument: --urls http://127.0.0.1:PORT (PORT 0 picks a free one, printed as "Now listening on: ...").
    public static void Main(string[] args)
    {
        WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);

        JsonDocumentOptions readOptions = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip };
        JsonNode data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")), null, readOptions);
        coupons = data["coupons"].AsArray();
        events = data["events"].AsArray();

        // $GAME_SERVER_RECORDS, by default records.json beside this program.
        recordsPath = Environment.GetEnvironmentVariable("GAME_SERVER_RECORDS") ?? Path.Combine(AppContext.BaseDirectory, "records.json");
        if (File.Exists(recordsPath))
        {
            Dictionary<string, HashSet<string>> records = JsonSerializer.Deserialize<Dictionary<string, HashSet<string>>>(File.ReadAllText(recordsPath));
            usedCoupons = records["coupons"];
            confirmedEvents = records["events"];
        }

        WebApplication app = builder.Build();
        app.Use(async (context, next) =>
        {
            await next(context);
            Console.WriteLine("{0} {1}{2}{3} -> {4}", context.Request.Method, context.Request.Host, context.Request.Path,
                context.Request.QueryString, context.Response.StatusCode);
        });

        app.MapGet("/couponService/init/getCurrentTime.ctv", () =>
            Results.Text(DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture)));
        app.MapGet("/becomeCoupon/couponUs/excuteChkCoupon.ctv", (HttpRequest request) => Coupon(request, "check"));
        app.MapGet("/becomeCoupon/couponUs/excuteUseCoupon.ctv", (HttpRequest request) => Coupon(request, "use"));
        app.MapGet("/becomeCoupon/couponUs/excuteUseCouponConf.ctv", (HttpRequest request) => Coupon(request, "confirm"));
        app.MapGet("/becomeEventNew/evt/excuteGetEvt.ctv", (HttpRequest request) => GetEvents(request));
        app.MapGet("/becomeEventNew/evt/excuteConfEvtOne.ctv", (HttpRequest request) => ConfirmEvent(request));
        app.Run();
    }

    static IResult Reply(JsonObject json)
    {
        return Results.Text(json.ToJsonString(jsonOptions), "application/json; charset=utf-8");
    }

    static IResult Code(string code)
    {
        return Reply(new JsonObject { ["code"] = code });
    }

    // check: NUC with its rewards; CUA when this user used it; IC when unknown.
    // use (certFlag=Y): Y, and the user has used it. confirm: Y when the user has used it, else N.
    static IResult Coupon(HttpRequest request, string step)
    {
        string user = request.Query["userId"];
        string code = request.Query["couponNum"];
        JsonNode coupon = null;
        foreach (JsonNode c in coupons)
        {
            if (string.Equals((string)c["code"], code, StringComparison.OrdinalIgnoreCase))
            {
                coupon = c;
            }
        }
        if (coupon == null)
        {
            return Code("IC");
        }

        string key = user + "\n" + ((string)coupon["code"]).ToUpperInvariant();
        lock (gate)
        {
            if (step == "confirm")
            {
                return Code(usedCoupons.Contains(key) ? "Y" : "N");
            }
            if (usedCoupons.Contains(key))
            {
                return Code("CUA");
            }
            if (step == "use")
            {
                usedCoupons.Add(key);
                Save();
                return Code("Y");
            }
            return Reply(new JsonObject { ["code"] = "NUC", ["data"] = coupon["data"].DeepClone() });
        }
    }

    // The events within their period that this user has not confirmed, code 310000.
    static IResult GetEvents(HttpRequest request)
    {
        string user = request.Query["userId"];
        DateTime now = DateTime.Now;
        JsonArray list = new JsonArray();
        lock (gate)
        {
            foreach (JsonNode e in events)
            {
                bool started = DateTime.Parse((string)e["evtStartTime"], CultureInfo.InvariantCulture) <= now;
                bool ended = DateTime.Parse((string)e["evtEndTime"], CultureInfo.InvariantCulture) < now;
                if (started && !ended && !confirmedEvents.Contains(user + "\n" + (string)e["evtId"]))
                {
                    list.Add(e.DeepClone());
                }
            }
        }
        return Reply(new JsonObject { ["code"] = "310000", ["data"] = list });
    }

    // Called under gate after each change.
    static void Save()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(recordsPath)));
        Dictionary<string, HashSet<string>> records = new Dictionary<string, HashSet<string>> { ["coupons"] = usedCoupons, ["events"] = confirmedEvents };
        File.WriteAllText(recordsPath, JsonSerializer.Serialize(records));
    }

    // 310000 and the event is no longer listed for this user.
    static IResult ConfirmEvent(HttpRequest request)
    {
        lock (gate)
        {
            confirmedEvents.Add(request.Query["userId"] + "\n" + request.Query["evtId"]);
            Save();
        }
        return Code("310000");
    }
}
