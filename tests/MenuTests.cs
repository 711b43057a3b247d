/*
 * Checks the boot scene, the menu and its settings panel. Tests load levels by index, step frames,
 * and click or message menu objects, then read PlayerPrefs, the loaded level, ad calls, drawn
 * labels and component values. A destroyed Unity object compares false, so Assert.False on a
 * component shows that a reload or level change destroyed it. The online check uses real
 * addresses: a loopback port that was opened and then closed refuses connections, while
 * Program.ServePage supplies one that answers.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Example;
using static Example.Levels;
using UnityEngine;
using Xunit;

public class MenuTests : World
{
    /// <summary>
    /// Loads the menu, level 1, and runs a frame so the settings panel has started before it is
    /// found.
    /// </summary>
    static SetSettings OpenSettings()
    {
        Application.LoadLevel(1);
        Host.Frame();
        return Find<SetSettings>();
    }

    [Fact]
    public void Boot_loads_the_menu_and_the_music_lasts_until_a_level_above_its_own()
    {
        // Booting level 0 ends with the menu loaded after one frame.
        Application.LoadLevel(0);
        Host.Frame();
        Assert.Equal(1, Application.loadedLevel);
        MusicChanger music = Find<MusicChanger>();
        Host.Frame();
        // The music object is still alive in the menu and is destroyed once level 2 loads.
        Assert.True(music);
        Application.LoadLevel(2);
        Host.Frame();
        Assert.False(music);
    }

    [Fact]
    public void Online_check_stores_True_from_an_answering_address_and_False_from_a_closed_one()
    {
        // Port 0 asks the system for a free port; reading it and then stopping the listener leaves
        // an address where nothing answers.
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        Levels.onlineAddress = $"http://127.0.0.1:{((IPEndPoint) closed.LocalEndpoint).Port}/";
        closed.Stop();
        Application.LoadLevel(0);
        // The result is read straight after LoadLevel with no frame, stored as the string "False"
        // or "True".
        Assert.Equal("False", PlayerPrefs.GetString("isOnline"));
        Levels.onlineAddress = Program.ServePage();
        Application.LoadLevel(0);
        Assert.Equal("True", PlayerPrefs.GetString("isOnline"));
    }

    [Fact]
    public void Start_up_asks_the_ad_SDK_for_a_top_banner_shows_an_ad_and_loads_another()
    {
        Application.LoadLevel(0);
        Host.Frame();
        // The ad wrapper records each call in order: a top banner, one shown ad, then one more
        // loaded.
        Assert.Equal(new[] { "addBanner AUTOMATIC TOP", "showAd", "loadAd" }, StartApp.StartAppWrapper.asked);
    }

    [Fact]
    public void A_tap_on_a_mode_button_leaves_exactly_its_mode_True()
    {
        Application.LoadLevel(1);
        string[] modes = { "isDrag", "isPursuit", "isRace", "isDrift" };
        // The click order differs from the key order, so each click must clear the previously set
        // mode. The mode's name after "is" gives its key.
        foreach (TypeSwitch.raceType mode in new[] { TypeSwitch.raceType.Race, TypeSwitch.raceType.Drift, TypeSwitch.raceType.Drag, TypeSwitch.raceType.Pursuit })
        {
            Find<TypeSwitch>(button => button.myRaceType == mode).gameObject.SendMessage("OnClick");
            Assert.Equal(new[] { "is" + mode }, modes.Where(key => PlayerPrefs.GetString(key) == "True"));
        }
    }

    [Fact]
    public void Settings_panel_loads_on_a_first_run_stores_the_volume_and_quits_by_reloading()
    {
        SetSettings settings = OpenSettings();
        Assert.Empty(Host.Log);
        // On a first run, the quality list is the engine's quality names, the selection starts at
        // "Fastest", and nothing is logged.
        Assert.Equal(QualitySettings.names, settings.quality.items);
        Assert.Equal("Fastest", settings.quality.value);
        settings.volume.value = 0.4f;
        settings.SetVolume();
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("Volume"));
        // Quitting destroys this panel and reloads the menu, which brings up a new panel.
        settings.QuitGame();
        Assert.False(settings);
        Assert.True(Find<SetSettings>());
    }

    [Fact]
    public void Saving_stores_control_mode_smart_cars_damage_and_volume_then_reloads_the_menu()
    {
        SetSettings settings = OpenSettings();
        // "Direksiyon" is stored as control 2, and DAMAGE is stored as "False" because it was
        // never turned on.
        settings.control.value = "Direksiyon";
        settings.smartCar.value = true;
        settings.volume.value = 0.7f;
        settings.SaveSetting();
        Assert.Equal((2, "True", "False", 0.7f), (PlayerPrefs.GetInt("_control"), PlayerPrefs.GetString("smartCar"), PlayerPrefs.GetString("DAMAGE"), PlayerPrefs.GetFloat("Volume")));
        // Saving without a quality change reloads the menu, so this panel is gone and the new one
        // must show the saved values. Saving again keeps the volume at 0.7.
        Assert.False(settings);
        Host.Frame();
        SetSettings reloaded = Find<SetSettings>();
        Assert.Equal(("Direksiyon", true, 0.7f), (reloaded.control.value, reloaded.smartCar.value, reloaded.volume.value));
        reloaded.SaveSetting();
        Assert.Equal(0.7f, PlayerPrefs.GetFloat("Volume"));
    }

    [Fact]
    public void A_quality_pick_is_stored_and_warned_about_instead_of_reloading()
    {
        SetSettings settings = OpenSettings();
        // SwitchValue is called before the picks. A changed quality is stored, but the panel stays
        // open, showing the warning and hiding the UI root.
        settings.SwitchValue();
        settings.quality.value = "Fantastic";
        settings.SaveSetting();
        Assert.True(settings);
        Assert.Equal("Fantastic", PlayerPrefs.GetString("Quality"));
        Assert.Equal((1f, 0f), (settings.warningPanel.alpha, settings._uiroot.alpha));
        settings.SaveQuality();
        // SaveQuality is expected to apply quality level 5.
        Assert.Equal(5, QualitySettings.GetQualityLevel());
        // HideWarning puts the picker back to the stored "Fantastic", dropping the unsaved "Fast".
        settings.quality.value = "Fast";
        settings.HideWarning();
        Assert.Equal((0f, 1f, "Fantastic"), (settings.warningPanel.alpha, settings._uiroot.alpha, settings.quality.value));
    }

    [Fact]
    public void An_unlisted_control_label_keeps_the_previous_number()
    {
        SetSettings settings = OpenSettings();
        settings.SwitchValue();
        // "Sensor" stores control 1. "Joystick" has no number, so _control stays 1 while the label
        // is still saved.
        settings.control.value = "Sensor";
        settings.SaveSetting();
        settings.control.value = "Joystick";
        settings.SaveSetting();
        Assert.Equal((1, "Joystick"), (PlayerPrefs.GetInt("_control"), PlayerPrefs.GetString("control")));
    }

    [Fact]
    public void Spoiler_colour_restores_the_slider_paints_the_car_and_stores_the_value()
    {
        // A stored 0.5 is restored to the slider and paints green. Moving the slider to 1 paints
        // blue on the next frame, and only SetColor stores the new value.
        PlayerPrefs.SetFloat("SpoilerColor", 0.5f);
        Application.LoadLevel(1);
        Host.Frame();
        SpoilerColorSlider spoiler = Find<SpoilerColorSlider>();
        Assert.Equal(0.5f, spoiler.sliderValue.value);
        Assert.Equal(Color.green, spoiler.carMat.GetColor("_Color"));
        spoiler.sliderValue.value = 1;
        Host.Frame();
        Assert.Equal(Color.blue, spoiler.carMat.GetColor("_Color"));
        spoiler.SetColor();
        Assert.Equal(1f, PlayerPrefs.GetFloat("SpoilerColor"));
    }

    [Fact]
    public void Neon_restores_its_slider_and_keeps_every_neon_light_off()
    {
        PlayerPrefs.SetFloat("NeonColor", 0.3f);
        // One NEON object exists before the first frame and one is added after it, so both being
        // off shows the script switches neon lights off on later frames too.
        GameObject first = Levels.Make("Neon", null, "NEON");
        NeonColor neon = Levels.Make("Neon menu").AddComponent<NeonColor>();
        neon.neonSlider = neon.gameObject.AddComponent<UISlider>();
        Host.Frame();
        GameObject added = Levels.Make("Neon 2", null, "NEON");
        Host.Frame();
        Assert.Equal((0.3f, false, false), (neon.neonSlider.value, first.activeSelf, added.activeSelf));
    }

    [Fact]
    public void The_car_sprite_comes_from_the_games_resources_by_object_name()
    {
        Application.LoadLevel(1);
        Host.Frame();
        Assert.Equal("Car_01", Find<UnityEngine.UI.Image>().sprite.name);
    }

    [Fact]
    public void A_camera_without_a_depth_texture_gets_one()
    {
        Camera camera = Levels.Make("Camera").AddComponent<EnableCameraDepthInForward>().GetComponent<Camera>();
        Host.Frame();
        Assert.Equal(DepthTextureMode.Depth, camera.depthTextureMode);
    }

    [Fact]
    public void The_speed_gauge_shows_the_cars_maxDrive_over_100()
    {
        // 60 over 100 gives the 0.6 slider value.
        Levels.Car("Car", false, Vector3.zero).maxDrive = 60;
        SpeedSlider gauge = Levels.Make("Gauge").AddComponent<SpeedSlider>();
        gauge.speedSlider = gauge.gameObject.AddComponent<UISlider>();
        Host.Frame();
        Assert.Equal(0.6f, gauge.speedSlider.value);
    }

    [Fact]
    public void Music_plays_a_track_follows_the_stored_volume_and_names_it_for_ten_seconds()
    {
        // Frames last 1 s here. The stored volume of 0.3 must reach the source, and the "Music: "
        // label must be drawn and then gone after ten more one-second frames.
        PlayerPrefs.SetFloat("Volume", 0.3f);
        Application.LoadLevel(0);
        Host.FrameTime(1);
        Host.Frame();
        MusicChanger music = Find<MusicChanger>();
        Assert.True(music.source.isPlaying);
        Assert.Contains(music.source.clip, music.audioC);
        Assert.Equal(0.3f, music.source.volume);
        Assert.Contains(Host.Drawn, drawn => drawn.what == "Music: " + music.source.clip.name);
        Host.Frame(10);
        Assert.DoesNotContain(Host.Drawn, drawn => drawn.what.StartsWith("Music"));
    }
}
