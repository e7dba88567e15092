/*
 * Runs one ghost that roams, accepts one particular dropped item and grows angry at others. Awake
 * draws a random SpecialItemsManager entry, keeping its prefab name as the accepted item and
 * writing its words onto the text meshes. The int state sets each frame's behaviour: 0 calm,
 * facing a player within 3 units and fading the words in; 1 a short flash after a wrong item; 2
 * full anger once wrong items reach thresholdAnger; 4 passing away after the right item. States 1
 * and 2 count angerTimerProgress down to ReturnToNormal, and state 4 counts deathTimer down,
 * leaves a skull and deactivates the ghost's parent.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using TMPro;
using Random = UnityEngine.Random;

public class GhostAI : MonoBehaviour
{
    public struct s_SpecialItem
    {
        public string refPrefabName;
        public string Word1;
        public string Word2;
        public string Word3;
    }

    /// <summary>
    /// Prefab name of the only item this ghost accepts; OnTriggerEnter compares it with the dropped
    /// PickupObject's refPrefabName.
    /// </summary>
    string refPrefabName = null;

    NavMeshAgent agent;
    Material emotionPlaneMat;

    WanderingAI roamingAi;
    Material bodyLiquidMat;

    [Header("Normal State")]
    [ColorUsage(true, true)]
    public Color normalColour;
    public Texture normalEmote;

    [Header("Angry State")]
    [ColorUsage(true, true)]
    public Color angerColour;
    public Texture angerEmote;

    [Header("Mood Swing")]
    [Range(0, 10)]
    public int thresholdAnger = 3;
    public float timerAngerState = 10f;
    /// <summary>
    /// Subtracted from emotionalState when full anger ends; with thresholdAnger 3 and this at 3,
    /// three wrong items make the ghost angry and afterward the count is back at 0.
    /// </summary>
    public int stepDownAngerState = 3;

    public float timerWrongItem = 0.5f;
    public float interationRotationSpeed = 1f;

    public float normalSpeed = 2f;
    public float normalWaitTime = 10f;

    public float angerSpeed = 4f;
    public float angerWaitTime = 3f;

    [Header("RIP State")]
    [ColorUsage(true, true)]
    public Color ripColour;
    public ParticleSystem psRIP;
    public Texture ripEmote;
    public float ripAnimationTime = 4f;

    [Header("Audio")]
    public AudioClip clipScream;
    public AudioClip clipWrongItem;
    public AudioClip clipRIP;
    public AudioClip clipTalk;

    Color inBetweenColor = Color.red;
    AudioSource audioSource;

    Master GameMaster;

    [SerializeField]
    TextMeshPro[] texts;

    public float speedAlpha = 0.5f;
    float fresnel = 2;

    int emotionalState;
    float angerTimerProgress;
    /// <summary>
    /// 0 calm, 1 brief wrong-item flash, 2 angry, 4 passing away.
    /// </summary>
    int state;
    float alpha;
    float progress;
    bool showText;
    float deathTimer;

    GameObject player;


    public Transform skullPrefab;


    private void Awake()
    {
        agent = GetComponent<NavMeshAgent>();

        var emotionPlane = transform.Find("EmotionPlane").GetComponent<Renderer>();
        // Renderer.materials hands back this renderer's own material instances, so the colour and
        // texture changes below touch only this ghost.
        emotionPlaneMat = emotionPlane.materials[0];

        var bodyLiquidPlane = transform.Find("Body_Liquid").GetComponent<Renderer>();
        bodyLiquidMat = bodyLiquidPlane.materials[0];

        psRIP.Stop();

        roamingAi = GetComponent<WanderingAI>();
        audioSource = GetComponent<AudioSource>();
        GameMaster = FindObjectOfType<Master>();

        SpecialItemsManager items = FindObjectOfType<SpecialItemsManager>();
        // One index feeds both the name and the words, keeping the accepted item and its shown
        // text paired.
        int rand = items.GetRandomIndex();
        refPrefabName = items.GetRefByIndex(rand);
        var words = items.GetWordsByIndex(rand);
        for (var i = 0; i < texts.Length; i++)
        {
            texts[i].text = words[i];
        }

        player = GameObject.FindWithTag("Player");

        bodyLiquidMat.SetColor("_FresnelColor", normalColour);
        agent.speed = normalSpeed;
        roamingAi.wanderTimer = normalWaitTime;
        emotionPlaneMat.SetTexture("_BaseMap", normalEmote);

        setTextAlpha();
        showText = false;
    }

    void OnEnable()
    {
        // Runs each time the object is enabled, including when GhostManager reactivates the
        // ghost's parent, and screams after a random delay of 0 to 2 seconds.
        PlayScream(clipScream, 0, 2);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Items only count while the ghost is calm; an angry, flashing or dying ghost ignores
        // anything dropped on it.
        if (state == 0 && other.gameObject.layer == LayerMask.NameToLayer("Picked-up"))
        {
            if (other.gameObject.GetComponent<PickupObject>().refPrefabName != refPrefabName && !Master.Debug)
            {
                emotionalState += 1;
                wrongItem();

                // The threshold check follows wrongItem, so on reaching it SetAngry replaces state
                // 1 with 2 and the timer with timerAngerState.
                if (emotionalState >= thresholdAnger)
                {
                    SetAngry();
                    PlayScream(clipScream, 0, 0);
                }
            }
            else
            {
                audioSource.volume = AudioOptions.maxFXVolume;
                audioSource.clip = clipRIP;
                audioSource.Play();


                GameMaster.RestInPeace(this);

                GhostManager manager = FindObjectOfType<GhostManager>();
                var parentObject = transform.parent.gameObject;
                // The index is read before Remove so it still names the entry the hour arrays must
                // drop.
                var index = manager.ghost.IndexOf(parentObject);

                manager.ghost.Remove(parentObject);
                // The hours lose the same entry, so each ghost left keeps its own.
                manager.startAt = manager.startAt.Where((hour, i) => i != index).ToArray();
                manager.endAt = manager.endAt.Where((hour, i) => i != index).ToArray();

                psRIP.Play();

                state = 4;

                deathTimer = ripAnimationTime;
                emotionPlaneMat.SetTexture("_BaseMap", ripEmote);
            }
        }

        // While fully angry, the player touching the ghost calls SipEnergy(2f) on the scene's
        // Blink.
        if (state == 2 && other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            Debug.Log("Sip Energy");
            FindObjectOfType<Blink>().SipEnergy(2f);
        }
    }

    void Update()
    {
        if (state == 1 || state == 2)
        {
            psRIP.Stop();
            showText = false;
            roamingAi.isWandering = true;
            talking = false;

            angerTimerProgress -= Time.deltaTime;

            // The factor is time left over the state's full length, so at 4 of 10 seconds left in
            // state 2 the glow sits 40% of the way from normal to anger.
            inBetweenColor = Color.Lerp(normalColour, angerColour, angerTimerProgress / (state == 2 ? timerAngerState : timerWrongItem));
            bodyLiquidMat.SetColor("_FresnelColor", inBetweenColor);

            if (angerTimerProgress <= 0)
            {
                ReturnToNormal();
            }
        }
        else if (state == 0)
        {
            psRIP.Stop();
            if (Vector3.Distance(transform.position, player.transform.position) < 3)
            {
                roamingAi.isWandering = false;

                Vector3 rotation = player.transform.position - transform.position;
                rotation.y = 0;

                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(rotation), Time.deltaTime * interationRotationSpeed);

                // talking lets the talk sound start once per approach; it is cleared when the
                // player moves away or another state runs.
                if (!talking)
                {
                    talkToPlayer();
                }
            }
            else
            {
                showText = false;
                talking = false;
                roamingAi.isWandering = true;
            }
        }
        else if (state == 4)
        {
            deathTimer -= Time.deltaTime;
            showText = false;
            talking = false;
            roamingAi.isWandering = false;


            // Fresnel power grows by 10 per second from 2, reaching 42 after a 4 second animation.
            fresnel += Time.deltaTime * 10;
            bodyLiquidMat.SetFloat("_FresnelPower", fresnel);

            inBetweenColor = Color.Lerp(ripColour, normalColour, deathTimer / ripAnimationTime);
            bodyLiquidMat.SetColor("_FresnelColor", inBetweenColor);

            if (deathTimer <= 0)
            {
                Instantiate(skullPrefab, transform.position, Quaternion.identity);
                // The parent is already out of GhostManager's list, so it is not switched back on.
                transform.parent.gameObject.SetActive(false);
            }

        }


        if (showText)
        {
            // progress/speedAlpha sets the fade; with speedAlpha 0.5, 0.25 seconds in gives alpha
            // 0.5, and once the end is reached progress resets to 0.
            progress += Time.deltaTime;
            if (alpha < 1)
            {
                alpha = Mathf.Lerp(0, 1, progress / speedAlpha);
                setTextAlpha();
            }
            else
            {
                progress = 0;
            }
        }
        else
        {
            progress += Time.deltaTime;
            if (alpha > 0)
            {
                alpha = Mathf.Lerp(1, 0, progress / speedAlpha);
                setTextAlpha();
            }
            else
            {
                progress = 0;
            }
        }

    }

    void setTextAlpha()
    {
        for (var i = 0; i < texts.Length; i++)
        {
            texts[i].alpha = alpha;
        }
    }

    bool talking;

    void talkToPlayer()
    {
        showText = true;
        talking = true;

        audioSource.clip = clipTalk;
        audioSource.pitch = Random.Range(0.5f, 1f);
        audioSource.volume = Random.Range(AudioOptions.maxScreamVolume * 0.5f, AudioOptions.maxScreamVolume * 0.75f);

        audioSource.PlayDelayed(Random.Range(0, 0.2f));
    }


    /// <summary>
    /// Plays a clip at pitch 0.5 to 1.2 and 75 to 100 percent of AudioOptions.maxScreamVolume after
    /// a delay between minRange and maxRange.
    /// </summary>
    void PlayScream(AudioClip clip, float minRange = 0, float maxRange = 0)
    {
        audioSource.clip = clip;
        audioSource.pitch = Random.Range(0.5f, 1.2f);
        audioSource.volume = Random.Range(AudioOptions.maxScreamVolume * 0.75f, AudioOptions.maxScreamVolume);
        audioSource.PlayDelayed(Random.Range(minRange, maxRange));
    }

    void wrongItem()
    {
        state = 1;
        angerTimerProgress = timerWrongItem;

        agent.speed = angerSpeed;
        bodyLiquidMat.SetColor("_FresnelColor", angerColour);
        emotionPlaneMat.SetTexture("_BaseMap", angerEmote);
    }

    void SetAngry()
    {
        state = 2;

        angerTimerProgress = timerAngerState;

        agent.speed = angerSpeed;
        roamingAi.wanderTimer = angerWaitTime;

        bodyLiquidMat.SetColor("_FresnelColor", angerColour);
        emotionPlaneMat.SetTexture("_BaseMap", angerEmote);

        PlayScream(clipScream, 1, timerAngerState / 2);
    }

    /// <summary>
    /// Only the end of state 2 lowers emotionalState, so brief flashes add up: with threshold 3,
    /// two wrong items leave 2 and the third angers the ghost.
    /// </summary>
    void ReturnToNormal()
    {
        if (state == 2)
        {
            emotionalState -= stepDownAngerState;
        }

        state = 0;

        agent.speed = normalSpeed;
        roamingAi.wanderTimer = normalWaitTime;

        bodyLiquidMat.SetColor("_FresnelColor", normalColour);
        emotionPlaneMat.SetTexture("_BaseMap", normalEmote);
    }
}
