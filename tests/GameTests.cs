/*
 * Drives the game's menu and scenes through text commands passed to Program.Run, then checks scene
 * objects, input state and player prefs against expected values. Each test begins from a freshly
 * started program, and most call Play first to load the Game scene. Helpers turn the view by
 * holding a mouse axis for a timed wait, find components including inactive ones, and read
 * visibility and animator flags. Turns add up, so later clicks depend on the exact sequence of
 * turns before them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Drives the example's own scenes with typed commands, one short test a job.</summary>
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so the axes are cleared and the program restarted
    /// before every test. This keeps held axis values from leaking between tests.
    /// </summary>
    public GameTests()
    {
        Input.axes.Clear();
        Program.Start();
    }

    /// <summary>
    /// The commands run in the order given.
    /// </summary>
    static void Run(params string[] commands) => Array.ForEach(commands, Program.Run);

    static void Play() => Run("call Menu StartScene Game");

    /// <summary>The axis at ±0.5 turns one degree a frame; a negative Mouse Y looks down.</summary>
    static void Turn(string axis, int degrees) => Run($"axis {axis} {Math.Sign(degrees) * 0.5}", $"wait {Math.Abs(degrees) / 50.0}", $"axis {axis} 0");

    /// <summary>
    /// Inactive objects are included. If none exist, indexing throws.
    /// </summary>
    static T One<T>() where T : Component => Object.FindObjectsOfType<T>(true)[0];

    /// <summary>
    /// Throws if no transform has that name. Only the object's own active flag is read, not its
    /// parents'.
    /// </summary>
    static bool Shown(string name) => Object.FindObjectsOfType<Transform>(true).First(t => t.name == name).gameObject.activeSelf;

    static bool Open(DoorOpener door) => door.doorRotator.GetComponent<Animator>().GetBool("Open");

    [Fact]
    public void MenuSetsVolumeAndQuality()
    {
        var menu = One<MenuManager>();
        Run("call Volume value 0.5", "call Low isOn true", "call High isOn true");
        menu.audioMixer.GetFloat("MasterVolume", out var volume);
        // -6.02 dB is 20·log10(0.5), the level for a slider value of 0.5.
        Assert.Equal(-6.02, volume, 0.01);
        // Turning Low then High on leaves only High set, with quality level 5 and that level
        // saved.
        Assert.Equal((5, 5, false, false, true), (QualitySettings.GetQualityLevel(), PlayerPrefs.GetInt("QualitySettingPreference"), menu.low.isOn, menu.medium.isOn, menu.high.isOn));
        Run("call Menu SetQuality 6");
        // The saved preference follows the requested 6 while the active level stays at 5.
        Assert.Equal((5, 6), (QualitySettings.GetQualityLevel(), PlayerPrefs.GetInt("QualitySettingPreference")));
    }

    [Fact]
    public void MenuHighlightsAndPlays()
    {
        Run("hover Play");
        Assert.True(Shown("Hover"));
        Run("leave Play");
        Assert.False(Shown("Hover"));
        Play();
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void GameStartsWithMessageLockedCursorAndKeysAtTheirSpots()
    {
        Play();
        var keys = One<KeyManager>();
        var spots = new[] { keys._1keyPos, keys._2keyPos, keys._3keyPos };
        var placed = Object.FindObjectsOfType<Key>();
        Assert.Equal(3, placed.Length);
        Assert.All(placed, k => Assert.Contains(k.transform.parent.gameObject, spots[k.keyIndex - 1]));
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        var start = Object.FindObjectsOfType<CanvasGroup>(true).First(c => c.name == "startUI");
        Assert.True(start.gameObject.activeSelf);
        // The start message is gone after 9.1 seconds, and its alpha reads 1 afterwards.
        Run("wait 9.1");
        Assert.False(start.gameObject.activeSelf);
        Assert.Equal(1, start.alpha);
    }

    [Fact]
    public void WalkingAndLooking()
    {
        Play();
        var look = One<MouseLook>();
        Run("axis Vertical 1", "wait 0.5", "axis Vertical 0");
        // Half a second forward moves the body from z 0 to z 6, so the expected speed is 12 units
        // a second.
        Assert.Equal("(0.00, 1.00, 6.00)", look.playerBody.position.ToString());
        Turn("Mouse X", 90);
        // A 120 degree downward turn must stop at 90, which the pitch check below expects.
        Turn("Mouse Y", -120);
        Assert.Equal(90, look.playerBody.localEulerAngles.y, 0.01);
        Assert.Equal(90, look.transform.localEulerAngles.x, 0.01);
    }

    [Fact]
    public void KeysOpenOnlyTheirOwnDoors()
    {
        Play();
        var doors = Object.FindObjectsOfType<DoorOpener>();
        // Facing 90 degrees right, the click shows the missing-key message. The 5.1 second wait
        // lets it hide before turning back to the key.
        Turn("Mouse X", 90);
        Run("click");
        Assert.True(Shown("missingKeyUI"));
        Run("wait 5.1");
        Turn("Mouse X", -90);
        Run("click");
        Assert.False(Object.FindObjectsOfType<Key>(true).Single(k => k.keyIndex == 1).gameObject.activeSelf);
        Assert.True(Shown("orangeKeyUI") && Shown("orangeKey"));
        Turn("Mouse X", -90);
        Run("click");
        Assert.True(Shown("missingKeyUI"));
        Assert.False(Open(doors[2]));
        // From -90, a 180 degree turn faces +90 again, now holding the key that opens doors[0].
        Turn("Mouse X", 180);
        Run("click");
        Assert.True(Open(doors[0]) && Shown("orangeDoorUI"));
    }

    [Fact]
    public void DrawerOpensOnFirstClickAndBoxIsPushedAlongTheView()
    {
        Play();
        var drawer = One<Drawer>().GetComponent<Animator>();
        Turn("Mouse X", 90);
        // Looking 90 right and 45 down aims the click at the drawer. A second click closes it.
        Turn("Mouse Y", -45);
        Run("click");
        Assert.True(drawer.GetBool("isOpen"));
        Run("click");
        Assert.False(drawer.GetBool("isOpen"));
        Turn("Mouse X", 180);
        Run("click");
        // The box's velocity must match ten times the camera's forward vector, within 0.001.
        Assert.True((One<Rigidbody>().velocity - Camera.main.transform.forward * 10).magnitude < 0.001);
    }

    [Fact]
    public void EscapePausesPlayAndSensitivityKeysWorkUntilEscapeResumes()
    {
        Play();
        var look = One<MouseLook>();
        var pauseCanvas = Object.FindObjectsOfType<CanvasGroup>().First(c => c.name == "pauseCanvas");
        // All these inputs arrive while paused. Only the keypad keys take effect, leaving
        // sensitivity at 125.
        Run("key Escape", "key KeypadPlus", "key KeypadPlus", "key KeypadMinus", "axis Vertical 1", "axis Mouse X 1", "click", "wait 0.2");
        Assert.Equal((CursorLockMode.None, 1f, 125f), (Cursor.lockState, pauseCanvas.alpha, look.mouseSensitivity));
        Assert.Equal("(0.00, 1.00, 0.00)", look.playerBody.position.ToString());
        Assert.Equal(0, look.playerBody.localEulerAngles.y);
        Assert.False(Shown("orangeKeyUI"));
        Run("axis Vertical 0", "axis Mouse X 0", "key Escape");
        Assert.Equal((CursorLockMode.Locked, 0f, false), (Cursor.lockState, pauseCanvas.alpha, global::Main._instance.pause));
    }

    [Fact]
    public void ExitShowsTheEndMessageOnce()
    {
        Play();
        Run("axis Vertical 1", "wait 1", "axis Vertical 0");
        Assert.True(Shown("endUI"));
        // After the message hides, backing out and walking in again must not show it a second
        // time.
        Run("wait 5.1", "axis Vertical -1", "wait 1", "axis Vertical 1", "wait 1");
        Assert.False(Shown("endUI"));
    }

    [Fact]
    public void ClockFpsAndSpinnerFollowTimeAndFrames()
    {
        Play();
        Run("wait 1.1");
        var clock = One<ClockBehavior>();
        var now = DateTime.Now;
        // At 3:30, for example, the minute pointer is at 90 + 180 = 270 and the hour pointer at 90
        // + 105 = 195, each checked to within one degree.
        Assert.Equal((90 + 360 * (now.Minute + now.Second / 60.0) / 60) % 360, clock.MinutePointer.transform.localEulerAngles.z, 1.0);
        Assert.Equal((90 + 360 * (now.Hour + now.Minute / 60.0) / 12) % 360, clock.HourPointer.transform.localEulerAngles.z, 1.0);
        Assert.Equal("50 fps", GUI.labels.Single());
        var spinner = One<Rotate>().transform;
        var yaw = spinner.localEulerAngles.y;
        Run("wait 0.02");
        // One 0.02 second frame turns the spinner by one degree.
        Assert.Equal(yaw + 1, spinner.localEulerAngles.y, 0.01);
    }

    [Fact]
    public void MessageShownAgainWhileShowingStaysVisible()
    {
        Play();
        Turn("Mouse X", 90);
        // A second click while the message is still showing must leave it visible.
        Run("click", "click");
        Assert.True(Shown("missingKeyUI"));
    }

    [Fact]
    public void KeyAlreadyHeldIsNotAddedTwice()
    {
        Play();
        var player = One<PlayerInteraction>();
        // Facing ahead at the start, this click picks up key 1. Adding it again directly must
        // leave one entry in the private list.
        Run("click");
        player.AddKeyToList(Object.FindObjectsOfType<Key>(true).Single(k => k.keyIndex == 1));
        var held = (List<Key>)typeof(PlayerInteraction).GetField("keyList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(player);
        Assert.Single(held);
    }
}
