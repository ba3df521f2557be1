// Stand-in for the Unity engine (not Unity itself): animation, particles, text meshes, sprites,
// colliders and the camera, with no renderer, physics or assets: clips are blank placeholders with a length.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public string name;
        public float time;
        public float speed = 1;
    }

    public class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> states = new List<AnimationState>();
        AnimationState playing;
        float playTime, playSpeed;

        public AnimationClip clip;

        public void AddClip(AnimationClip clip, string newName)
        {
            states.Add(new AnimationState { clip = clip, name = newName });
        }

        void Start(AnimationState state)
        {
            playing = state;
            playTime = state.time;
            playSpeed = state.speed;
            state.time = 0;
        }

        public void Play()
        {
            if (clip == null) return;
            AnimationState state = states.Find(s => s.clip == clip) ?? new AnimationState { clip = clip, name = clip.name };
            Start(state);
        }

        public void CrossFade(string animation)
        {
            AnimationState state = states.Find(s => s.name == animation);
            if (state == null) Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!");
            else Start(state);
        }

        /// <summary>
        /// Unlike Unity, which starts the queued clip once the current one ends, this stub ignores
        /// the fade length and the queue mode and switches at once.
        /// </summary>
        public void CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { CrossFade(animation); }

        public bool isPlaying { get { return playing != null && playTime < playing.clip.length && playTime >= 0; } }

        public bool IsPlaying(string name) { return isPlaying && playing.name == name; }

        internal void Advance(float deltaTime) { if (playing != null) playTime += deltaTime * playSpeed; }

        public IEnumerator GetEnumerator() { return states.GetEnumerator(); }

        internal override void Cloned()
        {
            var copies = new List<AnimationState>();
            foreach (AnimationState s in states) copies.Add(new AnimationState { clip = s.clip, name = s.name, time = s.time, speed = s.speed });
            states = copies;
            playing = null;
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>
        /// Only stores the value: there is no state machine here, so, unlike Unity's Animator, no
        /// transition or clip follows.
        /// </summary>
        public void SetBool(string name, bool value) { bools[name] = value; }

        internal override void Cloned() { bools = new Dictionary<string, bool>(bools); }
    }

    public class ParticleSystem : Component
    {
        public float playbackSpeed = 1;
        public bool loop = true;
        public float startSpeed = 5;

        /// <summary>Nothing is simulated: 0 once loop is off, else 1.</summary>
        public int particleCount { get { return loop ? 1 : 0; } }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = new Color(1, 1, 1, 1);
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Material
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject g = GameObject.FindWithTag("MainCamera");
                return g == null ? null : g.GetComponent<Camera>();
            }
        }

        /// <summary>A plain orthographic view 10 units high centred on the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // The camera's rotation and projection settings and the z of the screen point are
            // ignored, whereas Unity places the point the given z distance in front of the camera.
            Vector3 c = transform.position;
            float unit = 10f / Screen.height;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * unit, c.y + (position.y - Screen.height / 2f) * unit, c.z);
        }
    }
}
