/*
 * Drives the game's scripts through a fresh Scene per test, sending events with Scene.Command in
 * the order play causes them, and checks what the player would see. Timed behaviour is checked by
 * waiting to just short of a deadline and then just past it. Results are read from the hierarchy:
 * which level children are shown or walking, which items show, and the bus's body, pose and
 * camera.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Plays the game's scripts in the scene the example start builds, one job a test.</summary>
public class GameTests
{
    /// <summary>
    /// Names(1, 1, 3) gives Level1_1, Level1_2 and Level1_3.
    /// </summary>
    static string[] Names(int level, int first, int count) => Enumerable.Range(first, count).Select(i => $"Level{level}_{i}").ToArray();

    /// <summary>
    /// Names come out parent by parent in child order, the order the expected arrays use.
    /// </summary>
    static string[] Children(Func<GameObject, bool> test, params GameObject[] parents) =>
        parents.SelectMany(p => Enumerable.Range(0, p.transform.childCount).Select(i => p.transform.GetChild(i).gameObject)).Where(test).Select(c => c.name).ToArray();

    static bool Shown(GameObject o) => o.activeSelf;

    static bool Walking(GameObject o) => o.GetComponent<hoMove>()?.enabled == true;

    /// <summary>
    /// Compared exactly, in the order distance, height, Angle, yRotation.
    /// </summary>
    static void AssertCamera(Scene scene, params float[] values) =>
        Assert.Equal(values, new[] { scene.Camera.distance, scene.Camera.height, scene.Camera.Angle, scene.Camera.yRotation });

    static void AssertParkedAt(Scene scene, GameObject parking)
    {
        Assert.True(scene.Bus.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(parking.transform.position, scene.Bus.transform.position);
        Assert.Equal(parking.transform.rotation, scene.Bus.transform.rotation);
        // These are the parked view; the driving view the Scene starts with is 13.4, -0.5, 24.6,
        // 0.
        AssertCamera(scene, 20.1f, 1.0f, 24.7f, -161.9f);
    }

    [Fact]
    public void WarningShowsForFourSeconds()
    {
        var scene = new Scene(1, 0);
        scene.Command("enter Warning");
        Assert.Equal("If you want to go into the water better transform into robot OR your bus will drown !", scene.InsText.text);
        // At 3.5 seconds the warning is still up; at 4.0 it is gone.
        scene.Command("wait 3.5");
        Assert.True(scene.InsText.gameObject.activeSelf);
        scene.Command("wait 0.5");
        Assert.False(scene.InsText.gameObject.activeSelf);
    }

    [Theory, InlineData(1), InlineData(2), InlineData(3), InlineData(4), InlineData(5), InlineData(6), InlineData(7), InlineData(8), InlineData(9), InlineData(10)]
    public void PickupParksTheBusAndStartsOnlyTheLevelsPassengers(int level)
    {
        var scene = new Scene(level, 0);
        // Looked up before entering, because Find skips inactive objects and the parking is
        // expected to be deactivated.
        var parking = GameObject.Find("Parking1");
        scene.Command("enter Parking1");
        AssertParkedAt(scene, parking);
        Assert.False(parking.activeSelf);
        Assert.False(parking.transform.parent.gameObject.GetComponent<MapMarker>().isActive);
        // Across all ten levels only this level's movers may walk, for example Level4_1 to
        // Level4_4 for level 4.
        Assert.Equal(Names(level, 1, Scene.Movers(level)), Children(Walking, scene.Levels));
    }

    [Theory, InlineData(1), InlineData(2), InlineData(3), InlineData(4), InlineData(5), InlineData(6), InlineData(7), InlineData(8), InlineData(9), InlineData(10)]
    public void BoardingEndsAfterSevenSecondsWithTheLevelsItemAndInstruction(int level)
    {
        var scene = new Scene(level, 0);
        // Snapshot taken before play, so Except below yields only what became visible.
        var shown = Children(Shown, scene.Levels);
        scene.Command("enter Parking1");
        scene.Command("wait 6.5");
        Assert.True(scene.Bus.GetComponent<Rigidbody>().isKinematic);
        scene.Command("wait 0.5");
        Assert.False(scene.Bus.GetComponent<Rigidbody>().isKinematic);
        AssertCamera(scene, 13.4f, -0.5f, 24.6f, 0.0f);
        // Only child movers+2 appears, Level1_5 for level 1.
        Assert.Equal(Names(level, Scene.Movers(level) + 2, 1), Children(Shown, scene.Levels).Except(shown));
        // The items are at index level minus one: InBus0 and InRobot0 for level 1.
        Assert.Equal(new[] { "InBus" + (level - 1), "InRobot" + (level - 1) }, Children(Shown, scene.InBus, scene.InRobot));
        Assert.Contains("drop", scene.InsText.text);
        scene.Command("wait 7");
        Assert.False(scene.InsText.gameObject.activeSelf);
    }

    [Theory, InlineData(1), InlineData(2), InlineData(3), InlineData(4), InlineData(5), InlineData(6), InlineData(7), InlineData(8), InlineData(9), InlineData(10)]
    public void DropOffShowsAndCountsTheLevelsPassengers(int level)
    {
        // Starting from 10 makes the added count visible: 13 for level 1, 14 for level 4.
        var scene = new Scene(level, 10);
        var shown = Children(Shown, scene.Levels);
        var parking = GameObject.Find("Parking2");
        scene.Command("enter Parking2");
        // Children from movers+3 onward appear, Level1_6 to Level1_8 for level 1.
        Assert.Equal(Names(level, Scene.Movers(level) + 3, Scene.Movers(level)), Children(Shown, scene.Levels).Except(shown));
        Assert.Equal(10 + Scene.Movers(level), PlayerPrefs.GetInt("Passengers"));
        AssertParkedAt(scene, parking);
        // Here the whole parking point must go, whereas the pickup test checks only the parking
        // and the marker's flag.
        Assert.False(parking.transform.parent.gameObject.activeSelf);
        Assert.Equal("Good Job Driver !", scene.InsText.text);
    }

    [Fact]
    public void LevelCompletesThreeSecondsAfterDropOff()
    {
        var scene = new Scene(4, 0);
        scene.Command("enter Parking2");
        // Not complete at 2.5 seconds, complete at 3.0, with the instruction still up.
        scene.Command("wait 2.5");
        Assert.False(scene.Panel.activeSelf);
        scene.Command("wait 0.5");
        Assert.True(scene.Panel.activeSelf);
        Assert.True(scene.InsText.gameObject.activeSelf);
    }

    [Fact]
    public void JoystickPlaysTheGaitForTheSurface()
    {
        var scene = new Scene(1, 0);
        string Play(string command)
        {
            scene.Command(command);
            return scene.Robot.GetComponent<Animator>().state;
        }
        // The robot must first learn its surface from a hit.
        Play("hit Ground");
        // Expected gaits: backward 0.3 and sideways 1 walk, forward 0.5 runs, and release idles.
        Assert.Equal("walk", Play("move Move_Turn_JoyStick 0 -0.3"));
        Assert.Equal("run", Play("move Move_Turn_JoyStick 0 0.5"));
        Assert.Equal("walk", Play("move Move_Turn_JoyStick 1 0"));
        Assert.Equal("idle", Play("release Move_Turn_JoyStick"));
        Play("hit Water");
        Assert.Equal("Swim", Play("move Move_Turn_JoyStick 0 0.3"));
        Assert.Equal("Swim", Play("release Move_Turn_JoyStick"));
    }

    [Fact]
    public void JoystickHandlersAreRemovedWhenTheRobotIsDisabledOrDestroyed()
    {
        var scene = new Scene(1, 0);
        var animator = scene.Robot.GetComponent<Animator>();
        scene.Command("hit Ground");
        // Disabling the robot must detach its handler, so the move leaves the state unset.
        // Reenabling must attach it again.
        scene.Robot.SetActive(false);
        scene.Command("move Move_Turn_JoyStick 0 0.3");
        Assert.Null(animator.state);
        scene.Robot.SetActive(true);
        scene.Command("move Move_Turn_JoyStick 0 0.3");
        Assert.Equal("walk", animator.state);
        // OnDestroy is sent as a message here; afterwards release must leave the gait at walk.
        scene.Robot.SendMessage("OnDestroy");
        scene.Command("release Move_Turn_JoyStick");
        Assert.Equal("walk", animator.state);
    }

    [Fact]
    public void RobotTellsWaterFromOtherSurfacesAndLogsItEachFrame()
    {
        var scene = new Scene(1, 0);
        var log = new StringWriter();
        var console = Console.Error;
        // Debug.Log writes to standard error, so it is captured here and restored before
        // asserting.
        Console.SetError(log);
        scene.Command("hit Water");
        Assert.True(PlayerRobotController.isWater);
        scene.Command("wait 2");
        scene.Command("hit Ground");
        Assert.False(PlayerRobotController.isWater);
        scene.Command("wait 1");
        Console.SetError(console);
        // Exactly three lines are expected: 'wait 2' runs two one-second frames over water and
        // 'wait 1' one over ground, so a hit by itself must log nothing.
        Assert.Equal(new[] { "isWAter ==== >>  True", "isWAter ==== >>  True", "isWAter ==== >>  False" }, log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void LevelOutsideOneToTenRunsOnlyTheSharedSteps()
    {
        // Level 0 selects no level objects, and the 5 passengers show that the count stays
        // unchanged.
        var scene = new Scene(0, 5);
        var shown = Children(Shown, scene.Levels);
        var parking = GameObject.Find("Parking1");
        scene.Command("enter Parking1");
        AssertParkedAt(scene, parking);
        Assert.Empty(Children(Walking, scene.Levels));
        // Boarding still ends by 7 seconds, with no item or instruction shown.
        scene.Command("wait 7");
        Assert.False(scene.Bus.GetComponent<Rigidbody>().isKinematic);
        AssertCamera(scene, 13.4f, -0.5f, 24.6f, 0.0f);
        Assert.Empty(Children(Shown, scene.InBus, scene.InRobot));
        Assert.False(scene.InsText.gameObject.activeSelf);
        scene.Command("enter Parking2");
        Assert.Equal(5, PlayerPrefs.GetInt("Passengers"));
        Assert.Equal(shown, Children(Shown, scene.Levels));
        Assert.Equal("Good Job Driver !", scene.InsText.text);
        scene.Command("wait 3");
        Assert.True(scene.Panel.activeSelf);
    }
}
