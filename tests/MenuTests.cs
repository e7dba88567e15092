/*
 * Tests for the main menu, end screen, orbiting menu prop and the Map extension. Each test loads
 * its scene through the Game helpers, calls the component methods that buttons would call, and
 * checks the resulting objects. Game.Frames advances the scene where a change needs a frame, such
 * as a scene load or movement. The volume test changes static AudioOptions maxima, so it sets them
 * back in a finally block to keep them from leaking into other tests.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests
{
    /// <summary>
    /// Flags come out in the fixed order Main, Options, Credits, HowTo, back, so
    /// {false,false,true,false,true} means only Credits and the back button are active.
    /// </summary>
    static bool[] Shown(MainMenuManager menu) => new[] { menu.Main, menu.Options, menu.Credits, menu.HowTo, menu.back }.Select(o => o.activeSelf).ToArray();

    [Fact]
    public void OnePanelIsShownAtATimeWithTheBackButtonOffMain()
    {
        Game.Load("MainMenu");
        var menu = Game.Find<MainMenuManager>();
        menu.OnCredits();
        Assert.Equal(new[] { false, false, true, false, true }, Shown(menu));
        // After Credits opens, the four menu buttons are expected at y = -155 and Play at x =
        // -300.
        Assert.All(new[] { menu.playbutton, menu.creditsbutton, menu.howtobutton, menu.optionsbutton }, b => Assert.Equal(-155, b.transform.localPosition.y));
        Assert.Equal(-300, menu.playbutton.transform.localPosition.x);
        menu.OnHowTo();
        Assert.Equal(new[] { false, false, false, true, true }, Shown(menu));
        menu.OnMain();
        Assert.Equal(new[] { true, false, false, false, false }, Shown(menu));
        // On the main panel the back button is inactive, yet it is still expected at y = -155.
        Assert.Equal(-155, menu.back.transform.localPosition.y);
    }

    [Fact]
    public void VolumesAreStoredShownAgainAndPlayedInTheHouse()
    {
        try
        {
            Game.Load("MainMenu");
            var menu = Game.Find<MainMenuManager>();
            var sliders = new[] { menu.MusicValue, menu.ScreamValue, menu.FootstepValue, menu.FXValue }.Select(o => o.GetComponent<Slider>()).ToArray();
            var setters = new Action[] { menu.setMusic, menu.setScream, menu.setFoot, menu.setFX };
            for (int i = 0; i < 4; i++)
            {
                // Slider i gets 0.125·(i+1), so values 0.125, 0.25, 0.375 and 0.5. Each slider is
                // zeroed after its setter runs, so the check after OnOptions can only pass if the
                // stored values are written back into the sliders.
                sliders[i].value = 0.125f * (i + 1);
                setters[i]();
                sliders[i].value = 0;
            }
            menu.OnOptions();
            Assert.Equal(new[] { 0.125f, 0.25f, 0.375f, 0.5f }, sliders.Select(s => s.value));

            var master = Game.House();
            // Single requires exactly one playing AudioSource on the house's master object.
            var music = Object.FindObjectsOfType<AudioSource>().Single(s => s.gameObject == master.gameObject && s.isPlaying);
            Assert.Equal(0.125f, music.volume);
            // The ghost's volume must fall between 0.1875 (0.75 × the 0.25 scream setting) and
            // 0.25.
            Assert.InRange(Game.Find<GhostAI>().GetComponent<AudioSource>().volume, 0.25f * 0.75f, 0.25f);
            Assert.Equal(0.5f, Game.Find<AudioOptions>().getFX());
        }
        finally
        {
            AudioOptions.maxMusicVolume = AudioOptions.maxScreamVolume = AudioOptions.maxFootVolume = AudioOptions.maxFXVolume = 1;
        }
    }

    [Fact]
    public void PlayLoadsTheHouseAndQuitEndsTheGame()
    {
        Game.Load("MainMenu");
        var menu = Game.Find<MainMenuManager>();
        menu.OnPlay();
        // One frame lets the scene load finish before the lookups.
        Game.Frames(1);
        Assert.NotNull(Game.Find<DoorManager_v2>());
        Assert.Null(Game.Find<MainMenuManager>());

        bool quit = false;
        Action onQuit = () => quit = true;
        // The handler is attached only around Onquit and removed before the assert, so it cannot
        // fire in later tests.
        Application.quitting += onQuit;
        menu.Onquit();
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void TheEndScreenSaysTheDaysAndItsButtonLoadsTheMenu()
    {
        Game.Load("MainMenu");
        // Days are set before End loads, so the text check needs this AudioOptions and its count
        // to still be there after the scene change.
        Game.Find<AudioOptions>().days = 5;
        Game.Load("End");
        var end = Game.Find<EndSc>();
        Assert.Equal("It took you 5 days.", end.GetComponent<TMP_Text>().text);
        end.MainMenu();
        Game.Frames(1);
        Assert.NotNull(Game.Find<MainMenuManager>());
    }

    [Fact]
    public void OrbitCirclesItsTargetFacingTheCamera()
    {
        Game.Load("MainMenu");
        var orbit = Game.Find<Orbit>();
        Vector3 start = orbit.transform.position;
        float radius = Vector3.Distance(start, orbit.target.transform.position);
        Game.Frames(10);
        // The prop must move more than one unit in ten frames. It must keep its starting radius to
        // three decimals and face the camera within 0.1°.
        Assert.True(Vector3.Distance(start, orbit.transform.position) > 1);
        Assert.Equal(radius, Vector3.Distance(orbit.transform.position, orbit.target.transform.position), 3);
        Assert.True(Vector3.Angle(orbit.transform.forward, Camera.main.transform.position - orbit.transform.position) < 0.1f);
    }

    [Fact]
    public void MapRemapsAValueFromOneRangeToAnother()
    {
        // 2 is halfway from 1 to 3, so 10 + 0.5 × (20 − 10) = 15.
        Assert.Equal(15f, 2f.Map(1, 3, 10, 20));
    }
}
