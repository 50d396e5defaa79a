// Part of the plain stand-in for the Unity engine: assets and rendering data - textures, movie
// textures, fonts, text assets, materials, meshes, MeshFilter, Renderer, legacy Animation and
// AnimationState, the legacy ParticleEmitter, and Resources (reads .wav clips from
// EngineHost.ResourcesPath). Nothing is drawn or animated on screen; the objects hold their data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        private readonly int texWidth;
        private readonly int texHeight;

        protected Texture(int width, int height)
        {
            texWidth = width;
            texHeight = height;
        }

        public int width { get { return texWidth; } }
        public int height { get { return texHeight; } }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : base(width, height) { }
    }

    // A movie has no frames here: Play only marks it playing.
    public class MovieTexture : Texture
    {
        public bool loop;

        // Not an engine member: the host makes placeholder movies of a given size.
        public MovieTexture(int width, int height) : base(width, height) { }

        internal bool playing;

        // Nothing is rendered: a playing movie is shown as such by the host's `show`.
        public void Play() { playing = true; }
    }

    public class Font : Object
    {
    }

    public class TextAsset : Object
    {
        private readonly string content;

        public TextAsset(string text) { content = text ?? ""; }

        public string text { get { return content; } }
    }

    public class Material : Object
    {
        public Texture mainTexture;

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
        }
    }

    public class Mesh : Object
    {
        public Bounds bounds;

        public Mesh() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
        // The engine's mesh getter hands out a copy of its own; sharedMesh is the asset itself.
        public Mesh sharedMesh { get { return mesh; } }
    }

    public class Renderer : Component
    {
        private Material shared;
        private Material instance;
        public bool enabled = true;

        public Material sharedMaterial { get { return shared; } set { shared = value; } }

        // As in the engine, the first read of material gives this renderer its own copy of the
        // shared material; an assigned material is used as it is.
        public Material material
        {
            get
            {
                if (shared && (object)shared != (object)instance)
                {
                    instance = new Material(shared);
                    instance.name = shared.name + " (Instance)";
                    shared = instance;
                }
                return shared;
            }
            set { shared = instance = value; }
        }

        internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
        {
            base.CopyFrom(source, map);
            instance = null;
        }
    }

    public class AnimationClip : Object
    {
        private readonly float clipLength;

        public AnimationClip(string name, float length)
        {
            this.name = name;
            clipLength = length;
        }

        public float length { get { return clipLength; } }
    }

    // A state plays its clip once on the scaled clock (Time.time) at its speed.
    public class AnimationState
    {
        private float speedValue = 1f;
        private float baseTime;
        private float startedAt;
        private bool playing;
        public string name;
        public AnimationClip clip;
        public int layer;

        internal AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip;
            this.name = name;
        }

        private float Raw { get { return playing ? baseTime + (Time.time - startedAt) * speedValue : baseTime; } }
        private bool Done { get { return !clip || Raw >= clip.length; } }

        public float speed
        {
            get { return speedValue; }
            set
            {
                baseTime = Raw;
                startedAt = Time.time;
                speedValue = value;
            }
        }

        public float time { get { return playing && Done ? 0f : Raw; } }

        public bool enabled
        {
            get { return playing && !Done; }
            set
            {
                baseTime = value && Done ? 0f : time;
                startedAt = Time.time;
                playing = value;
            }
        }

        // Play keeps a state that is already running where it is; otherwise it starts from 0.
        internal void Start() { if (!enabled) enabled = true; }

        internal void Stop()
        {
            playing = false;
            baseTime = 0f;
        }

        internal AnimationState Copy()
        {
            AnimationState copy = new AnimationState(clip, name);
            copy.speedValue = speedValue;
            copy.layer = layer;
            return copy;
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        private List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip;

        public AnimationState this[string name]
        {
            get { return states.Find(s => s.name == name); }
        }

        // A clip added under a name already in use replaces that state.
        public void AddClip(AnimationClip clip, string newName)
        {
            if (!clip)
            {
                Debug.LogError("AddClip: the clip is null");
                return;
            }
            int index = states.FindIndex(s => s.name == newName);
            if (index >= 0) states[index] = new AnimationState(clip, newName);
            else states.Add(new AnimationState(clip, newName));
        }

        public bool Play() { return Play(PlayMode.StopSameLayer); }

        public bool Play(PlayMode mode)
        {
            if (!clip) return false;
            AnimationState state = states.Find(s => s.name == clip.name && (object)s.clip == (object)clip)
                ?? states.Find(s => (object)s.clip == (object)clip);
            if (state == null)
            {
                Debug.LogWarning("Default clip could not be found in attached animations list.");
                return false;
            }
            return PlayState(state, mode);
        }

        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        public bool Play(string animation, PlayMode mode)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            return PlayState(state, mode);
        }

        private bool PlayState(AnimationState state, PlayMode mode)
        {
            foreach (AnimationState other in states)
                if (other != state && (mode == PlayMode.StopAll || other.layer == state.layer)) other.Stop();
            state.Start();
            return true;
        }

        public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

        // An Instantiate copy gets its own states, so changing it leaves the original alone.
        internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
        {
            base.CopyFrom(source, map);
            states = ((Animation)source).states.ConvertAll(s => s.Copy());
        }
    }

    public struct Particle
    {
        public Vector3 position;
        public Color color;
        public float energy;
    }

    public class ParticleEmitter : Component
    {
        private List<Particle> live = new List<Particle>();
        public bool emit = true;
        public float minSize = 0.1f;
        public float maxSize = 0.1f;
        public float minEnergy = 3f;
        public float maxEnergy = 3f;
        public float minEmission = 10f;
        public float maxEmission = 15f;

        // Reading gives a copy; writing replaces the live particles, dropping those without energy.
        public Particle[] particles
        {
            get { return live.ToArray(); }
            set { live = new List<Particle>(value ?? new Particle[0]).FindAll(p => p.energy > 0f); }
        }

        public int particleCount { get { return live.Count; } }

        public void Emit() { Emit(Mathf.RoundToInt(Random.Range(minEmission, maxEmission))); }

        public void Emit(int count)
        {
            Vector3 at = transform.position;
            for (int i = 0; i < count; i++)
            {
                Particle p = new Particle();
                p.position = at;
                p.color = Color.white;
                p.energy = Random.Range(minEnergy, maxEnergy);
                Random.Range(minSize, maxSize); // the size draw: keeps the random sequence
                live.Add(p);
            }
        }

        public void ClearParticles() { live.Clear(); }

        // Live particles are not part of a copy made by Instantiate.
        internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
        {
            base.CopyFrom(source, map);
            live = new List<Particle>();
        }
    }

    // Assets under EngineHost.ResourcesPath: <name>.wav AudioClips (length from the header),
    // <name>.png Texture2Ds (size from the header) and <name>.mat Materials, a text file whose line
    // names the resource path of its main texture. Loading the same unchanged file again gives
    // the same object, as in the engine.
    public static class Resources
    {
        private static readonly Dictionary<string, KeyValuePair<DateTime, Object>> cache = new Dictionary<string, KeyValuePair<DateTime, Object>>();

        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(EngineHost.ResourcesPath, path) + Extension(systemTypeInstance);
            return File.Exists(file) ? LoadFile(file) : null;
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string folder = Path.Combine(EngineHost.ResourcesPath, path);
            if (!Directory.Exists(folder)) return new Object[0];
            List<Object> assets = new List<Object>();
            foreach (string file in Directory.GetFiles(folder, "*" + Extension(systemTypeInstance), SearchOption.AllDirectories))
            {
                Object asset = LoadFile(file);
                if (asset) assets.Add(asset);
            }
            return assets.ToArray();
        }

        private static string Extension(Type type)
        {
            if (type.IsAssignableFrom(typeof(AudioClip))) return ".wav";
            return type.IsAssignableFrom(typeof(Material)) ? ".mat" : ".png";
        }

        private static Object LoadFile(string file)
        {
            string full = Path.GetFullPath(file);
            DateTime stamp = File.GetLastWriteTimeUtc(full);
            KeyValuePair<DateTime, Object> cached;
            if (cache.TryGetValue(full, out cached) && cached.Key == stamp && cached.Value) return cached.Value;
            string name = Path.GetFileNameWithoutExtension(full);
            Object asset = null;
            try { asset = full.EndsWith(".wav") ? ReadWav(full, name) : full.EndsWith(".png") ? ReadPng(full) : ReadMaterial(full); }
            catch (IOException e) { Debug.LogWarning("Could not read asset " + full + ": " + e.Message); }
            if (asset)
            {
                asset.name = name;
                cache[full] = new KeyValuePair<DateTime, Object>(stamp, asset);
            }
            else Debug.LogWarning("Not a readable asset: " + full);
            return asset;
        }

        // The width and height stand big-endian in the IHDR chunk, 16 bytes into the file.
        private static Texture2D ReadPng(string file)
        {
            byte[] head = new byte[24];
            using (Stream s = File.OpenRead(file))
                if (s.Read(head, 0, 24) < 24 || Encoding.ASCII.GetString(head, 12, 4) != "IHDR") return null;
            return new Texture2D(head[16] << 24 | head[17] << 16 | head[18] << 8 | head[19], head[20] << 24 | head[21] << 16 | head[22] << 8 | head[23]);
        }

        private static Material ReadMaterial(string file)
        {
            Material material = new Material();
            material.mainTexture = (Texture)Load(File.ReadAllText(file).Trim(), typeof(Texture2D));
            return material;
        }

        // Walks the RIFF chunks: "fmt " gives channels, sample rate and bits, "data" the byte count.
        private static AudioClip ReadWav(string file, string name)
        {
            using (BinaryReader r = new BinaryReader(File.OpenRead(file)))
            {
                Stream s = r.BaseStream;
                if (s.Length < 12 || Tag(r) != "RIFF") return null;
                r.ReadUInt32();
                if (Tag(r) != "WAVE") return null;
                long channels = 0, sampleRate = 0, bits = 0, byteRate = 0, dataSize = -1;
                while (s.Length - s.Position >= 8 && (dataSize < 0 || sampleRate == 0))
                {
                    string id = Tag(r);
                    long size = r.ReadUInt32();
                    long next = s.Position + size + (size & 1);
                    if (id == "fmt " && size >= 16)
                    {
                        r.ReadUInt16();
                        channels = r.ReadUInt16();
                        sampleRate = r.ReadUInt32();
                        byteRate = r.ReadUInt32();
                        r.ReadUInt16();
                        bits = r.ReadUInt16();
                    }
                    else if (id == "data") dataSize = Math.Min(size, s.Length - s.Position);
                    s.Position = next;
                }
                long bytesPerSecond = sampleRate * channels * bits / 8;
                if (bytesPerSecond <= 0) bytesPerSecond = byteRate;
                if (dataSize < 0 || bytesPerSecond <= 0) return null;
                return new AudioClip(name, (float)((double)dataSize / bytesPerSecond));
            }
        }

        private static string Tag(BinaryReader r) { return Encoding.ASCII.GetString(r.ReadBytes(4)); }
    }
}
