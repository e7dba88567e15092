/*
 * Picks the VR or desktop avatar depending on whether OVRManager reports a headset, hands the
 * chosen one to the DoorManager_v2 on this object and counts ghosts laid to rest to change the
 * music.
 */
using UnityEngine;

public class Master : MonoBehaviour
{
    public GameObject VRAvatar;
    public GameObject NonVRAvatar;

    public CrossFadeAudioSource musicManager;

    public static bool Debug = false;

    int nbHelpedGhosts = 0;

    // Start is called before the first frame update
    void Start()
    {
        if (OVRManager.isHmdPresent)
        {
            VRAvatar.SetActive(true);
            NonVRAvatar.SetActive(false);
            OVRPlugin.systemDisplayFrequency = 90;
            GetComponent<DoorManager_v2>().Player = VRAvatar;
        }
        else
        {
            VRAvatar.SetActive(false);
            NonVRAvatar.SetActive(true);
            GetComponent<DoorManager_v2>().Player = NonVRAvatar;
        }
    }

    public void RestInPeace(GhostAI ghost)
    {
        nbHelpedGhosts++;

        // Exact counts, so the music switches once at the second ghost and once at the fourth;
        // other counts change nothing.
        if (nbHelpedGhosts == 2)
        {
            musicManager.Play("Middle");
        }
        else if (nbHelpedGhosts == 4)
        {
            musicManager.Play("Smooth");
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
