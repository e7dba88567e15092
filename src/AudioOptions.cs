using UnityEngine;

/// <summary>
/// Holds the volumes set in the options and the day count. It is kept through scene loads, so the
/// house and End scenes find the values set in the menu.
/// </summary>
public class AudioOptions : MonoBehaviour
{
    public static float maxMusicVolume = 1;
    public static float maxScreamVolume = 1;
    public static float maxFootVolume = 1;
    public static float maxFXVolume = 1;

    public int days;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public float getMusic()
    {
        return maxMusicVolume;
    }
    public float getScream()
    {
        return maxScreamVolume;
    }
    public float getFoot()
    {
        return maxFootVolume;
    }
    public float getFX()
    {
        return maxFXVolume;
    }

    public void setMusic(float value)
    {
        maxMusicVolume = value;
    }
    public void setScream(float value)
    {
        maxScreamVolume = value;
    }
    public void setFoot(float value)
    {
        maxFootVolume = value;
    }
    public void setFX(float value)
    {
        maxFXVolume = value;
    }
}
