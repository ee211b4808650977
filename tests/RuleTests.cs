/*
 * Checks the edge rules the job tests depend on, using the same App commands and name lookups. It
 * covers the 32-card cap on Latest and its repeating 2x2 slots, reading banners back from the
 * cache, and keeping downloads inside the data folder. It also covers the mm:ss time format, the
 * stored gaze and background settings, the recenter tap, player controls that follow the gaze, the
 * return to the menu at a video's end or on a missing playlist, and the demo cube's double tap.
 * Where a rule needs a failing or cached file, the test writes into the web or data folder and
 * restarts the app.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static App;

/// <summary>The rules that the jobs rest on, and their edges.</summary>
public class RuleTests
{
    [Fact]
    public void Latest_keeps_the_first_32_cards_in_the_2x2_slots()
    {
        // 33 videos in one category: Animation keeps all 33 while Latest stops at 32.
        using var app = new App(Enumerable.Repeat("1", 33).ToArray());
        Assert.Equal(32, Cards("Latest", false).Length);
        Assert.Equal(33, Cards("Animation", false).Length);
        // The first four children fill a 2x2 grid, and the fifth card goes back to the first
        // slot's position.
        var slots = Any("Latest").transform.Cast<Transform>().Take(5).Select(t => (t.localPosition.x, t.localPosition.y));
        Assert.Equal(new[] { (169f, -110f), (532f, -110f), (169f, -309f), (532f, -309f), (169f, -110f) }, slots);
    }

    [Fact]
    public void Banner_cache_is_read_back_from_disk_and_a_name_outside_the_data_folder_is_not_written()
    {
        using var app = new App("1");
        // A 128-pixel image placed in the cache, with the server copy deleted, still shows after
        // restart, so the banner is read from disk.
        File.Copy(Art + "image1.png", app.Data("banner1.png"), true);
        File.Delete(app.Www("fileupload/files/banner1.png"));
        app.Restart();
        Assert.Equal(128, Get<RawImage>("Video 1/Thumb").texture.width);

        string json = app.Www("json-android-unity.json");
        // Pointing banner 1 at ../outside.png, served as the 80-pixel banner 3, still shows that
        // image but writes nothing one level above the data folder.
        File.WriteAllText(json, File.ReadAllText(json).Replace(Files + "banner1.png", Files + "../outside.png"));
        File.Copy(Art + "banner3.png", app.Www("fileupload/outside.png"));
        app.Restart();
        Assert.Equal(80, Get<RawImage>("Video 1/Thumb").texture.width);
        Assert.False(File.Exists(app.Data("../outside.png")));
    }

    [Fact]
    public void Time_labels_show_minutes_and_seconds_with_hours_dropped()
    {
        using var app = new App("1");
        // A single 3675-second segment is 1 h 1 min 15 s; the duration label drops the hour and
        // shows 01:15.
        File.WriteAllText(app.Www("hls/1.m3u8"), "#EXTM3U\n#EXTINF:3675.0,\na.ts\n");
        app.Run("click Video 1/Play", "frames 1", "fire");
        // Right after the fire, the current time is still empty.
        Assert.Equal("", Get<Text>("CurrentTime").text);
        app.Run("frames 100");
        Assert.Equal("01:15", Get<Text>("Duration").text);
        Assert.Equal("00:01", Get<Text>("CurrentTime").text);
    }

    [Fact]
    public void Gaze_toggle_first_call_is_swallowed_when_gaze_starts_off()
    {
        using var app = new App("1");
        // Gaze is switched off and the app restarted, so the toggle starts off with the stored
        // value still 0; the one click after the restart then stores 1.
        app.Run("click GazeToggle");
        app.Restart();
        Assert.False(Get<Toggle>("GazeToggle").isOn);
        Assert.Contains("GazInput=0", File.ReadAllLines(app.Data("PlayerPrefs.txt")));
        Assert.Null(Find("GazeClick"));
        app.Run("click GazeToggle");
        Assert.Contains("GazInput=1", File.ReadAllLines(app.Data("PlayerPrefs.txt")));
    }

    [Fact]
    public void Background_index_wraps_and_is_kept_in_player_prefs()
    {
        using var app = new App("1");
        // Three clicks return to Background0, so the index wraps after three backgrounds; a fourth
        // click gives 1, which survives the restart along with the left and right sphere pair.
        app.Run("click NextBackground", "click NextBackground", "click NextBackground");
        Assert.Equal(new[] { "Background0" }, Cards("Backgrounds"));
        app.Run("click NextBackground");
        app.Restart();
        Assert.Equal(new[] { "Background1" }, Cards("Backgrounds"));
        Assert.NotNull(Find("SphereEnvLeft"));
    }

    [Fact]
    public void Recenter_prompt_recenters_at_once_on_a_tap()
    {
        using var app = new App("1");
        // A tap during the prompt recenters at once to the current 30-degree yaw without waiting
        // for the timer.
        app.Run("click Recenter", "look 0 30 0", "fire");
        Assert.Null(Find("Infos"));
        Assert.NotNull(Find("Menu"));
        Assert.Equal(30, Find("World").transform.rotation.eulerAngles.y, 3);
    }

    [Fact]
    public void Player_controls_stay_while_looked_at_and_close_when_the_gaze_leaves()
    {
        using var app = new App("1");
        // The controls opened by the fire stay while the head points at them and close when it
        // turns 90 degrees away.
        app.Run("click Video 1/Play", "frames 2", "fire", "frames 5");
        Assert.NotNull(Find("ControlPlayer"));
        app.Run("look 0 90 0");
        Assert.Null(Find("ControlPlayer"));
    }

    [Fact]
    public void Video_at_its_end_or_with_a_missing_playlist_returns_to_the_menu()
    {
        using var app = new App("1", "1");
        // Video 1 is still playing after 100 frames and back at the menu after 130.
        app.Run("click Video 1/Play", "frames 100");
        Assert.NotNull(Find("Player3D"));
        app.Run("frames 30");
        Assert.Null(Find("Player3D"));
        Assert.NotNull(Find("Menu"));
        // Without video 2's playlist, Play returns straight to the menu.
        File.Delete(app.Www("hls/2.m3u8"));
        app.Run("click Video 2/Play");
        Assert.Null(Find("Player3D"));
        Assert.NotNull(Find("Menu"));
    }

    [Fact]
    public void Audio_demo_cube_moves_on_a_double_tap_only_while_looked_at()
    {
        Scenes.LoadDemo();
        var host = new Host(TextWriter.Null);
        Transform cube = Find("Cube").transform;
        // A single tap leaves the cube at its start, and so does a fire while looking away; a
        // double tap while looking at the cube moves it.
        host.Run("tap 1");
        Assert.Equal(new Vector3(0, 0, 2), cube.position);
        host.Run("look 0 90 0");
        host.Run("fire");
        Assert.Equal(new Vector3(0, 0, 2), cube.position);
        host.Run("look 0 0 0");
        host.Run("tap 2");
        Assert.NotEqual(new Vector3(0, 0, 2), cube.position);
    }
}
