// Stand-in for Unity's camera and rendering types: no pixels, only the state the game reads and
// writes (colours, materials, render textures) and the camera's world/viewport/screen mapping.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public RenderTexture targetTexture;
        [SerializeField] float aspectOverride = -1;

        public static Camera main
        {
            get { return Engine.cameras.FirstOrDefault(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy && c.tag == "MainCamera"); }
        }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return aspectOverride > 0 ? aspectOverride : (float)pixelWidth / pixelHeight; } set { aspectOverride = value; } }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }
    }

    public class Texture : Object
    {
        public int width = 1, height = 1;
    }
    public class RenderTexture : Texture
    {
        public int antiAliasing = 1;
        /// <summary>
        /// Does nothing here, whereas Unity's Release frees the texture's hardware resources.
        /// </summary>
        public void Release() { }
    }
    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public void SetColor(string name, Color value) { properties[name] = value; }
        public void SetFloat(string name, float value) { properties[name] = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        [SerializeField] Material m_Material;
        public Material material
        {
            get { return m_Material ?? (m_Material = new Material()); }
            set { m_Material = value; }
        }
        /// <summary>
        /// Only the main camera's view, widened by one unit, around the transform's position is
        /// checked, whereas Unity reports visibility to any camera, based on the renderer's bounds.
        /// </summary>
        public bool isVisible
        {
            get
            {
                Camera cam = Camera.main;
                if (!enabled || !gameObject.activeInHierarchy || cam == null) return false;
                Vector3 p = transform.position, c = cam.transform.position;
                float h = cam.orthographicSize + 1, w = cam.orthographicSize * cam.aspect + 1;
                return Math.Abs(p.x - c.x) <= w && Math.Abs(p.y - c.y) <= h;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
