using UnityEngine;
using UnityEngine.UI;

public class GamePlayUIController : MonoBehaviour
{
    public Text InsText;

    float hideTime;

    void Update()
    {
        if (InsText.gameObject.activeSelf && Time.time >= hideTime)
        {
            InsText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the instruction for the given seconds. A newer instruction replaces an older one
    /// and its time.
    /// </summary>
    public void ShowInsText(string text, float time)
    {
        InsText.text = text;
        InsText.gameObject.SetActive(true);
        hideTime = Time.time + time;
    }
}
