/*
 * Win reveals the level-complete panel the Scene creates hidden.
 */
using UnityEngine;

public class GamePlayController : MonoBehaviour
{
    public GameObject LevelCompletePanel;

    public void Win()
    {
        LevelCompletePanel.SetActive(true);
    }
}
