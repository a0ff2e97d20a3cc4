// Stands in for Unity's built-in components (Camera, AudioSource, AudioListener, Renderer, Collider, BoxCollider,
// ParticleSystem): they hold their state; nothing is drawn or heard.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        [SerializeField]
        float m_OrthographicSize = 5f;

        // The enabled camera on an active object tagged "MainCamera", else the first enabled camera in the scene.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject root in Engine.Roots)
                    foreach (Camera cam in root.GetComponentsInChildren<Camera>())
                    {
                        if (!cam.enabled)
                            continue;
                        if (cam.gameObject.tag == "MainCamera")
                            return cam;
                        if (first == null)
                            first = cam;
                    }
                // Falling back to an untagged camera is this stub's own; Unity's Camera.main gives
                // null when no enabled camera is tagged MainCamera.
                return first;
            }
        }

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        // Orthographic projection: the screen's height spans twice orthographicSize around the camera's position.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Always treated as orthographic here; Unity projects through the field of view when
            // the camera is set to perspective.
            float unitsPerPixel = 2f * m_OrthographicSize / Screen.height;
            Vector3 offset = new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
            return transform.position + transform.rotation * offset;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(position));
        }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField]
        AudioClip m_Clip;
        [SerializeField]
        float m_Volume = 1f;
        bool mPlaying;
        float mStartedAt;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        // Playing from Play() until Stop() or until the clip's length has gone by.
        public bool isPlaying
        {
            // A clip made here has length 0, so this is false as soon as Play() returns; Unity
            // reports true for as long as the clip plays.
            get { return mPlaying && m_Clip != null && Time.time - mStartedAt < m_Clip.length; }
        }

        public void Play()
        {
            mPlaying = m_Clip != null;
            mStartedAt = Time.time;
        }

        public void Stop()
        {
            mPlaying = false;
        }
    }

    public sealed class AudioListener : Behaviour
    {
        static float sVolume = 1f;

        public static float volume
        {
            get { return sVolume; }
            set { sVolume = Mathf.Clamp01(value); }
        }
    }

    public class Renderer : Component
    {
        [SerializeField]
        Material m_Material;

        public Material material
        {
            get { return m_Material; }
            set { m_Material = value; }
        }
    }

    public class Collider : Component
    {
        [SerializeField]
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }
    }

    public sealed class BoxCollider : Collider
    {
        [SerializeField]
        Vector3 m_Center;
        [SerializeField]
        Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }
    }

    public sealed class ParticleSystem : Component
    {
        bool mPlaying;

        public bool isPlaying
        {
            get { return mPlaying; }
        }

        public void Play()
        {
            mPlaying = true;
        }
    }
}
