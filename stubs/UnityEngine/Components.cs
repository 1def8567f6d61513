// Stand-in for UnityEngine (Unity engine): Renderer, MeshRenderer, MeshFilter, Mesh, TextMesh, AudioSource, AudioListener,
// ParticleSystem. State only, no rendering, sound or particles.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool enabledField = true;
        private Material[] materialsField = new Material[0];

        public bool enabled { get { return enabledField; } set { enabledField = value; } }

        /// <summary>The first material; made on first use when the renderer has none.</summary>
        public Material material
        {
            get
            {
                if (materialsField.Length == 0) materialsField = new[] { new Material() };
                return materialsField[0];
            }
            set
            {
                if (materialsField.Length == 0) materialsField = new Material[1];
                materialsField[0] = value;
            }
        }

        /// <summary>A copy of the array, as in Unity; assign to change it.</summary>
        public Material[] materials
        {
            get { return (Material[])materialsField.Clone(); }
            set { materialsField = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        /// <summary>No geometry is kept: an empty box at the object's world position.</summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        internal override void OnCloned() { materialsField = (Material[])materialsField.Clone(); }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public int[] triangles { get; set; }
        public Color32[] colors32 { get; set; }
        public Vector2[] uv { get; set; }
        public bool isDynamic { get; private set; }

        public Mesh()
        {
            Clear();
        }

        public void Clear()
        {
            vertices = new Vector3[0];
            triangles = new int[0];
            colors32 = new Color32[0];
            uv = new Vector2[0];
        }

        public void MarkDynamic() { isDynamic = true; }

    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; }
        public Font font { get; set; }
        public TextAlignment alignment { get; set; }
        public TextAnchor anchor { get; set; }
        public int fontSize { get; set; }
        public float characterSize { get; set; }
        public Color color { get; set; }

        public TextMesh()
        {
            characterSize = 1f;
            anchor = TextAnchor.UpperLeft;
            alignment = TextAlignment.Left;
        }
    }

    public sealed class AudioListener : Behaviour
    {
    }

    /// <summary>
    /// Sound state only. A played clip counts as playing until Stop, or, when not looping, until its length has
    /// passed in game time (blank clips have length 0 and so stop on the next frame). Pause keeps the position.
    /// </summary>
    public sealed class AudioSource : Behaviour, IFrameTicked
    {
        private bool playing;
        private bool paused;
        private float position;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; }
        public float pitch { get; set; }
        public bool playOnAwake { get; set; }

        public AudioSource()
        {
            volume = 1f;
            pitch = 1f;
            playOnAwake = true;
        }

        public bool isPlaying { get { return playing && !paused; } }
        public float time { get { return position; } set { position = value; } }

        public void Play()
        {
            playing = clip != null;
            paused = false;
            position = 0f;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            position = 0f;
        }

        public void Pause() { if (playing) paused = true; }

        void IFrameTicked.Tick(float deltaTime)
        {
            if (!playing || paused || clip == null) return;
            position += deltaTime * Math.Abs(pitch);
            if (position >= clip.length)
            {
                if (loop) position = clip.length > 0f ? position % clip.length : 0f;
                else Stop();
            }
        }
    }

    /// <summary>Particle state only: nothing is ever emitted, so particleCount stays 0.</summary>
    public sealed class ParticleSystem : Component
    {
        private bool playing;
        private bool paused;

        public bool enableEmission { get; set; }
        public float emissionRate { get; set; }
        public bool loop { get; set; }
        public Color startColor { get; set; }
        public float startSize { get; set; }
        public float duration { get; set; }
        public bool playOnAwake { get; set; }
        public float time { get; set; }

        public ParticleSystem()
        {
            enableEmission = true;
            emissionRate = 10f;
            loop = true;
            startColor = Color.white;
            startSize = 1f;
            duration = 5f;
            playOnAwake = true;
        }

        public int particleCount { get { return 0; } }
        public bool isPlaying { get { return playing && !paused; } }

        public void Play() { playing = true; paused = false; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { if (playing) paused = true; }
        public void Clear() { }
        public void Emit(int count) { }
    }
}
