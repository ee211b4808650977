using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The main scene as example/ starts it, over a catalogue written to a temporary folder and served by
/// the catalogue server stand-in, with a temporary persistentDataPath. Video i (from 1) is "Video i" in
/// the category given, mono when i is odd, with banner{i}.png, image{i}.png and a 2 s playlist hls/{i}.m3u8.
/// </summary>
sealed class App : IDisposable
{
    public const string Files = "http://centerv3.norrator.com/fileupload/files/";
    public static readonly string Art = Path.Combine(AppContext.BaseDirectory, "../../../../stubs/catalog/fileupload/files/");
    readonly string folder = Directory.CreateTempSubdirectory("vr360-").FullName;
    readonly CatalogServer server;
    public readonly Host Host = new Host(TextWriter.Null);

    public App(params string[] categories) : this(false, categories) { }

    public App(bool mono, params string[] categories)
    {
        Directory.CreateDirectory(Www("fileupload/files"));
        Directory.CreateDirectory(Www("hls"));
        var videos = categories.Select((category, n) =>
        {
            int i = n + 1;
            File.Copy(Art + $"banner{i % 4 + 1}.png", Www($"fileupload/files/banner{i}.png"));
            File.Copy(Art + $"image{i % 3 + 1}.png", Www($"fileupload/files/image{i}.png"));
            File.WriteAllText(Www($"hls/{i}.m3u8"), "#EXTM3U\n#EXTINF:1.5,\na.ts\n#EXTINF:0.5,\nb.ts\n");
            return $"{{\"item_id\":\"{i}\",\"item_title\":\"Video {i}\",\"item_category\":\"{category}\",\"item_video_type\":\"{(i % 2 == 1 ? "mono" : "sbs")}\","
                + $"\"item_description\":\"About video {i}\",\"item_video_hls\":\"http://cdn.test/hls/{i}.m3u8\",\"item_banner\":\"{Files}banner{i}.png\",\"item_img1\":\"{Files}image{i}.png\"}}";
        });
        File.WriteAllText(Www("json-android-unity.json"), "{\"video\":[" + string.Join(",", videos) + "]}");
        server = new CatalogServer(Www(""));
        HttpClient.DefaultProxy = new WebProxy(server.Url);
        Application.persistentDataPath = Data("");
        Restart(mono);
    }

    public string Www(string path) => Path.Combine(folder, "www", path);
    public string Data(string path) => Path.Combine(folder, "data", path);

    /// <summary>Starts the app again on the same server and data, and runs the frames that load the catalogue.</summary>
    public void Restart(bool mono = false)
    {
        Scenes.LoadMain(mono);
        Run("frames 2");
    }

    public App Run(params string[] commands)
    {
        foreach (string command in commands) Host.Run(command);
        return this;
    }

    /// <summary>An active object, as the host's commands find it; null when it is not shown.</summary>
    public static GameObject Find(string path) => Host.Find(path);

    /// <summary>Any object of that name, shown or not.</summary>
    public static GameObject Any(string name) => Engine.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>(true)).First(t => t.name == name).gameObject;

    public static T Get<T>(string path) => Find(path).GetComponent<T>();

    public static string[] Cards(string list, bool shownOnly = true) =>
        Any(list).transform.Cast<Transform>().Where(t => !shownOnly || t.gameObject.activeSelf).Select(t => t.name).ToArray();

    public static string[] Videos(params int[] numbers) => numbers.Select(i => "Video " + i).ToArray();

    public void Dispose()
    {
        server.Dispose();
        Directory.Delete(folder, true);
    }
}
