// Stand-in for the Unity engine: placeholder assets, renderers, audio, lights, particles and quality settings.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Vector2 mainTextureOffset;
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            mainTextureOffset = source.mainTextureOffset;
        }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Color GetColor(string property)
        {
            Color c;
            return colors.TryGetValue(property, out c) ? c : Color.white;
        }
        public void SetColor(string property, Color c) { colors[property] = c; }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Width and height are ignored in this stub; Unity's Texture2D constructor allocates a
        /// texture of that size.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public class RenderTexture : Texture { }
    public class AudioClip : Object { }
    public class GUISkin : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material mat;
        bool ownMaterial;

        // Like Unity, the first use of material gives this renderer its own copy.
        public Material material
        {
            get
            {
                if (!ownMaterial) { mat = mat == null ? new Material() : new Material(mat); ownMaterial = true; }
                return mat;
            }
        }

        /// <summary>
        /// Centred on the position and sized by lossyScale here, unlike Unity, whose bounds enclose
        /// the rendered mesh in world space.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

        internal override Component Clone()
        {
            Renderer r = (Renderer)base.Clone();
            r.ownMaterial = false;
            return r;
        }
    }

    public class MeshRenderer : Renderer { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool mute;
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public float minEmission, maxEmission, minEnergy, maxEnergy;
        public Vector3 localVelocity;
    }

    public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }

    public static class QualitySettings
    {
        public static QualityLevel currentLevel = QualityLevel.Good;
    }

    public static class Graphics
    {
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { }
    }
}
