/*
 * Switches the main menu between its Main, Options, Credits and HowTo panels, showing the back
 * button on every panel except Main. Each switch away from Main moves the play, credits, how-to
 * and options buttons back to local y -155, and returning to Main does the same for the back
 * button. Opening Options first loads the current levels from AudioOptions into the four sliders;
 * the set handlers send a slider's value back. OnPlay loads the house scene and Onquit quits.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MainMenuManager : MonoBehaviour
{
    public GameObject Main;
    public GameObject Options;
    public GameObject Credits;
    public GameObject HowTo;
    public GameObject back;
    public GameObject playbutton;
    public GameObject creditsbutton;
    public GameObject howtobutton;
    public GameObject optionsbutton;

    public GameObject MusicValue;
    public GameObject ScreamValue;
    public GameObject FootstepValue;
    public GameObject FXValue;

    public void OnOptions()
    {
        Main.SetActive(false);
        Options.SetActive(true);
        Credits.SetActive(false);
        HowTo.SetActive(false);

        back.SetActive(true);

        var manager = FindObjectOfType<AudioOptions>();

        // Sliders are refilled each time Options opens, so they match the current AudioOptions
        // values.
        MusicValue.GetComponent<UnityEngine.UI.Slider>().value = manager.getMusic();
        ScreamValue.GetComponent<UnityEngine.UI.Slider>().value = manager.getScream();
        FootstepValue.GetComponent<UnityEngine.UI.Slider>().value = manager.getFoot();
        FXValue.GetComponent<UnityEngine.UI.Slider>().value = manager.getFX();


        Reset();
    }

    public void OnCredits()
    {
        Main.SetActive(false);
        Options.SetActive(false);
        Credits.SetActive(true);
        HowTo.SetActive(false);

        back.SetActive(true);

        Reset();
    }
    public void OnHowTo()
    {
        Main.SetActive(false);
        Options.SetActive(false);
        Credits.SetActive(false);
        HowTo.SetActive(true);

        back.SetActive(true);

        Reset();
    }
    public void OnMain()
    {
        Main.SetActive(true);
        Options.SetActive(false);
        Credits.SetActive(false);
        HowTo.SetActive(false);

        back.SetActive(false);

        // Reset leaves the back button alone, so it is put back at y -155 here, keeping its x and
        // z.
        back.GetComponent<RectTransform>().transform.localPosition = new Vector3(back.GetComponent<RectTransform>().transform.localPosition.x, -155, back.GetComponent<RectTransform>().transform.localPosition.z);
    }
    public void Onquit()
    {
        Application.Quit();
    }

    public void OnPlay()
    {
        // Application.LoadLevel loads by name, so the scene must be listed in the build settings.
        Application.LoadLevel("House_Selrelia3");
    }

    /// <summary>
    /// Unity also calls a MonoBehaviour method named Reset in the editor when the component is
    /// added or reset.
    /// </summary>
    private void Reset()
    {
        playbutton.GetComponent<RectTransform>().transform.localPosition = new Vector3(playbutton.GetComponent<RectTransform>().transform.localPosition.x, -155, playbutton.GetComponent<RectTransform>().transform.localPosition.z);
        creditsbutton.GetComponent<RectTransform>().transform.localPosition = new Vector3(creditsbutton.GetComponent<RectTransform>().transform.localPosition.x, -155, creditsbutton.GetComponent<RectTransform>().transform.localPosition.z);
        howtobutton.GetComponent<RectTransform>().transform.localPosition = new Vector3(howtobutton.GetComponent<RectTransform>().transform.localPosition.x, -155, howtobutton.GetComponent<RectTransform>().transform.localPosition.z);
        optionsbutton.GetComponent<RectTransform>().transform.localPosition = new Vector3(optionsbutton.GetComponent<RectTransform>().transform.localPosition.x, -155, optionsbutton.GetComponent<RectTransform>().transform.localPosition.z);
    }

    /// <summary>
    /// Each setter looks AudioOptions up again on every call and passes the slider's current value.
    /// </summary>
    public void setMusic()
    {
        FindObjectOfType<AudioOptions>().setMusic(MusicValue.GetComponent<UnityEngine.UI.Slider>().value);
    }
    public void setScream()
    {
        FindObjectOfType<AudioOptions>().setScream(ScreamValue.GetComponent<UnityEngine.UI.Slider>().value);
    }
    public void setFoot()
    {
        FindObjectOfType<AudioOptions>().setFoot(FootstepValue.GetComponent<UnityEngine.UI.Slider>().value);
    }
    public void setFX()
    {
        FindObjectOfType<AudioOptions>().setFX(FXValue.GetComponent<UnityEngine.UI.Slider>().value);
    }
}
