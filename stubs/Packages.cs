// Stand-in for Unity UI, the NavMesh components, TextMesh Pro and the Oculus VR SDK, not their code:
// only what the game calls. No headset is here, so OVRManager.isHmdPresent starts false.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public float value;
    }
}

namespace UnityEngine.AI
{
    // Walks straight toward its destination at its speed, unless stopped.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        Vector3? target;
        public Vector3 destination { get => target ?? transform.position; set => target = value; }

        internal void Move(float deltaTime)
        {
            if (isStopped || target is null || !enabled) return;
            Vector3 way = target.Value - transform.position;
            transform.position += way.magnitude <= speed * deltaTime ? way : way.normalized * speed * deltaTime;
        }
    }

    public class NavMeshData : Object { }

    public class NavMeshSurface : MonoBehaviour
    {
        public NavMeshData navMeshData;
        public void BuildNavMesh() => navMeshData = new NavMeshData();
    }
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text;
        public float alpha = 1;
    }

    public class TextMeshPro : TMP_Text { }
}

public static class OVRManager
{
    public static bool isHmdPresent;
}

public static class OVRPlugin
{
    public static float systemDisplayFrequency = 60;
}

public class OVRGrabbable : MonoBehaviour
{
    public bool isGrabbed;

    // Lets go and puts the object at the given pose.
    public void GrabEndDisapear(Vector3 position, Quaternion rotation)
    {
        isGrabbed = false;
        transform.position = position;
        transform.rotation = rotation;
    }
}
