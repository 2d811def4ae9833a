/*
 * Runs the coupon screen against a local game server. GameServer starts the server once per test
 * class, waits for its address and points HTTP_PROXY at it, so the WWW stub's requests reach it.
 * Each test boots a fresh game through TestWorld, drives it with Do clicks and waits, and counts
 * warnings in the text that Do("show") returns. The tests cover one-time grants and refusals, the
 * offline and unreachable-server paths, and the MyRoom event check across restarts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;
using static Game.Tests.TestWorld;

namespace Game.Tests
{
    /// <summary>
    /// Used through IClassFixture, so xUnit builds one instance before the first test of
    /// CouponTests and disposes it after the last; every test in the class shares this server and
    /// its records file.
    /// </summary>
    public sealed class GameServer : IDisposable
    {
        readonly Process process;
        /// <summary>
        /// Read in the field initializer, before the constructor overwrites HTTP_PROXY, so it holds
        /// the earlier value for Dispose to put back.
        /// </summary>
        readonly string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY");

        public GameServer()
        {
            // Walks up from the test output folder to the one holding Game.sln, so the server dll
            // is found by a path relative to the solution root.
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Game.sln"))) dir = Path.GetDirectoryName(dir);
            ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            // Each start gets a records path inside a new GUID folder, so runs never share a
            // records file.
            info.Environment["GAME_SERVER_RECORDS"] = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"), "records.json");
            info.ArgumentList.Add(Path.Combine(dir, "stubs/GameServer/bin/Debug/net10.0/GameServer.dll"));
            info.ArgumentList.Add("--urls");
            // Port 0 lets the system pick a free port; the real address is known only from the
            // line the server prints.
            info.ArgumentList.Add("http://127.0.0.1:0");
            TaskCompletionSource<string> url = new TaskCompletionSource<string>();
            process = Process.Start(info);
            // Attaching the handler after Start loses nothing, because redirected output is only
            // read once BeginOutputReadLine is called.
            process.OutputDataReceived += (s, e) =>
            {
                Match m = Regex.Match(e.Data ?? "", "Now listening on: (\\S+)");
                // TrySetResult keeps the first address; later matching lines are ignored.
                if (m.Success) url.TrySetResult(m.Groups[1].Value);
            };
            process.BeginOutputReadLine();
            Assert.True(url.Task.Wait(30000), "no GameServer");
            // The WWW stub rebuilds its HttpClient whenever HTTP_PROXY changes, so from here on
            // every game request goes through this server.
            Environment.SetEnvironmentVariable("HTTP_PROXY", url.Task.Result);
        }

        public void Dispose()
        {
            // Putting back a null value removes the variable again.
            Environment.SetEnvironmentVariable("HTTP_PROXY", proxy);
            process.Kill();
            process.WaitForExit();
        }
    }

    public class CouponTests : IClassFixture<GameServer>
    {
        static void Start()
        {
            Fresh();
            Boot();
            Do("click IntroManager.EnterGame");
            Do("wait 1");
        }

        /// <summary>
        /// Returns how often warning occurs in the shown text after the code is submitted. With an
        /// empty warning Regex matches at every position, so callers passing "" ignore the result.
        /// open is false when the popup is still open from a failed try.
        /// </summary>
        static int Redeem(string code, string warning, bool open = true)
        {
            if (open) Do("click MainManager.couponBtnClick");
            Do("click CouponPopUp.okBtnClicked \"" + code + "\"");
            Do("wait 0.5");
            return Regex.Matches(Do("show"), Regex.Escape(warning)).Count;
        }

        [Fact]
        public void CouponFromMainGrantsOnceAndRefusesUsedAndUnknown()
        {
            Start();
            Redeem("abcd-efgh-ijkl", "");
            Assert.Equal(1000, DT.Gold);
            Assert.Contains("Event reward!", Do("show"));
            // ABCDEFGHIJKL is the first code in upper case without dashes, so the test expects it
            // to be taken as the same, already used coupon.
            Assert.Equal(1, Redeem("ABCDEFGHIJKL", "This coupon is already used."));
            Assert.Equal(1, Redeem("zzzz-zzzz-zzzz", "Invalid coupon code."));
            Assert.Equal(1000, DT.Gold);
            Assert.Null(UnityEngine.Object.FindObjectOfType<CouponPopUp>());
        }

        [Fact]
        public void EachKindGrantsItsRewardOnce()
        {
            Start();
            // Buys 101003 first, so the FIST code grants an item that is already owned; gold and
            // ownership must still check out.
            Singleton<ShopManager>.Instance.BuyComplete("101003");
            // Each tuple is a code, the gold it grants and an item that must be owned afterward.
            var kinds = new[] { ("GIFT-0000-0000", 600, "101002"), ("FIST-2222-2222", 100, "101003"), ("SPRG-3333-3333", 1000, "101016"), ("ESCP-4444-4444", 500, "500001") };
            int used = 0;
            foreach (var (code, gold, item) in kinds)
            {
                int before = DT.Gold;
                Redeem(code, "");
                Assert.Equal(before + gold, DT.Gold);
                Assert.True(DT.ItemBuyList.ContainsItem(item), code);
                // Earlier warnings stay in the shown text, so the count grows by one per kind: the
                // third kind expects 3 matches.
                Assert.Equal(++used, Redeem(code, "This coupon is already used."));
                Assert.Equal(before + gold, DT.Gold);
            }
            Assert.True(DT.CharEquipData.containsItem(0, "101016"));
            Assert.True(DT.ItemBuyList.ContainsItem("306001") && DT.ItemBuyList.ContainsItem("406001"));
        }

        [Fact]
        public void OfflineSendsNothingAndNoServerShowsConnectionError()
        {
            Start();
            // The game is expected to see no network while NETWORK_REACHABLE is false; the finally
            // block clears it so the following steps and tests are online again.
            Environment.SetEnvironmentVariable("NETWORK_REACHABLE", "false");
            try
            {
                Assert.Equal(1, Redeem("abcd-efgh-ijkl", "No network. Check your connection."));
                // The popup stays open after the offline warning, which is why the next Redeem
                // passes open as false.
                Assert.NotNull(UnityEngine.Object.FindObjectOfType<CouponPopUp>());
            }
            finally
            {
                Environment.SetEnvironmentVariable("NETWORK_REACHABLE", null);
            }
            string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY");
            // Nothing normally listens on loopback port 1, so the request fails with a connection
            // error instead of reaching GameServer.
            Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:1");
            try
            {
                Assert.Equal(1, Redeem("abcd-efgh-ijkl", "Network error.(ConnectionError)", false));
            }
            finally
            {
                Environment.SetEnvironmentVariable("HTTP_PROXY", proxy);
            }
            // With the proxy back, the same code must still grant 1000 gold, so neither failed try
            // may have used it up.
            Redeem("abcd-efgh-ijkl", "");
            Assert.Equal(1000, DT.Gold);
        }

        [Fact]
        public void MyRoomConfirmsEachEventOnce()
        {
            // Fresh runs once; runs 1 and 2 use Restart, so saved progress carries over from run
            // to run.
            Fresh();
            List<string> seen = new List<string>();
            bool failed = false;
            for (int run = 0; run < 3; run++)
            {
                if (run > 0) Restart();
                Boot();
                // The handlers are attached after each Boot, to the TimeEventManager instance of
                // that run.
                SA.Common.Pattern.Singleton<TimeEventManager>.Instance.OnHasEvent += e => seen.Add(e.evtId);
                SA.Common.Pattern.Singleton<TimeEventManager>.Instance.OnConnectionFailed += () => failed = true;
                DT.IsNewGame = false;
                string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY");
                // Only the third run points the proxy at a dead port, so only that run must raise
                // OnConnectionFailed.
                if (run == 2) Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:1");
                Do("click IntroManager.EnterGame");
                Do("wait 1");
                Do("click MainManager.StartBtnClicked");
                Do("wait 1");
                // Restored before the asserts, so the next run talks to GameServer again.
                Environment.SetEnvironmentVariable("HTTP_PROXY", proxy);
                Assert.Equal("MyRoom", Scene);
                Assert.Equal(run == 2, failed);
            }
            // Across all three runs each event is reported once, in this order, and the failed run
            // adds none.
            Assert.Equal(new[] { "EVT001", "EVT002" }, seen);
        }
    }
}
