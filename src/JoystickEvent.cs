/*
 * Drives the Animator on Robot from EasyJoystick's static move events. While the stick named
 * Move_Turn_JoyStick moves, it plays walk, run or Swim. When any joystick's move ends, it plays
 * idle, or Swim if PlayerRobotController.isWater is true.
 */
using UnityEngine;

public class JoystickEvent : MonoBehaviour
{
    public EasyJoystick playerJoyStick;
    /// <summary>
    /// Robot needs an Animator, which each handler fetches with GetComponent on every event.
    /// </summary>
    public Transform Robot;
    void Start()
    {
    }

    private void Update()
    {
    }

    public void OnEnable()
    {
        // These events are static, so the handlers stay attached across objects until OnDisable or
        // OnDestroy removes them.
        EasyJoystick.On_JoystickMove += On_JoystickMove;
        EasyJoystick.On_JoystickMoveEnd += On_JoystickMoveEnd;
    }

    public void OnDisable()
    {
        EasyJoystick.On_JoystickMove -= On_JoystickMove;
        EasyJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
    }
    void OnDestroy()
    {
        // Removing a handler that is not attached does nothing, so repeating the removal after
        // OnDisable is harmless.
        EasyJoystick.On_JoystickMove -= On_JoystickMove;
        EasyJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
    }

    public void On_JoystickMoveEnd(MovingJoystick move)
    {
        // Both branches do the same thing, so the joystick's name does not change the result.
        if (move.joystickName == "Move_Turn_JoyStick")
        {

            if (PlayerRobotController.isWater == false)
            {
                Robot.GetComponent<Animator>().Play("idle");
            }
            else
            {
                Robot.GetComponent<Animator>().Play("Swim");
            }
        }
        else
        {

            if (PlayerRobotController.isWater == false)
            {
                Robot.GetComponent<Animator>().Play("idle");
            }
            else
            {
                Robot.GetComponent<Animator>().Play("Swim");
            }

        }
    }

    void On_JoystickMove(MovingJoystick move)
    {
        // Moves from other joysticks are ignored here.
        if (move.joystickName == "Move_Turn_JoyStick")
        {

            // Only the vertical axis sets the gait and its sign is ignored, so y = 0 (a pure turn),
            // 0.3 or -0.3 walks and y = 0.7 or -0.7 runs.
            if ((Mathf.Abs(move.joystickAxis.y) < 0.5) && (PlayerRobotController.isWater == false))
            {
                Robot.GetComponent<Animator>().Play("walk");
            }
            else if ((Mathf.Abs(move.joystickAxis.y) >= 0.5) && (PlayerRobotController.isWater == false))
            {
                Robot.GetComponent<Animator>().Play("run");
            }
            else
            {
                // Any stick position reaches this branch while isWater is true.
                Robot.GetComponent<Animator>().Play("Swim");
            }
        }
    }
}
