/*
 * xUnit tests that run the game's scenes through Program.Start and the text commands of
 * Program.Execute ("key", "button", "click", "wait"), then check the named GameObjects, components
 * and Field cells that result. The constructor writes a Default comic into a temporary folder and
 * makes that folder the working directory. It also fixes the UI culture and platform and
 * initializes Field. Dispose puts the directory and culture back and deletes the folder. Each test
 * starts its own scene on top of this setup, and Get and Child look objects up by name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using GrowLogicalCore;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game's jobs through the example's scenes and the real scripts. The comic's pages and hint
/// are written here, into a folder of the tests' own.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// The Guid gives each test instance its own folder, so runs can't read each other's comic
    /// files.
    /// </summary>
    readonly string folder = Path.Combine(Path.GetTempPath(), "grow-tests-" + Guid.NewGuid());
    /// <summary>
    /// This and the culture below are read before the constructor changes them, so Dispose can
    /// restore both.
    /// </summary>
    readonly string previousFolder = Directory.GetCurrentDirectory();
    readonly CultureInfo previousCulture = CultureInfo.CurrentUICulture;

    public GameTests()
    {
        // The Default comic is written for every test, so it is there as the fallback whatever
        // culture a test sets.
        WriteComic("Default", "Default hint");
        Directory.SetCurrentDirectory(folder);
        // No comic folder is written for this culture, so tests that keep it expect the Default
        // pages and hint.
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        // On this platform the hint stays hidden, as HintShowsOnAndroidAndIOSOnly checks.
        Application.platform = RuntimePlatform.LinuxPlayer;
        Field.Initialize(1, 1);
    }

    public void Dispose()
    {
        Directory.SetCurrentDirectory(previousFolder);
        CultureInfo.CurrentUICulture = previousCulture;
        // The recursive delete also removes the Resources tree that WriteComic built.
        Directory.Delete(folder, true);
    }

    void WriteComic(string language, string hint)
    {
        string path = Path.Combine(folder, "Resources", "Comix", "Intro", language);
        Directory.CreateDirectory(path);
        // Pages are named by language and number, e.g. "Default1.png" to "Default3.png". They are
        // empty because tests only check sprite names.
        for (int page = 1; page <= 3; page++) File.WriteAllBytes(Path.Combine(path, language + page + ".png"), new byte[0]);
        File.WriteAllText(Path.Combine(path, "hint.txt"), hint);
    }

    static void Run(params string[] commands)
    {
        // Commands run one after another, and "wait" lets the given number of seconds of game time
        // pass.
        foreach (var command in commands) Program.Execute(command);
    }

    static T Get<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    static GameObject Child(string tile, string path)
    {
        return GameObject.Find(tile).transform.Find(path).gameObject;
    }

    [Fact]
    public void ComicFadesInPagesByKeysAndButtonsAndSkipsToGrow()
    {
        Program.Start("Comix");
        var page = Get<Image>("Page");
        Assert.Equal("Default1", page.sprite.name);
        // A red channel near 0.01 shows the first page starts almost dark and fades in.
        Assert.Equal(0.01f, page.color.r, 3);
        Assert.Equal("Back", Get<Text>("Left Button Text").text);

        Run("key Space");
        Assert.Equal("Default2", page.sprite.name);
        // The right button turns pages like Space does, and on the last page its text becomes
        // "Skip".
        Run("button Right Button", "wait 0.1");
        Assert.Equal("Default3", page.sprite.name);
        Assert.Equal("Skip", Get<Text>("Right Button Text").text);
        Assert.Equal("Previous", Get<Text>("Left Button Text").text);
        // Backspace and the left button each go back one page, 3 to 2 to 1. The 2 second wait lets
        // the fade reach full brightness.
        Run("key Backspace", "button Left Button", "wait 2");
        Assert.Equal("Default1", page.sprite.name);
        Assert.True(page.color.r >= 1.0f);

        // From page 1, two presses reach page 3 and the third leaves the comic for the scene that
        // has "Field".
        Run("key Space", "key Space", "key Space", "wait 0.1");
        Assert.NotNull(GameObject.Find("Field"));
    }

    [Fact]
    public void BackLoadsThePreviousSceneUnlessMovingBackIsBarred()
    {
        // Registers a Menu scene, and finding its one object proves the scene loaded.
        Engine.AddScene("Menu", () => new GameObject("Menu"));
        Program.Start("Comix");
        Get<ComixController.ComixController>("Comix Controller").allowMoveBack = false;
        // With moving back barred, neither Escape nor the left button on the first page brings up
        // "Back Button".
        Run("key Escape", "button Left Button", "wait 0.1");
        Assert.Null(GameObject.Find("Back Button"));
        Assert.NotNull(GameObject.Find("Page"));

        Get<ComixController.ComixController>("Comix Controller").allowMoveBack = true;
        Run("wait 0.1", "button Back Button", "wait 0.1");
        Assert.NotNull(GameObject.Find("Menu"));
    }

    [Fact]
    public void PagesAndHintOfTheSystemLanguageComeBeforeTheDefault()
    {
        // A German comic sits beside Default, and the de-DE culture on Android should pick it.
        WriteComic("German", "Deutscher Hinweis");
        CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
        Application.platform = RuntimePlatform.Android;
        Program.Start("Comix");
        Run("key H");
        Assert.Equal("German1", Get<Image>("Page").sprite.name);
        Assert.Equal("Deutscher Hinweis", Get<Text>("Hint").text);
    }

    [Fact]
    public void HintShowsOnAndroidAndIOSOnly()
    {
        Program.Start("Comix");
        var hint = Get<Text>("Hint");
        Run("key H");
        Assert.False(hint.enabled);

        Application.platform = RuntimePlatform.IPhonePlayer;
        Run("key H");
        Assert.True(hint.enabled);
        Assert.Equal("Default hint", hint.text);
        // The hint hides again within 0.1 seconds.
        Run("wait 0.1");
        Assert.False(hint.enabled);
    }

    [Fact]
    public void SoilTilesPreviewCaptureAndLoseCells()
    {
        var events = new List<string>();
        SoilTileBehaviour.SoilTileEvent onAllowed = () => events.Add("Allowed");
        SoilTileBehaviour.SoilTileEvent onDenied = () => events.Add("Denied");
        SoilTileBehaviour.AllowedToCapture += onAllowed;
        SoilTileBehaviour.DeniedToCapture += onDenied;
        Program.Start("Grow");
        // Giving the cell food 5 makes its tile show the sprite "Food 5" once captured.
        Field.cells[3, 2].SetFood(5);

        // In this scene a click at (1, 0) lands on tile 3 2. The first click only previews with
        // the Allowed marker, and the second captures.
        Run("click 1 0");
        Assert.True(Child("Soil Tile 3 2", "Allowed").activeSelf);
        Run("click 1 0", "wait 0.1");
        Assert.True(Field.cells[3, 2].captured);
        Assert.False(Child("Soil Tile 3 2", "Allowed").activeSelf);
        Assert.True(Child("Soil Tile 3 2", "Sprout").activeSelf);
        Assert.Equal("Food 5", Get<SpriteRenderer>("Soil Tile 3 2").sprite.name);

        // A click at (2, 1.2) lands on tile 4 4, which can't be captured, and a click far away at
        // (9, 9) clears its marker.
        Run("click 2 1.2");
        Assert.True(Child("Soil Tile 4 4", "Denied").activeSelf);
        Run("click 9 9");
        Assert.False(Child("Soil Tile 4 4", "Denied").activeSelf);

        // Freeing the cell in the model alone is enough: after a frame the tile hides the sprout
        // and shows "Lost SFX".
        Field.cells[3, 2].Free();
        Run("wait 0.1");
        Assert.False(Child("Soil Tile 3 2", "Sprout").activeSelf);
        Assert.True(Child("Soil Tile 3 2", "Lost SFX").activeSelf);
        // Handlers are removed before asserting, so a failure doesn't leave them on the static
        // events. The list must hold one entry each: the capturing click doesn't raise Allowed
        // again.
        SoilTileBehaviour.AllowedToCapture -= onAllowed;
        SoilTileBehaviour.DeniedToCapture -= onDenied;
        Assert.Equal(new[] { "Allowed", "Denied" }, events);
    }

    [Fact]
    public void AllowMarkerBobsAndDenyMarkerBlinks()
    {
        Program.Start("Grow");
        Run("click 1 0", "wait 0.05");
        var allow = Child("Soil Tile 3 2", "Allowed/Allow").transform;
        var heights = new HashSet<float>();
        for (int i = 0; i < 10; i++)
        {
            Run("wait 0.05");
            Assert.InRange(allow.position.y, 0, 0.2f);
            heights.Add(allow.position.y);
        }
        // Staying in 0 to 0.2 with more than five distinct heights in ten samples shows bobbing.
        Assert.True(heights.Count > 5);

        Run("click 2 1.2");
        var deny = Child("Soil Tile 4 4", "Denied/Deny").GetComponent<SpriteRenderer>();
        var shown = new HashSet<bool>();
        for (int i = 0; i < 8; i++)
        {
            Run("wait 0.1");
            shown.Add(deny.enabled);
        }
        // Seeing both enabled and disabled across eight samples shows blinking.
        Assert.Equal(2, shown.Count);
    }

    [Fact]
    public void AppInfoFadesAndAnyButtonPressRestoresIt()
    {
        // Console output is captured for the privacy button and restored before the asserts.
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        Program.Start("Grow");
        var version = Get<Text>("VersionInfo");
        var policy = Get<Text>("Text");
        Assert.Equal("v " + Application.version, version.text);

        // After 16 seconds both texts have faded to alpha 0.1.
        Run("wait 16");
        Assert.Equal(0.1f, version.color.a, 2);
        Assert.Equal(0.1f, policy.color.a, 2);
        Run("button PrivacyPolicyButton");
        Console.SetOut(console);
        Assert.Equal(1.0f, version.color.a, 2);
        Assert.Equal(1.0f, policy.color.a, 2);
        Assert.Contains("https://privacy.example/policy", output.ToString());
    }

    [Fact]
    public void DemoLabelBlinksCountsDownAndQuitsAfterDemoTime()
    {
        Program.Start("Grow");
        // The countdown starts at 180 seconds.
        Assert.Equal("180", Get<Text>("RemaningTimeIndicator").text);
        // The label is hidden at 0.7 s and back at 1.2 s, and one second has then been counted.
        Run("wait 0.7");
        Assert.Null(GameObject.Find("DemoLabelText"));
        Run("wait 0.5");
        Assert.NotNull(GameObject.Find("DemoLabelText"));
        Assert.Equal("179", Get<Text>("RemaningTimeIndicator").text);

        // At 179.2 s the game hasn't quit, and at 180.2 s it has.
        Run("wait 178");
        Assert.False(Program.quit);
        Run("wait 1");
        Assert.True(Program.quit);
    }

    [Fact]
    public void RegenerationTextFlashesThenStaysRedAndRestartsWhenReEnabled()
    {
        var red = new Color(1, 0, 0, 1);
        var yellow = new Color(1, 1, 0, 1);
        Program.Start("Grow");
        var text = Get<Text>("Regeneration Text");
        var colors = new HashSet<Color>();
        for (int i = 0; i < 10; i++)
        {
            Run("wait 0.1");
            colors.Add(text.color);
        }
        // Color equality lets the set hold the two flash colors.
        Assert.Equal(new HashSet<Color> { red, yellow }, colors);

        Run("wait 3");
        for (int i = 0; i < 5; i++)
        {
            Run("wait 0.1");
            Assert.Equal(red, text.color);
        }

        // Toggling the object off and on restarts the flashing.
        text.gameObject.SetActive(false);
        text.gameObject.SetActive(true);
        colors.Clear();
        for (int i = 0; i < 10; i++)
        {
            Run("wait 0.1");
            colors.Add(text.color);
        }
        Assert.Contains(yellow, colors);
    }

    [Fact]
    public void FlareTurnsEveryFrame()
    {
        Program.Start("Grow");
        var flare = GameObject.Find("Flare Holder").transform;
        var before = flare.rotation;
        // Any change after one short step passes.
        Run("wait 0.02");
        Assert.NotEqual(before, flare.rotation);
    }
}
