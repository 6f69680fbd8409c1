// Unity stand-in: the built-in components that the scripts use. Nothing is drawn or heard and no
// physics is computed: a Rigidbody keeps the velocity that its forces give it, and the engine moves
// it by that each frame; contacts come from the host.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode) => velocity += force * Time.fixedDeltaTime;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class Collision
    {
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        internal Collision(GameObject body) { gameObject = body; }
    }

    public class AudioSource : Component
    {
        public float pitch = 1;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Animator : Component
    {
        // Rewinds to a state; there is nothing to animate here.
        public void Play(int stateNameHash) { }
    }

    // Screen units are world units.
    public class Camera : Component
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        // With no geometry, the ray meets the ground at its origin.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit { point = origin };
            return true;
        }
    }
}
