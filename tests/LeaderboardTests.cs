/*
 * Tests the leaderboard requests and panel against three kinds of endpoint reached through
 * HTTP_PROXY: a local server process, an in-test proxy that records each request line and answers
 * with fixed JSON, and a closed port. Each test points HTTP_PROXY at its endpoint. Dispose
 * restores the value read at construction, kills the server and stops the listener before the base
 * class checks for escaped exceptions. Answers arrive over later frames, so results are polled by
 * stepping the engine.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Assets.Scripts.MenuControl;
using UnityEngine;
using Xunit;

public class LeaderboardTests : GameTest
{
    const string Panel = "MenuRoot/LeaderPanel/";
    const string WriteUrl = "http://leaderboard.example/API/LeaderBoardWriteData.php";
    /// <summary>
    /// Saved when the test is constructed, so Dispose can put back whatever proxy the process had
    /// before.
    /// </summary>
    readonly string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY");
    Process server;
    TcpListener capture;

    /// <summary>
    /// The environment is restored first, so it is put back even when base.Dispose fails its
    /// exception check.
    /// </summary>
    public override void Dispose()
    {
        Environment.SetEnvironmentVariable("HTTP_PROXY", proxy);
        if (server != null) { server.Kill(); server.Dispose(); }
        if (capture != null) capture.Stop();
        base.Dispose();
    }

    void StartServer()
    {
        // The server is given port 0, and its first output line must announce the address it
        // listens on. That address then becomes the proxy.
        server = Process.Start(new ProcessStartInfo("dotnet", "LeaderboardServer.dll 0")
            { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardOutput = true });
        // ReadLine blocks until the server prints, so the test does not go on before the server is
        // listening.
        string line = server.StandardOutput.ReadLine();
        Assert.StartsWith("listening on http://127.0.0.1:", line);
        Environment.SetEnvironmentVariable("HTTP_PROXY", line.Substring("listening on ".Length));
    }

    /// <summary>A proxy that records each request line and answers every request with the given JSON.</summary>
    List<string> Capture(string answer)
    {
        var lines = new List<string>();
        // Port 0 lets the operating system pick a free port, which is read back from LocalEndpoint
        // for HTTP_PROXY.
        capture = new TcpListener(IPAddress.Loopback, 0);
        capture.Start();
        // The thread uses this local copy rather than the field.
        TcpListener listener = capture;
        // Content-Length uses the string's length, which equals its byte count here because the
        // answer is ASCII.
        byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + answer.Length + "\r\nConnection: close\r\n\r\n" + answer);
        new Thread(() =>
        {
            try
            {
                // Serves one connection at a time until Stop makes AcceptTcpClient throw, and the
                // empty catch then ends the background thread.
                while (true)
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        var reader = new StreamReader(client.GetStream(), Encoding.ASCII);
                        // Only the request line is kept. Headers are read up to the blank line to
                        // find Content-Length, and the body is drained before the fixed reply is
                        // written.
                        lines.Add(reader.ReadLine());
                        int length = 0;
                        for (string h; !string.IsNullOrEmpty(h = reader.ReadLine());)
                            if (h.StartsWith("Content-Length:")) length = int.Parse(h.Substring(15));
                        reader.Read(new char[length], 0, length);
                        client.GetStream().Write(reply, 0, reply.Length);
                    }
            }
            catch (Exception) { }
        }) { IsBackground = true }.Start();
        Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + ((IPEndPoint)capture.LocalEndpoint).Port);
        return lines;
    }

    /// <summary>
    /// Steps up to 30 frames until the handler has stored a result. It returns null if none
    /// arrived, which then fails the caller's use of the result.
    /// </summary>
    static T RunUntil<T>(Func<T> answer) where T : class
    {
        for (int i = 0; i < 30 && answer() == null; i++) Engine.Frame();
        return answer();
    }

    [Fact]
    public void ScoresGoToTheServiceAndComeBackInTheRankAndThePanel()
    {
        StartServer();
        var req = new GameObject("req").AddComponent<LeaderBoardReq>();
        ScoreResultEventArgs added = null, list = null;
        req.AddScoreSuccess += (s, e) => added = e;
        req.GetScoreListSuccess += (s, e) => list = e;
        // The server must confirm the add and then list exactly that one score for the last day.
        req.AddScore("alice", 42);
        Assert.True(RunUntil(() => added).IsSucess);
        req.GetScore(5, DateTime.Now.AddDays(-1), DateTime.Now);
        ScoreResultData row = Assert.Single(RunUntil(() => list).Data);
        Assert.Equal(("alice", "42"), (row.Username, row.Score));

        StartGame();
        PlayerData.current.TotalKillBestScore = 12;
        // Opening the panel with no name set gives the player a name of ws plus four digits. It
        // shows the best kill score of 12 as the position and fills only the first row.
        Click("MenuRoot/MainPanel/btnLeaderBoard");
        Engine.Run(0.2f);
        Assert.Matches(new Regex("^ws[0-9]{4}$"), PlayerData.current.PlayerName);
        Assert.True(GameObject.Find(Panel + "enterNameInput") != null);
        Assert.Equal(PlayerData.current.PlayerName, Find<UILabel>(Panel + "enterName").text);
        Assert.Equal("12", Find<UILabel>(Panel + "enterPosition").text);
        Assert.Equal(("alice", "42", "1"), (Find<UILabel>(Panel + "lb1Name").text, Find<UILabel>(Panel + "lb1Point").text, Find<UILabel>(Panel + "lb1Rank").text));
        Assert.Equal(string.Empty, Find<UILabel>(Panel + "lb2Name").text);
        Assert.Null(GameObject.Find(Panel + "col"));

        // Switching to the friend tab leaves the first row's name and rank empty.
        Click(Panel + "topFriend");
        Engine.Run(0.2f);
        Assert.Equal((string.Empty, string.Empty), (Find<UILabel>(Panel + "lb1Name").text, Find<UILabel>(Panel + "lb1Rank").text));

        // Saving an edited name strips the dot and comma, hides the edit button and uploads the
        // score, so the renamed player appears in row two with 12 points.
        Find<UILabel>(Panel + "enterName").text = "Bob.Smith,Jr";
        Click(Panel + "edit");
        Engine.Run(0.2f);
        Assert.Equal("BobSmithJr", PlayerData.current.PlayerName);
        Assert.Null(GameObject.Find(Panel + "edit"));
        Assert.Equal(("BobSmithJr", "12", "2"), (Find<UILabel>(Panel + "lb2Name").text, Find<UILabel>(Panel + "lb2Point").text, Find<UILabel>(Panel + "lb2Rank").text));
        // A name with a space, an ampersand and an equals sign must come back unchanged, so it has
        // to be escaped in the query string on the way out.
        Find<LeaderBoardReq>("MenuRoot/LeaderPanel").AddScore("Ann Lee&x=1", 7);
        Engine.Run(0.2f);
        Assert.Equal("Ann Lee&x=1", Find<UILabel>(Panel + "lb3Name").text);
    }

    [Fact]
    public void EachActSendsItsAddressAndKey()
    {
        List<string> lines = Capture("{\"success\":true,\"message\":\"ok\",\"data\":[]}");
        var req = new GameObject("req").AddComponent<LeaderBoardReq>();
        req.AddScore("bob", 17);
        req.GetScore(5, new DateTime(2024, 1, 30, 15, 0, 0), new DateTime(2024, 1, 31, 23, 0, 0));
        req.GetUserScore("bob", 3, new DateTime(2023, 12, 31), new DateTime(2024, 2, 28));
        Engine.Frame();

        // MD5 of the read address + "t_superswitch" and of the read address + "bob17", in lower-case hex.
        string tableKey = "71b05c009f36180f952fe4fed08435a1";
        // An add goes out as a POST with username, score, a key and the platform. Reads go out as
        // GETs with iNum, a date range and the table key, and the user rank puts username last.
        // The start date is sent as its own date, and the end date as the following date whatever
        // the time of day.
        Assert.Equal(new[]
        {
            "POST " + WriteUrl + "?act=ADD&gt=t_superswitch&username=bob&score=17&key=e4929a6e0e34bbb726552b5eb6bdf13f&platform=WindowsEditor HTTP/1.1",
            "GET " + WriteUrl + "?act=RANK&gt=t_superswitch&iNum=5&wcStartDate=2024-01-30&wcEndDate=2024-02-01&key=" + tableKey + " HTTP/1.1",
            "GET " + WriteUrl + "?act=USER_RANK&gt=t_superswitch&iNum=3&wcStartDate=2023-12-31&wcEndDate=2024-02-29&key=" + tableKey + "&username=bob HTTP/1.1",
        }, lines);
    }

    [Fact]
    public void NetworkFailuresReachThePanelWithoutBreakingIt()
    {
        // Binding and then stopping a listener leaves a port with nothing behind it, so every
        // request through it is refused.
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        int port = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + port);
        StartGame();
        Click("MenuRoot/MainPanel/btnLeaderBoard");
        Engine.Run(0.2f);
        Assert.Null(GameObject.Find(Panel + "col"));
        Assert.Equal(string.Empty, Find<UILabel>(Panel + "lb1Name").text);
        // A refused connection shows the network error text and leaves the rows empty.
        Assert.Equal("WiFi or Network makes connection error.", Find<UILabel>(Panel + "_leaderBoardError").text);

        // An answer that reports failure with a connection message must show the same error text
        // as a real refusal.
        Capture("{\"success\":false,\"message\":\"Unable to connect to the remote server\",\"data\":[]}");
        Click(Panel + "topDay");
        Engine.Run(0.2f);
        Assert.Equal("WiFi or Network makes connection error.", Find<UILabel>(Panel + "_leaderBoardError").text);
        Assert.Null(GameObject.Find(Panel + "col"));
    }
}
