using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, on a fresh save folder, with the web-server stand-in reached
/// through http_proxy (one server for the whole run: each gift code is used once).
/// </summary>
public static class TestGame
{
    static Process server;

    static void StartServer()
    {
        if (server != null)
        {
            return;
        }
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string dir = AppContext.BaseDirectory;
        ProcessStartInfo info = new ProcessStartInfo("dotnet", $"\"{Path.Combine(dir, "WebServer.dll")}\" {port} \"{Path.Combine(dir, "data.json")}\"")
        {
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        info.Environment["WEBSERVER_LOG"] = Path.Combine(Path.GetTempPath(), "webserver-test.log");
        server = Process.Start(info);
        server.StandardOutput.ReadLine();
        AppDomain.CurrentDomain.ProcessExit += (s, e) => server.Kill();
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
    }

    /// <summary>A new start: new save folder, engine and game statics cleared, first scene built, main menu open.</summary>
    public static void Start()
    {
        StartServer();
        string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", data);
        Restart();
    }

    /// <summary>Starts again on the same save folder, as a player reopening the game.</summary>
    public static void Restart()
    {
        EngineLoop.Reset();
        ResetStatics();
        GameHost.Boot();
        RunUntil(() => UIManager.Instance.GetUIObject(EnumUIType.PanelMain) != null, 20);
    }

    static List<(FieldInfo field, object value)> initial;

    // The game's static state (singletons, SDK globals) back to what a new process starts with.
    static void ResetStatics()
    {
        if (initial == null)
        {
            initial = new List<(FieldInfo, object)>();
            List<Type> types = typeof(LAldenia).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition).ToList();
            types.AddRange(types.Select(t => t.BaseType).Where(b => b != null && b.IsConstructedGenericType).Distinct().ToList());
            foreach (Type t in types)
            {
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsLiteral)
                    {
                        initial.Add((f, Copy(f.GetValue(null))));
                    }
                }
            }
        }
        foreach ((FieldInfo f, object value) in initial)
        {
            if (!f.IsInitOnly)
            {
                f.SetValue(null, Copy(value));
            }
            else if (f.GetValue(null) is IList list && !(list is Array))
            {
                list.Clear();
                foreach (object o in (IList)value)
                {
                    list.Add(o);
                }
            }
            else if (f.GetValue(null) is IDictionary map)
            {
                map.Clear();
                foreach (DictionaryEntry e in (IDictionary)value)
                {
                    map.Add(e.Key, e.Value);
                }
            }
        }
    }

    static object Copy(object value)
    {
        if (value is Array a)
        {
            return a.Clone();
        }
        if (value is IList || value is IDictionary || (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(HashSet<>)))
        {
            return Activator.CreateInstance(value.GetType(), value);
        }
        return value;
    }

    /// <summary>Runs frames until the condition holds (fails the test after the given real seconds: web calls take real time).</summary>
    public static void RunUntil(Func<bool> done, float seconds = 10)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out");
            EngineLoop.Step();
            System.Threading.Thread.Sleep(1);
        }
    }

    public static T Panel<T>(EnumUIType type) where T : Component
    {
        GameObject go = UIManager.Instance.GetUIObject(type);
        return go == null ? null : go.GetComponent<T>();
    }

    /// <summary>The open panel after one frame (its Start wires the buttons).</summary>
    public static T Shown<T>(EnumUIType type) where T : Component
    {
        EngineLoop.RunFrames(1);
        T panel = Panel<T>(type);
        Assert.NotNull(panel);
        return panel;
    }

    public static T Open<T>(EnumUIType type) where T : Component
    {
        UIManager.Instance.OpenUI(type);
        return Shown<T>(type);
    }

    public static bool IsOpen(EnumUIType type)
    {
        return UIManager.Instance.GetUIObject(type) != null;
    }

    public static int Count(ItemIdEnum id)
    {
        return Payment.Instance.GetItem(id).Count;
    }

    /// <summary>The server switches answer with these values (after the server stand-in's own answer came).</summary>
    public static void ServerSwitches(string param)
    {
        RunUntil(() => LBaseData.serverDynamicData.Count > 0);
        LAldenia.Instance.SendMessage("onGotPackageListData", "{\"status\":1,\"param\":" + param + "}");
    }

    /// <summary>The last tip the game showed.</summary>
    public static string Tip
    {
        get { return DataManager.Instance.panelShowTips.lastTips; }
    }

    /// <summary>A tap on a button, as the player makes it.</summary>
    public static void Click(GameObject button)
    {
        EventTriggerListener.Get(button).OnPointerClick(null);
    }

    public static void Click(Component button)
    {
        Click(button.gameObject);
    }

    /// <summary>Presses buy on the offer panel the billing flow opened (hero or pet pack, or the second gift panel); billing answers as the test set it.</summary>
    public static void AcceptOffer()
    {
        PanelNewRoleBuyPanel role = Panel<PanelNewRoleBuyPanel>(EnumUIType.PanelNewRoleBuyPanel);
        PanelNewSecondGiftPanel gift = Panel<PanelNewSecondGiftPanel>(EnumUIType.PanelNewSecondGiftPanel);
        Assert.True(role != null || gift != null, "no offer panel");
        Click(role != null ? role.btnBuy : gift.btnBuy);
    }

    /// <summary>The top-up popup a shortfall opened, with its title checked.</summary>
    public static PanelTanChu TopUp(string title)
    {
        PanelTanChu popup = Panel<PanelTanChu>(EnumUIType.PanelTanChu);
        Assert.NotNull(popup);
        Assert.Equal(title, popup.textTitle.text);
        return popup;
    }

    /// <summary>Closes the gift offer if one popped up (it pauses game time while open).</summary>
    public static void CloseGift()
    {
        PanelGift gift = Panel<PanelGift>(EnumUIType.PanelGift);
        if (gift != null)
        {
            gift.OnClickClose();
            RunUntil(() => !IsOpen(EnumUIType.PanelGift));
        }
    }
}
