// Stand-in for Unity's small components and assets (Animator, Renderer, Canvas, AudioSource, Sprite,
// Texture, AudioClip, Material, TextAsset, AnimationCurve, CharacterController) and inspector attributes.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Components here mostly store their properties with no behaviour, and Animator plays no
    /// clips: it only tracks a state name and the time elapsed since it started.
    /// </summary>
    public class Animator : Behaviour
    {
        private string state = "";
        private float playedAt;
        private float playedAtUnscaled;
        private float startNormalized;

        /// <summary>UnscaledTime: the animation runs on while the game is paused.</summary>
        public AnimatorUpdateMode updateMode { get; set; }

        public void Play(string stateName)
        {
            Play(stateName, -1, 0f);
        }

        /// <summary>
        /// The layer argument is ignored, so one state is kept for all layers, unlike Unity, where
        /// each layer plays its own state.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            Restart();
            startNormalized = normalizedTime;
        }

        /// <summary>The current state plays from its start again (as when the object is activated).</summary>
        internal void Restart()
        {
            playedAt = Time.time;
            playedAtUnscaled = Time.unscaledTime;
            startNormalized = 0f;
        }

        /// <summary>normalizedTime grows by 1 per second since the last Play or activation.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float since = updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledTime - playedAtUnscaled : Time.time - playedAt;
            return new AnimatorStateInfo(state, startNormalized + since);
        }
    }

    public enum AnimatorUpdateMode
    {
        Normal = 0,
        /// <summary>
        /// Unity also defines AnimatePhysics = 1, which is absent here.
        /// </summary>
        UnscaledTime = 2
    }

    public struct AnimatorStateInfo
    {
        private readonly string state;

        internal AnimatorStateInfo(string state, float normalizedTime)
        {
            this.state = state;
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; }

        public bool IsName(string name)
        {
            return state != null && (state == name || name.EndsWith("." + state));
        }
    }

    [Serializable]
    public class AnimationCurve
    {
    }

    public class CharacterController : Component
    {
        public Vector3 center { get; set; }
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;
    }

    public class Renderer : Component
    {
        public Material material { get; set; }
        public int sortingOrder { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Stop is called, even for a non-looping clip, whereas in
            // Unity it turns false when the clip ends.
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute
    {
    }

    public sealed class MultilineAttribute : PropertyAttribute
    {
        public MultilineAttribute(int lines = 3)
        {
        }
    }
}
