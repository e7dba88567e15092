/*
 * Each frame, writes the day count from an AudioOptions object, when one exists, into this
 * object's TMP_Text; MainMenu loads the main menu scene.
 */
using UnityEngine;
using TMPro;

public class EndSc : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (FindObjectOfType<AudioOptions>() != null)
        {
            AudioOptions audioOptions = FindObjectOfType<AudioOptions>();
            GetComponent<TMP_Text>().text = "It took you " + audioOptions.days.ToString() + " days.";


        }

    }

    public void MainMenu()
    {
        Application.LoadLevel("MainMenu");
    }
}
