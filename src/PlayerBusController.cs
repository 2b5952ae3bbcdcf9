/*
 * Runs each bus level's scripted pickup and drop-off from trigger contacts. Start caches the main
 * camera, game controller and UI objects by tag and reads the level number once; OnTriggerEnter
 * then branches on that number. Entering "Parking1" parks the bus, sets a fixed camera framing,
 * enables hoMove components on the level's children and starts Wait1, which after 7 seconds
 * releases the bus, restores the driving camera and reveals the level's next objects and
 * instruction text. Entering "Parking2" shows the level's drop-off children, adds to the saved
 * passenger count, parks the bus and after 3 seconds calls Win.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerBusController : MonoBehaviour
{
    /// <summary>
    /// Only the root matching lvlNo is touched, through child indices fixed in each branch, so the
    /// order of children under each level root matters: reordering them enables the wrong objects,
    /// and too few children makes GetChild throw.
    /// </summary>
    public GameObject Level1;
    public GameObject Level2;
    public GameObject Level3;
    public GameObject Level4;
    public GameObject Level5;
    public GameObject Level6;
    public GameObject Level7;
    public GameObject Level8;
    public GameObject Level9;
    public GameObject Level10;

    /// <summary>
    /// Wait1 enables child lvlNo - 1 of both containers, so each needs its children in level order,
    /// one per level; level 10 uses child 9.
    /// </summary>
    public GameObject InBusObjcts;
    public GameObject InRobotObjcts;
    
    /// <summary>
    /// These three are filled in Start by tag; if no object carries a tag the field stays null and
    /// the first later GetComponent call on it throws.
    /// </summary>
    GameObject mc;
    GameObject gpc;
    GameObject gpcui;

    int lvlNo;

    void Start()
    {
        mc = GameObject.FindGameObjectWithTag("MainCamera");
        gpc = GameObject.FindGameObjectWithTag("GameController");
        gpcui = GameObject.FindGameObjectWithTag("GameControllerUI");

        // Read once, so changing LevelNo in PlayerPrefs later in the scene does not affect this
        // instance; a missing key gives 0, which matches no level branch, so only the generic
        // parking and camera steps run.
        lvlNo = PlayerPrefs.GetInt("LevelNo");
    }

    void Update()
    {

    }


    /// <summary>
    /// The three checks are separate ifs, not else-ifs, so one collider could match more than one;
    /// parking triggers are matched by exact GameObject name and the warning by tag.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Warning")
        {
            // Shown for 4 seconds each time a Warning trigger is entered, with no check for
            // repeats.
            gpcui.GetComponent<GamePlayUIController>().ShowInsText("If you want to go into the water better transform into robot OR your bus will drown !",4.0f);
        }
        if (other.gameObject.name == "Parking1")
        {
            // Making the body kinematic stops physics from moving it, so the snap to the parking
            // spot's position and rotation holds; Wait1 turns physics back on 7 seconds later.
            GetComponent<Rigidbody>().isKinematic = true;
            transform.position = other.gameObject.transform.position;
            transform.rotation = other.gameObject.transform.rotation;

            // Fixed parking view; Wait1 later restores the driving view of distance 13.4, height
            // -0.5, Angle 24.6 and yRotation 0.
            mc.GetComponent<VehicleCamera>().distance = 20.1f;
            mc.GetComponent<VehicleCamera>().height = 1.0f;
            mc.GetComponent<VehicleCamera>().Angle = 24.7f;
            mc.GetComponent<VehicleCamera>().yRotation = -161.9f;

            // Deactivating the trigger keeps a second entry from restarting the sequence; the
            // trigger's parent must carry a MapMarker or the next line throws.
            other.gameObject.SetActive(false);
            other.gameObject.transform.parent.gameObject.GetComponent<MapMarker>().isActive = false;



            // Levels 1, 2, 3 and 7 enable children 1 to 3, the others children 1 to 4; child 0 is
            // not touched here, and Wait1 reveals the child right after these.
            if (lvlNo == 1)
            {
                Level1.gameObject.transform.GetChild(1).gameObject.GetComponent<hoMove>().enabled = true;
                Level1.gameObject.transform.GetChild(2).gameObject.GetComponent<hoMove>().enabled = true;
                Level1.gameObject.transform.GetChild(3).gameObject.GetComponent<hoMove>().enabled = true;
            }
            else if (lvlNo == 2)
            {
                Level2.gameObject.transform.GetChild(1).gameObject.GetComponent<hoMove>().enabled = true;
                Level2.gameObject.transform.GetChild(2).gameObject.GetComponent<hoMove>().enabled = true;
                Level2.gameObject.transform.GetChild(3).gameObject.GetComponent<hoMove>().enabled = true;
            }
            else if (lvlNo == 3)
            {
                Level3.gameObject.transform.GetChild(1).gameObject.GetComponent<hoMove>().enabled = true;
                Level3.gameObject.transform.GetChild(2).gameObject.GetComponent<hoMove>().enabled = true;
                Level3.gameObject.transform.GetChild(3).gameObject.GetComponent<hoMove>().enabled = true;
            }

            else if (lvlNo == 4)
            {
                Level4.gameObject.transform.GetChild(1).gameObject.GetComponent<hoMove>().enabled = true;
                Level4.gameObject.transform.GetChild(2).gameObject.GetComponent<hoMove>().enabled = true;
                Level4.gameObject.transform.GetChild(3).gameObject.GetComponent<hoMove>().enabled = true;
                Level4.gameObject.transform.GetChild(4).gameObject.GetComponent<hoMove>().enabled = true;
            }

            else if (lvlNo == 5)
            {
                Level5.gameObject.transform.GetChild(1).gameObject.GetComponent<hoMove>().enabled = true;
                Level5.gameObject.transform.GetChild(2).gameObject.GetComponent<hoMove>().enabled = true;
                Level5.gameObject.transform.GetChild(3).gameObject.GetComponent<hoMove>().enabled = true;
                Level5.gameObject.transform.GetChild(4).gameObject.GetComponent<hoMove>().enabled = true;
            }

            else if (lvlNo == 6)
            {
                Level6.gameObject.transform.GetChild(1).gameObject.GetComponent<hoMove>().enabled = true;
                Level6.gameObject.transform.GetChild(2).gameObject.GetComponent<hoMove>().enabled = true;
                Level6.gameObject.transform.GetChild(3).gameObject.GetComponent<hoMove>().enabled = true;
                Level6.gameObject.transform.GetChild(4).gameObject.GetComponent<hoMove>().enabled = true;
            }

            else if (lvlNo == 7)
            {
                Level7.gameObject.transform.GetChild(1).gameObject.GetComponent<hoMove>().enabled = true;
                Level7.gameObject.transform.GetChild(2).gameObject.GetComponent<hoMove>().enabled = true;
                Level7.gameObject.transform.GetChild(3).gameObject.GetComponent<hoMove>().enabled = true;
            }

            else if (lvlNo == 8)
            {
                Level8.gameObject.transform.GetChild(1).gameObject.GetComponent<hoMove>().enabled = true;
                Level8.gameObject.transform.GetChild(2).gameObject.GetComponent<hoMove>().enabled = true;
                Level8.gameObject.transform.GetChild(3).gameObject.GetComponent<hoMove>().enabled = true;
                Level8.gameObject.transform.GetChild(4).gameObject.GetComponent<hoMove>().enabled = true;
            }

            else if (lvlNo == 9)
            {
                Level9.gameObject.transform.GetChild(1).gameObject.GetComponent<hoMove>().enabled = true;
                Level9.gameObject.transform.GetChild(2).gameObject.GetComponent<hoMove>().enabled = true;
                Level9.gameObject.transform.GetChild(3).gameObject.GetComponent<hoMove>().enabled = true;
                Level9.gameObject.transform.GetChild(4).gameObject.GetComponent<hoMove>().enabled = true;
            }

            else if (lvlNo == 10)
            {
                Level10.gameObject.transform.GetChild(1).gameObject.GetComponent<hoMove>().enabled = true;
                Level10.gameObject.transform.GetChild(2).gameObject.GetComponent<hoMove>().enabled = true;
                Level10.gameObject.transform.GetChild(3).gameObject.GetComponent<hoMove>().enabled = true;
                Level10.gameObject.transform.GetChild(4).gameObject.GetComponent<hoMove>().enabled = true;
            }

            // Runs as a coroutine on this behaviour, so if this GameObject is deactivated during
            // the 7-second wait the rest never runs and the bus stays kinematic.
            StartCoroutine(Wait1());
           
        }

        // Levels 1, 2, 3 and 7 reveal children 6 to 8 and add 3 passengers; the others reveal
        // children 7 to 10 and add 4, so each increment equals the number of children shown.
        if (other.gameObject.name == "Parking2")
        {
            if (lvlNo == 1)
            {
                Level1.gameObject.transform.GetChild(6).gameObject.SetActive(true);
                Level1.gameObject.transform.GetChild(7).gameObject.SetActive(true);
                Level1.gameObject.transform.GetChild(8).gameObject.SetActive(true);

                // Passengers is read and rewritten, so it accumulates across levels: a stored 5
                // becomes 8 here, and a missing key is read as 0, giving 3.
                PlayerPrefs.SetInt("Passengers", PlayerPrefs.GetInt("Passengers") + 3);
            }
            else if (lvlNo == 2)
            {
                Level2.gameObject.transform.GetChild(6).gameObject.SetActive(true);
                Level2.gameObject.transform.GetChild(7).gameObject.SetActive(true);
                Level2.gameObject.transform.GetChild(8).gameObject.SetActive(true);

                PlayerPrefs.SetInt("Passengers", PlayerPrefs.GetInt("Passengers") + 3);
            }
            else if (lvlNo == 3)
            {
                Level3.gameObject.transform.GetChild(6).gameObject.SetActive(true);
                Level3.gameObject.transform.GetChild(7).gameObject.SetActive(true);
                Level3.gameObject.transform.GetChild(8).gameObject.SetActive(true);

                PlayerPrefs.SetInt("Passengers", PlayerPrefs.GetInt("Passengers") + 3);
            }
            else if (lvlNo == 4)
            {
                Level4.gameObject.transform.GetChild(7).gameObject.SetActive(true);
                Level4.gameObject.transform.GetChild(8).gameObject.SetActive(true);
                Level4.gameObject.transform.GetChild(9).gameObject.SetActive(true);
                Level4.gameObject.transform.GetChild(10).gameObject.SetActive(true);

                PlayerPrefs.SetInt("Passengers", PlayerPrefs.GetInt("Passengers") + 4);
            }
            else if (lvlNo == 5)
            {
                Level5.gameObject.transform.GetChild(7).gameObject.SetActive(true);
                Level5.gameObject.transform.GetChild(8).gameObject.SetActive(true);
                Level5.gameObject.transform.GetChild(9).gameObject.SetActive(true);
                Level5.gameObject.transform.GetChild(10).gameObject.SetActive(true);

                PlayerPrefs.SetInt("Passengers", PlayerPrefs.GetInt("Passengers") + 4);
            }
            else if (lvlNo == 6)
            {
                Level6.gameObject.transform.GetChild(7).gameObject.SetActive(true);
                Level6.gameObject.transform.GetChild(8).gameObject.SetActive(true);
                Level6.gameObject.transform.GetChild(9).gameObject.SetActive(true);
                Level6.gameObject.transform.GetChild(10).gameObject.SetActive(true);

                PlayerPrefs.SetInt("Passengers", PlayerPrefs.GetInt("Passengers") + 4);
            }

            else if (lvlNo == 7)
            {
                Level7.gameObject.transform.GetChild(6).gameObject.SetActive(true);
                Level7.gameObject.transform.GetChild(7).gameObject.SetActive(true);
                Level7.gameObject.transform.GetChild(8).gameObject.SetActive(true);

                PlayerPrefs.SetInt("Passengers", PlayerPrefs.GetInt("Passengers") + 3);
            }

            else if (lvlNo == 8)
            {
                Level8.gameObject.transform.GetChild(7).gameObject.SetActive(true);
                Level8.gameObject.transform.GetChild(8).gameObject.SetActive(true);
                Level8.gameObject.transform.GetChild(9).gameObject.SetActive(true);
                Level8.gameObject.transform.GetChild(10).gameObject.SetActive(true);

                PlayerPrefs.SetInt("Passengers", PlayerPrefs.GetInt("Passengers") + 4);
            }

            else if (lvlNo == 9)
            {
                Level9.gameObject.transform.GetChild(7).gameObject.SetActive(true);
                Level9.gameObject.transform.GetChild(8).gameObject.SetActive(true);
                Level9.gameObject.transform.GetChild(9).gameObject.SetActive(true);
                Level9.gameObject.transform.GetChild(10).gameObject.SetActive(true);

                PlayerPrefs.SetInt("Passengers", PlayerPrefs.GetInt("Passengers") + 4);
            }

            else if (lvlNo == 10)
            {
                Level10.gameObject.transform.GetChild(7).gameObject.SetActive(true);
                Level10.gameObject.transform.GetChild(8).gameObject.SetActive(true);
                Level10.gameObject.transform.GetChild(9).gameObject.SetActive(true);
                Level10.gameObject.transform.GetChild(10).gameObject.SetActive(true);

                PlayerPrefs.SetInt("Passengers", PlayerPrefs.GetInt("Passengers") + 4);
            }

            // Parks the bus as for Parking1, but here the trigger's whole parent is deactivated
            // and nothing later turns physics back on, so the bus stays held until Win.
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            transform.position = other.gameObject.transform.position;
            transform.rotation = other.gameObject.transform.rotation;
            other.gameObject.transform.parent.gameObject.SetActive(false);

            mc.GetComponent<VehicleCamera>().distance = 20.1f;
            mc.GetComponent<VehicleCamera>().height = 1.0f;
            mc.GetComponent<VehicleCamera>().Angle = 24.7f;
            mc.GetComponent<VehicleCamera>().yRotation = -161.9f;

            // The message lasts 7 seconds while LevelComplete waits only 3 before calling Win.
            gpcui.GetComponent<GamePlayUIController>().ShowInsText("Good Job Driver !", 7.0f);
            StartCoroutine(LevelComplete());
        }
    }

    /// <summary>
    /// Waits 7 seconds while the bus is parked and the hoMove children enabled in OnTriggerEnter
    /// are active, then returns control and the driving camera to the player.
    /// </summary>
    IEnumerator Wait1()
    {
        yield return new WaitForSeconds(7.0f);
        // Undoes the kinematic hold set on entering Parking1, so the bus responds to physics and
        // driving again.
        GetComponent<Rigidbody>().isKinematic = false;

        mc.GetComponent<VehicleCamera>().distance = 13.4f;
        mc.GetComponent<VehicleCamera>().height = -0.5f;
        mc.GetComponent<VehicleCamera>().Angle = 24.6f;
        mc.GetComponent<VehicleCamera>().yRotation = 0.0f;


        // The revealed level child is index 5 for levels 1, 2, 3 and 7 and index 6 for the rest,
        // the one right after each level's hoMove children; the container child is lvlNo - 1, e.g.
        // level 4 gives 3.
        if (lvlNo == 1)
        {
            Level1.gameObject.transform.GetChild(5).gameObject.SetActive(true);

            // Both containers get the same index, so the matching object shows in whichever form
            // the player is using.
            InBusObjcts.transform.GetChild(0).gameObject.SetActive(true);
            InRobotObjcts.transform.GetChild(0).gameObject.SetActive(true);

            // Each branch differs only in the indices and the text, which is shown for 7 seconds;
            // a level number outside 1 to 10 gets the camera reset but no objects or text.
            gpcui.GetComponent<GamePlayUIController>().ShowInsText("Find the destination point on the map and drop passengers safely there on time !", 7.0f);
        }

        else if (lvlNo== 2)
        {
            Level2.gameObject.transform.GetChild(5).gameObject.SetActive(true);

            InBusObjcts.transform.GetChild(1).gameObject.SetActive(true);
            InRobotObjcts.transform.GetChild(1).gameObject.SetActive(true);

            gpcui.GetComponent<GamePlayUIController>().ShowInsText("Find the destination point on the map and drop passengers safely there on time !", 7.0f);
        }

        else if (lvlNo == 3)
        {
            Level3.gameObject.transform.GetChild(5).gameObject.SetActive(true);

            InBusObjcts.transform.GetChild(2).gameObject.SetActive(true);
            InRobotObjcts.transform.GetChild(2).gameObject.SetActive(true);

            gpcui.GetComponent<GamePlayUIController>().ShowInsText("Now drop the passengers to the hill station across the river safely on time !", 7.0f);
        }


        else if (lvlNo == 4)
        {
            Level4.gameObject.transform.GetChild(6).gameObject.SetActive(true);

            InBusObjcts.transform.GetChild(3).gameObject.SetActive(true);
            InRobotObjcts.transform.GetChild(3).gameObject.SetActive(true);

            gpcui.GetComponent<GamePlayUIController>().ShowInsText("Now drop the passengers to the other side of the hill station across the river safely on time !", 7.0f);
        }

        else if (lvlNo == 5)
        {
            Level5.gameObject.transform.GetChild(6).gameObject.SetActive(true);

            InBusObjcts.transform.GetChild(4).gameObject.SetActive(true);
            InRobotObjcts.transform.GetChild(4).gameObject.SetActive(true);

            gpcui.GetComponent<GamePlayUIController>().ShowInsText("Now drop the passengers to the City safely on time !", 7.0f);
        }

        else if (lvlNo == 6)
        {
            Level6.gameObject.transform.GetChild(6).gameObject.SetActive(true);

            InBusObjcts.transform.GetChild(5).gameObject.SetActive(true);
            InRobotObjcts.transform.GetChild(5).gameObject.SetActive(true);

            gpcui.GetComponent<GamePlayUIController>().ShowInsText("Now drop the passengers to the country side across the river safely on time !", 7.0f);
        }

        else if (lvlNo == 7)
        {
            Level7.gameObject.transform.GetChild(5).gameObject.SetActive(true);

            InBusObjcts.transform.GetChild(6).gameObject.SetActive(true);
            InRobotObjcts.transform.GetChild(6).gameObject.SetActive(true);

            gpcui.GetComponent<GamePlayUIController>().ShowInsText("Now drop the Ladies to their destination on time safely !", 7.0f);
        }

        else if (lvlNo == 8)
        {
            Level8.gameObject.transform.GetChild(6).gameObject.SetActive(true);

            InBusObjcts.transform.GetChild(7).gameObject.SetActive(true);
            InRobotObjcts.transform.GetChild(7).gameObject.SetActive(true);

            gpcui.GetComponent<GamePlayUIController>().ShowInsText("Now drop the passengers to their destination on time safely !", 7.0f);
        }

        else if (lvlNo == 9)
        {
            Level9.gameObject.transform.GetChild(6).gameObject.SetActive(true);

            InBusObjcts.transform.GetChild(8).gameObject.SetActive(true);
            InRobotObjcts.transform.GetChild(8).gameObject.SetActive(true);

            gpcui.GetComponent<GamePlayUIController>().ShowInsText("Now drop the passengers to their destination on time safely !", 7.0f);
        }

        else if (lvlNo == 10)
        {
            Level10.gameObject.transform.GetChild(6).gameObject.SetActive(true);

            InBusObjcts.transform.GetChild(9).gameObject.SetActive(true);
            InRobotObjcts.transform.GetChild(9).gameObject.SetActive(true);

            gpcui.GetComponent<GamePlayUIController>().ShowInsText("Now drop the passengers to the hill station across the river on time safely !", 7.0f);
        }
    }

    /// <summary>
    /// Waits 3 seconds after the drop-off before calling Win on the GamePlayController found on the
    /// object tagged GameController in Start.
    /// </summary>
    IEnumerator LevelComplete()
    {
        yield return new WaitForSeconds(3.0f);
        gpc.GetComponent<GamePlayController>().Win();
    }
}
