// Stand-in for the Unity engine's modules: UI (Image, Text, Button), TextMesh Pro, the event
// system's pointer handlers, the video player (fires loopPointReached once its length has played)
// and the navigation agent (walks straight toward its destination: there is no navigation mesh).
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace TMPro
{
    public class TextMeshPro : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler loopPointReached;

        /// <summary>
        /// The clip's length in seconds; it plays while the player is active and enabled.
        /// </summary>
        public double length = 3;
        public double time;

        internal override void Tick()
        {
            if (!enabled || time >= length)
            {
                return;
            }
            time += Time.deltaTime;
            if (time >= length)
            {
                loopPointReached?.Invoke(this);
            }
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public bool isStopped;
        public Vector3 destination;
        bool hasPath;

        public void SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
        }

        internal override void Tick()
        {
            if (!enabled || isStopped || !hasPath)
            {
                return;
            }
            Vector3 flat = new Vector3(destination.x - transform.position.x, 0, destination.z - transform.position.z);
            if (flat.sqrMagnitude > 0)
            {
                transform.rotation = Quaternion.LookRotation(flat);
            }
            transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
        }
    }
}
