using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// While wandering, the agent heads for a new random spot within wanderRadius every wanderTimer
/// seconds. While not wandering it stands still.
/// </summary>
public class WanderingAI : MonoBehaviour
{
    public float wanderRadius = 5f;
    public float wanderTimer = 10f;
    public bool isWandering = true;

    NavMeshAgent agent;
    float timer;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        timer = wanderTimer;
    }

    void Update()
    {
        agent.isStopped = !isWandering;
        if (!isWandering)
        {
            return;
        }

        timer += Time.deltaTime;
        if (timer >= wanderTimer)
        {
            Vector3 offset = Quaternion.Euler(0, Random.Range(0f, 360f), 0) * Vector3.forward * Random.Range(0f, wanderRadius);
            agent.destination = transform.position + offset;
            timer = 0;
        }
    }
}
