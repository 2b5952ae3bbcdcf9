/*
 * Records in a static flag, shared by every instance, whether the character controller's latest
 * collision hit a Water-tagged object, logging it each frame.
 */
using UnityEngine;

public class PlayerRobotController : MonoBehaviour
{
    public static bool isWater = false;

    void Start()
    {

    }

    void Update()
    {
        Debug.Log("isWAter ==== >>  " + isWater);
    }
    void OnControllerColliderHit(ControllerColliderHit hit)
    {

        if (hit.gameObject.tag == "Water")
        {
            isWater = true;
        }
        else
        {
            isWater = false;
        }

    }
}
