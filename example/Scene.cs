// The host's part that Unity plays in the game: builds the scene the scripts expect and delivers
// the events a player causes. The example start and the tests both use it.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The constructor clears the host's shared object list, so only one Scene is live at a time and an
/// older one's objects are no longer found or updated.
/// </summary>
public class Scene
{
    public readonly GameObject Bus, Panel, Robot, InBus, InRobot;
    public readonly GameObject[] Levels = new GameObject[10];
    public readonly VehicleCamera Camera;
    public readonly Text InsText;
    public readonly int Level;

    /// <summary>Stores the level number and passengers, as the menu and earlier play do, then loads the scene.</summary>
    public Scene(int level, int passengers)
    {
        Level = level;
        // These are written before the zero-length frame at the end, where every enabled
        // behaviour's Start runs, so a script that reads them there finds this level and count.
        PlayerPrefs.SetInt("LevelNo", level);
        PlayerPrefs.SetInt("Passengers", passengers);
        // Clears the objects, pending coroutines and time left by an earlier Scene. PlayerPrefs
        // survive this, so both keys are always written above.
        Host.Reset();

        Camera = Make("Main Camera", "MainCamera").AddComponent<VehicleCamera>();
        // These three values, with yRotation left at 0, are the driving view the tests expect back
        // once boarding ends.
        Camera.distance = 13.4f;
        Camera.height = -0.5f;
        Camera.Angle = 24.6f;

        var gpc = Make("GameController", "GameController").AddComponent<GamePlayController>();
        gpc.LevelCompletePanel = Panel = Make("LevelCompletePanel", parent: gpc.gameObject, active: false);
        var gpcui = Make("GameControllerUI", "GameControllerUI").AddComponent<GamePlayUIController>();
        gpcui.InsText = InsText = Make("InsText", parent: gpcui.gameObject, active: false).AddComponent<Text>();

        // The Collider is what 'enter Warning' hands to the bus as the trigger.
        Make("Warning", "Warning").AddComponent<Collider>();
        for (int p = 1; p <= 2; p++)
        {
            var point = Make("ParkingPoint" + p);
            point.AddComponent<MapMarker>();
            var parking = Make("Parking" + p, parent: point);
            parking.AddComponent<Collider>();
            // Each spot gets its own pose: spot 1 at (40,0,25), spot 2 at (80,0,50) with w
            // doubled. A parked bus's copied pose then shows which spot it used.
            parking.transform.position = new Vector3(40 * p, 0, 25 * p);
            parking.transform.rotation = new Quaternion(0, 0.7071068f, 0, 0.7071068f * p);
        }

        // Child 0, the movers, one more, the child shown after boarding, then the drop-off passengers.
        for (int l = 1; l <= 10; l++)
        {
            Levels[l - 1] = Make("Level" + l);
            int movers = Movers(l);
            // Level 1 has 3 movers and so 9 children: 0 to 4 start active and 1 to 3 get hoMove.
            // Level 4 has 11 children, with 0 to 5 active.
            for (int c = 0; c < 2 * movers + 3; c++)
            {
                var child = Make($"Level{l}_{c}", parent: Levels[l - 1], active: c <= movers + 1);
                // Walkers start switched off, so nothing walks until a pickup enables them.
                if (c >= 1 && c <= movers) child.AddComponent<hoMove>().enabled = false;
            }
        }
        InBus = Make("InBusObjcts");
        InRobot = Make("InRobotObjcts");
        for (int i = 0; i < 10; i++)
        {
            Make("InBus" + i, parent: InBus, active: false);
            Make("InRobot" + i, parent: InRobot, active: false);
        }

        Bus = Make("Bus");
        Bus.AddComponent<Rigidbody>();
        var bus = Bus.AddComponent<PlayerBusController>();
        (bus.Level1, bus.Level2, bus.Level3, bus.Level4, bus.Level5) = (Levels[0], Levels[1], Levels[2], Levels[3], Levels[4]);
        (bus.Level6, bus.Level7, bus.Level8, bus.Level9, bus.Level10) = (Levels[5], Levels[6], Levels[7], Levels[8], Levels[9]);
        (bus.InBusObjcts, bus.InRobotObjcts) = (InBus, InRobot);

        Robot = Make("Robot");
        Robot.AddComponent<Animator>();
        Robot.AddComponent<PlayerRobotController>();
        Robot.AddComponent<JoystickEvent>().Robot = Robot.transform;
        // 'move' and 'release' reach this joystick by its name through GameObject.Find.
        Make("Move_Turn_JoyStick").AddComponent<EasyJoystick>();
        Make("Water", "Water");
        Make("Ground", "Ground");

        // A zero-length frame runs Start and then the first Update of each enabled behaviour on an
        // active object, without moving Time.time.
        Host.Frame(0);
    }

    /// <summary>Levels 1 to 3 and 7 carry three passengers, the others four.</summary>
    public static int Movers(int level) => level <= 3 || level == 7 ? 3 : 4;

    /// <summary>
    /// Invariant culture makes '0.5' parse the same under every locale. Text that fails to parse
    /// sends the command to the unknown reply.
    /// </summary>
    static bool Number(string text, out float value) => float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    static GameObject Make(string name, string tag = "Untagged", GameObject parent = null, bool active = true)
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.parent = parent?.transform;
        // A new object is already active, so active:true sends nothing. No components exist yet to
        // be told of a change.
        o.SetActive(active);
        return o;
    }

    /// <summary>Delivers one event as the engine would and says what the player then sees.</summary>
    public string Command(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Find skips inactive objects, so a hidden name ends in the unknown reply, just like a
        // missing one.
        var found = w.Length > 1 ? GameObject.Find(w[1]) : null;
        var joystick = found?.GetComponent<EasyJoystick>();
        // Matching the word together with the word count sends a command with too many or too few
        // words to the unknown reply.
        switch ((w.FirstOrDefault(), w.Length))
        {
            case ("enter", 2) when found?.GetComponent<Collider>() is Collider trigger:
                Bus.SendMessage("OnTriggerEnter", trigger);
                break;
            case ("wait", 2) when Number(w[1], out var seconds):
                // Splits the wait into frames of at most one second: 'wait 2.5' runs frames of 1,
                // 1 and 0.5, and 'wait 0' runs none.
                for (; seconds > 0; seconds -= 1) Host.Frame(Math.Min(seconds, 1));
                break;
            case ("move", 4) when joystick != null && Number(w[2], out var x) && Number(w[3], out var y):
                joystick.Move(new Vector2(x, y));
                break;
            case ("release", 2) when joystick != null:
                joystick.Release();
                break;
            // 'hit' takes a tag and uses the first active object carrying it.
            case ("hit", 2) when GameObject.FindGameObjectWithTag(w[1]) is GameObject surface:
                Robot.SendMessage("OnControllerColliderHit", new ControllerColliderHit { gameObject = surface });
                break;
            default:
                return "unknown command or name: " + line;
        }
        return Describe();
    }

    public string Describe()
    {
        var level = Level >= 1 && Level <= 10 ? Levels[Level - 1].transform : null;
        // Lists the indexes of the children that pass the test; level 1 just after loading shows
        // '0,1,2,3,4'.
        string Children(Transform t, Func<GameObject, bool> test) =>
            t == null ? "-" : string.Join(",", Enumerable.Range(0, t.childCount).Where(i => test(t.GetChild(i).gameObject)));
        return $"text: {(InsText.gameObject.activeSelf ? InsText.text : "none")} | bus: {(Bus.GetComponent<Rigidbody>().isKinematic ? "frozen" : "free")}"
            + $" | camera: {Camera.distance} {Camera.height} {Camera.Angle} {Camera.yRotation}"
            + $" | walking: {Children(level, c => c.GetComponent<hoMove>()?.enabled == true)} | shown: {Children(level, c => c.activeSelf)}"
            + $" | in bus: {Children(InBus.transform, c => c.activeSelf)} | in robot: {Children(InRobot.transform, c => c.activeSelf)}"
            + $" | passengers: {PlayerPrefs.GetInt("Passengers")} | level complete: {(Panel.activeSelf ? "yes" : "no")}"
            + $" | robot: {Robot.GetComponent<Animator>().state ?? "-"}, isWater {PlayerRobotController.isWater}";
    }
}
