/*
 * Drives the app end to end for each job. Every test builds an App from a list of per-video
 * values, sends text commands such as clicks, frames, gaze moves and button presses through Run,
 * and then checks scene objects by name with Find, Get, Any and Cards. To stage missing downloads,
 * cached files and stored preferences, the tests move or rewrite files in the app's web folder
 * (Www) and data folder (Data) and then restart the app. Each App is disposed at the end of its
 * test through using var. The audio demo test loads a separate scene and drives it through a Host
 * instead.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR;
using Xunit;
using static App;

/// <summary>One test for each job of shared/scene.md, driven through the host's commands.</summary>
public class JobTests
{
    /// <summary>
    /// Names of the category lists; the tab test expects only the clicked one among these to still
    /// be present.
    /// </summary>
    static readonly string[] Lists = { "Latest", "Animation", "Doc", "Music", "Action", "Relax", "Travel" };

    [Fact]
    public void Catalogue_builds_every_card_then_shows_the_menu()
    {
        // The arguments give each video's category in order: videos 1 and 3 have "1" and land in
        // Animation, video 2 has "2" and lands in Doc, and video 4 with "9" is in no listed
        // category yet still appears in Latest.
        using var app = new App("1", "2", "1", "9");
        Assert.Null(Find("Loading"));
        Assert.NotNull(Find("Menu"));
        Assert.Equal(Videos(1, 2, 3, 4), Cards("Latest", false));
        Assert.Equal(Videos(1, 3), Cards("Animation", false));
        Assert.Equal(Videos(2), Cards("Doc", false));
        // Pool holds a PageItem entry followed by video 4, and video 4's name is the one shown in
        // Title.
        Assert.Equal(new[] { "PageItem", "Video 4" }, Cards("Pool", false));
        Assert.Equal("Video 4", Get<Text>("Title").text);

        // With the catalogue file moved away, a restart leaves the loading screen up; once the
        // file is back, 300 frames are enough for the catalogue to load and the menu to replace
        // the loading screen.
        File.Move(app.Www("json-android-unity.json"), app.Www("later.json"));
        app.Restart();
        Assert.NotNull(Find("Loading"));
        File.Move(app.Www("later.json"), app.Www("json-android-unity.json"));
        app.Run("frames 300");
        Assert.Null(Find("Loading"));
        Assert.NotNull(Find("Menu"));
    }

    [Fact]
    public void Category_tab_shows_its_list_and_highlights_itself()
    {
        using var app = new App("1", "2");
        app.Run("click TabDoc");
        // Clicking a tab leaves only that category's list in the scene.
        Assert.Equal(new[] { "Doc" }, Lists.Where(l => Find(l) != null));
        Assert.Equal(Videos(2), Cards("Doc"));
        // The active tab gets its Line marker and a (1, 0.8, 0) label colour, while the other tabs
        // stay white without a marker.
        Assert.NotNull(Find("TabDoc/Line"));
        Assert.Null(Find("TabLatest/Line"));
        Assert.Equal(new Color(1, 0.8f, 0), Get<Text>("TabDoc/Label").color);
        Assert.Equal(Color.white, Get<Text>("TabLatest/Label").color);
    }

    [Fact]
    public void Filters_show_twelve_latest_or_one_category()
    {
        // Fourteen videos: 1 to 10 in category 1 and 11 to 14 in category 2, so the Latest filter
        // must stop at twelve and the category filter must return only the last four.
        using var app = new App(Enumerable.Range(1, 14).Select(i => i > 10 ? "2" : "1").ToArray());
        app.Run("click FilterLatest");
        Assert.Equal(Videos(Enumerable.Range(1, 12).ToArray()), Cards("Latest"));
        app.Run("click Filter2");
        Assert.Equal(Videos(11, 12, 13, 14), Cards("Latest"));
    }

    [Fact]
    public void Paging_of_ten_cards_goes_next_next_prev_with_its_arrows()
    {
        // Ten cards at four per page give pages 1–4, 5–8 and 9–10; the up arrow is absent on the
        // first page and the down arrow on the last.
        using var app = new App(Enumerable.Repeat("1", 10).ToArray());
        app.Run("click TabAnimation");
        Assert.Equal(Videos(1, 2, 3, 4), Cards("Animation"));
        Assert.Null(Find("AnimationUp"));
        app.Run("click AnimationDown");
        Assert.Equal(Videos(5, 6, 7, 8), Cards("Animation"));
        Assert.NotNull(Find("AnimationUp"));
        app.Run("click AnimationDown");
        Assert.Equal(Videos(9, 10), Cards("Animation"));
        Assert.Null(Find("AnimationDown"));
        // Going back from the last page restores the middle page and its down arrow.
        app.Run("click AnimationUp");
        Assert.Equal(Videos(5, 6, 7, 8), Cards("Animation"));
        Assert.NotNull(Find("AnimationDown"));
    }

    [Fact]
    public void Card_downloads_caches_and_shows_its_banner()
    {
        using var app = new App("1", "1");
        // The banner texture is 48 pixels square but the thumbnail is sized to 180 by 180, so the
        // display size does not follow the image size.
        RawImage thumb = Get<RawImage>("Video 1/Thumb");
        Assert.Equal((48, 48), (thumb.texture.width, thumb.texture.height));
        Assert.Equal(new Vector2(180, 180), ((RectTransform)thumb.transform).sizeDelta);
        // The downloaded banner is cached in the data folder byte for byte.
        Assert.Equal(File.ReadAllBytes(app.Www("fileupload/files/banner1.png")), File.ReadAllBytes(app.Data("banner1.png")));

        // With banner 2 neither on the server nor cached, the restart stores nothing; after the
        // file returns, leaving and re-entering the Latest tab fetches it again, and the 80-pixel
        // width shows banner 2 is now in place.
        File.Move(app.Www("fileupload/files/banner2.png"), app.Www("later.png"));
        File.Delete(app.Data("banner2.png"));
        app.Restart();
        Assert.False(File.Exists(app.Data("banner2.png")));
        File.Move(app.Www("later.png"), app.Www("fileupload/files/banner2.png"));
        app.Run("click TabAnimation", "click TabLatest");
        Assert.Equal(80, Get<RawImage>("Video 2/Thumb").texture.width);
    }

    [Fact]
    public void Card_click_fills_the_details_page()
    {
        using var app = new App("2", "3");
        app.Run("click Video 2");
        // The details title is the video name in upper case.
        Assert.Equal("VIDEO 2", Get<Text>("DetailsTitle").text);
        Assert.Equal("About video 2", Get<Text>("DetailsDesc").text);
        Texture image = Get<RawImage>("DetailsImage").texture;
        // The 64-pixel image is cached as image2.png, and the loading marker is gone once the
        // image shows.
        Assert.Equal((64, 64), (image.width, image.height));
        Assert.True(File.Exists(app.Data("image2.png")));
        Assert.Null(Find("DetailsLoading"));

        // Rewriting video 1's image address to an absolute http URL and hiding the file makes the
        // first download fail: the page shows the texture named default with no loading marker
        // left behind.
        string json = app.Www("json-android-unity.json");
        File.WriteAllText(json, File.ReadAllText(json).Replace(Files + "image1.png", "http://cdn.test/fileupload/files/image1.png"));
        File.Move(app.Www("fileupload/files/image1.png"), app.Www("later.png"));
        app.Restart();
        app.Run("click Video 1");
        Assert.Null(Find("DetailsLoading"));
        Assert.Equal("default", Get<RawImage>("DetailsImage").texture.name);
        File.Move(app.Www("later.png"), app.Www("fileupload/files/image1.png"));
        // After the file returns, closing and reopening the details retries the download, and the
        // cache file is named after the URL, with its // written as a single slash in the path.
        app.Run("click DetailsClose", "click Video 1");
        Assert.Null(Find("DetailsLoading"));
        Assert.True(File.Exists(app.Data("http:/cdn.test/fileupload/files/image1.png")));
    }

    [Fact]
    public void Play_from_a_card_or_the_details_page_opens_the_player()
    {
        using var app = new App("1", "1");
        // Playing video 1 hides both menus and uses the single Sphere.
        app.Run("click Video 1/Play");
        Assert.NotNull(Find("Player3D"));
        Assert.Null(Find("SphereMenu"));
        Assert.Null(Find("CanvasMenu"));
        Assert.NotNull(Find("Sphere"));
        Assert.Null(Find("SphereLeft"));
        // 130 frames let video 1 run to its end and return to the menu before video 2 is played
        // from its details page, which uses the SphereLeft and SphereRight pair.
        app.Run("frames 130", "click Video 2", "click DetailsPlay");
        Assert.Null(Find("CanvasMenu"));
        Assert.Null(Find("Sphere"));
        Assert.NotNull(Find("SphereLeft"));
        Assert.NotNull(Find("SphereRight"));
    }

    [Fact]
    public void Player_loads_then_opens_pauses_times_closes_and_goes_back()
    {
        using var app = new App("1");
        // The loading marker stays until 70 frames have passed.
        app.Run("click Video 1/Play");
        Assert.NotNull(Find("VideoLoading"));
        app.Run("frames 70");
        Assert.Null(Find("VideoLoading"));
        // A fire opens the controls; one frame later they show the pause sprite, with 00:01 played
        // of a 00:02 video.
        app.Run("fire", "frames 1");
        Assert.Equal("pause", Get<Image>("PlayPause").sprite.name);
        Assert.Equal("00:01", Get<Text>("CurrentTime").text);
        Assert.Equal("00:02", Get<Text>("Duration").text);
        // Pausing and waiting 60 frames leaves the current time at 00:01 and switches the button
        // to the play sprite.
        app.Run("click PlayPause", "frames 60");
        Assert.Equal("play", Get<Image>("PlayPause").sprite.name);
        Assert.Equal("00:01", Get<Text>("CurrentTime").text);
        app.Run("click Close");
        Assert.Null(Find("ControlPlayer"));
        // With the controls closed, a fire brings them back so Back can be clicked, which leaves
        // the player and restores the menu and its sphere.
        app.Run("fire", "click Back");
        Assert.Null(Find("Player3D"));
        Assert.NotNull(Find("Menu"));
        Assert.NotNull(Find("SphereMenu"));
    }

    [Fact]
    public void Gaze_setting_and_pointers_follow_the_toggle_the_controller_and_the_cards()
    {
        using var app = new App("1");
        // GazeClick is present at start, disappears while the gaze rests on a card and returns on
        // exit.
        Assert.NotNull(Find("GazeClick"));
        app.Run("enter Video 1");
        Assert.Null(Find("GazeClick"));
        app.Run("exit Video 1");
        Assert.NotNull(Find("GazeClick"));
        // Turning gaze off stores GazInput=0 in the player prefs file, and GazeClick then stays
        // absent after a card enter and exit.
        app.Run("click GazeToggle");
        Assert.Contains("GazInput=0", File.ReadAllLines(app.Data("PlayerPrefs.txt")));
        app.Run("enter Video 1", "exit Video 1");
        Assert.Null(Find("GazeClick"));
        // A connected controller hides the reticle, the gaze toggle and the recenter button and
        // switches the input module to the laser pointer; disconnecting restores the reticle
        // pointer.
        app.Run("controller on");
        Assert.Null(Find("Reticle"));
        Assert.Null(Find("GazeToggle"));
        Assert.Null(Find("Recenter"));
        Assert.IsType<GvrLaserPointer>(GvrPointerInputModule.Pointer);
        app.Run("controller off");
        Assert.NotNull(Find("Reticle"));
        Assert.NotNull(Find("GazeToggle"));
        Assert.IsType<GvrReticlePointer>(GvrPointerInputModule.Pointer);
    }

    [Fact]
    public void Recenter_prompt_turns_the_world_after_three_seconds_and_the_buttons_recenter_or_reset()
    {
        using var app = new App("1");
        // Looking 45 degrees to the side and clicking Recenter shows the Infos prompt in place of
        // the menu and reticle.
        app.Run("look 0 45 0", "click Recenter");
        Assert.NotNull(Find("Infos"));
        Assert.Null(Find("Menu"));
        Assert.Null(Find("Reticle"));
        // The prompt is still up after 170 frames and gone after 180, at which point the world is
        // turned to the 45-degree head yaw.
        app.Run("frames 170");
        Assert.NotNull(Find("Infos"));
        app.Run("frames 10");
        Assert.Null(Find("Infos"));
        Assert.NotNull(Find("Menu"));
        Assert.NotNull(Find("Reticle"));
        Assert.Equal(45, Find("World").transform.rotation.eulerAngles.y, 3);
        // The app button recenters at once to the new 90-degree yaw, while the home button resets
        // the world rotation to zero.
        app.Run("look 0 90 0", "press app");
        Assert.Equal(90, Find("World").transform.rotation.eulerAngles.y, 3);
        app.Run("press home");
        Assert.Equal(Vector3.zero, Find("World").transform.rotation.eulerAngles);
    }

    [Fact]
    public void Backgrounds_cycle_and_sky_buttons_set_the_texture()
    {
        using var app = new App("1");
        // Background 0 uses the single SphereEnv; background 1 swaps to the left and right pair.
        Assert.Equal("bg0", Get<Renderer>("SphereEnv").sharedMaterial.mainTexture.name);
        app.Run("click NextBackground");
        Assert.Null(Find("SphereEnv"));
        Assert.Equal("bg1", Get<Renderer>("SphereEnvLeft").sharedMaterial.mainTexture.name);
        Assert.Equal("bg1", Get<Renderer>("SphereEnvRight").sharedMaterial.mainTexture.name);
        // Sky0 sets the sky0 texture on the pair and also on SphereEnv, which Any reaches although
        // Find no longer returns it.
        app.Run("click Sky0");
        Assert.Equal("sky0", Get<Renderer>("SphereEnvLeft").sharedMaterial.mainTexture.name);
        Assert.Equal("sky0", Any("SphereEnv").GetComponent<Renderer>().sharedMaterial.mainTexture.name);
    }

    [Fact]
    public void Mono_camera_turns_off_XR_and_follows_the_head_by_hand()
    {
        // The true argument selects the mono camera: XR is turned off and the camera's local
        // rotation copies the 60-degree head yaw.
        using var app = new App(true, "1");
        app.Run("look 0 60 0");
        Assert.False(XRSettings.enabled);
        Assert.Equal(60, Find("Main Camera").transform.localRotation.eulerAngles.y, 3);
    }

    [Fact]
    public void Loading_image_fits_its_parent_and_the_menu_animation_plays_on_each_enable()
    {
        using var app = new App("1");
        // The loading image is sized to 1200 by 600.
        Assert.Equal(new Vector2(1200, 600), ((RectTransform)Any("Loading").transform).sizeDelta);
        var animation = Get<UIFixedAnimation>("Menu");
        app.Run("frames 60");
        // After 60 frames the menu animation reports -1 in elapsed; re-enabling the menu through
        // the recenter prompt and a tap restarts it near zero.
        Assert.Equal(-1, animation.elapsed);
        app.Run("click Recenter", "fire");
        Assert.InRange(animation.elapsed, 0, 0.1f);
    }

    [Fact]
    public void Audio_demo_cube_shows_the_gaze_moves_on_a_click_and_Escape_quits()
    {
        // The demo scene is driven through its own Host, whose output goes to TextWriter.Null.
        Scenes.LoadDemo();
        var host = new Host(TextWriter.Null);
        host.Run("frames 1");
        // The cube is green while looked at and turns red when the head turns 90 degrees away.
        Assert.Equal(Color.green, Get<Renderer>("Cube").material.color);
        host.Run("look 0 90 0");
        Assert.Equal(Color.red, Get<Renderer>("Cube").material.color);
        host.Run("look 0 0 0");
        // A fire while looking at the cube moves it off its start at (0, 0, 2), and Escape sets
        // Quit on the host.
        host.Run("fire");
        Assert.NotEqual(new Vector3(0, 0, 2), Find("Cube").transform.position);
        host.Run("key Escape");
        Assert.True(host.Quit);
    }
}
