using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;

// Starts the app as the Unity player would: `example FOLDER [--mono]` serves FOLDER as the catalogue
// server and loads the main scene; `example --demo` loads the audio demo scene. Commands come one a
// line on standard input (see README.md).
bool demo = args.Contains("--demo");
string folder = args.FirstOrDefault(a => !a.StartsWith("--")) ?? "stubs/catalog";
using CatalogServer server = demo ? null : new CatalogServer(folder);
if (server != null) HttpClient.DefaultProxy = new WebProxy(server.Url);
if (demo) Scenes.LoadDemo();
else Scenes.LoadMain(args.Contains("--mono"));

var host = new Host(Console.Out);
string line;
while (!host.Quit && (line = Console.ReadLine()) != null)
{
    try
    {
        host.Run(line);
    }
    catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
    {
        Console.WriteLine("bad command: " + line);
    }
}
PlayerPrefs.Save();
