// Stand-in for Unity's 2D physics as the game uses it: trigger colliders that send
// OnTriggerEnter2D when two enabled colliders on active objects begin to overlap after a fixed
// step, a layer collision matrix and layer names. Rigidbody2D holds state only.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        /// <summary>
        /// Every collider is tested as a circle whose radius is half the larger lossy-scale axis,
        /// not by its real shape as in Unity.
        /// </summary>
        internal virtual float Extent() { return 0.5f * Scale(); }
        internal float Scale() { Vector3 s = transform.lossyScale; return Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
        internal Vector2 Center() { return (Vector2)transform.TransformPoint(offset); }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Extent() { return radius * Scale(); }
    }

    public class Rigidbody2D : Component
    {
    }

    public struct LayerMask
    {
        internal static readonly string[] names = new string[32];
        public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
        /// <summary>The host names the layers, as Unity's tag manager does.</summary>
        public static void SetLayerName(int layer, string name) { names[layer] = name; }
    }

    public static class Physics2D
    {
        static readonly bool[,] ignored = new bool[32, 32];
        static HashSet<long> touching = new HashSet<long>();

        public static void IgnoreLayerCollision(int a, int b, bool ignore) { ignored[a, b] = ignored[b, a] = ignore; }

        internal static void Reset()
        {
            Array.Clear(ignored, 0, ignored.Length);
            Array.Clear(LayerMask.names, 0, LayerMask.names.Length);
            touching.Clear();
        }

        internal static void Step()
        {
            // Overlaps start here without any Rigidbody2D or trigger flag, whereas Unity sends
            // trigger messages only when at least one collider of the pair has a Rigidbody2D.
            List<Collider2D> live = Engine.colliders.Where(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy).ToList();
            var byLayer = live.GroupBy(c => c.gameObject.layer).ToList();
            var now = new HashSet<long>();
            var begun = new List<KeyValuePair<Collider2D, Collider2D>>();
            for (int i = 0; i < byLayer.Count; i++)
                for (int j = i; j < byLayer.Count; j++)
                {
                    if (ignored[byLayer[i].Key, byLayer[j].Key]) continue;
                    List<Collider2D> a = byLayer[i].ToList(), b = byLayer[j].ToList();
                    var centers = b.Select(c => c.Center()).ToList();
                    var extents = b.Select(c => c.Extent()).ToList();
                    foreach (Collider2D ca in a)
                    {
                        Vector2 pa = ca.Center();
                        float ea = ca.Extent();
                        for (int k = i == j ? b.IndexOf(ca) + 1 : 0; k < b.Count; k++)
                        {
                            Collider2D cb = b[k];
                            if (cb.gameObject == ca.gameObject) continue;
                            float r = ea + extents[k];
                            if ((pa - centers[k]).sqrMagnitude > r * r) continue;
                            int x = Math.Min(ca.GetInstanceID(), cb.GetInstanceID()), y = Math.Max(ca.GetInstanceID(), cb.GetInstanceID());
                            long key = ((long)x << 32) | (uint)y;
                            now.Add(key);
                            if (!touching.Contains(key)) begun.Add(new KeyValuePair<Collider2D, Collider2D>(ca, cb));
                        }
                    }
                }
            touching = now;
            foreach (var pair in begun)
            {
                if (pair.Key.destroyed || pair.Value.destroyed) continue;
                Engine.Send(pair.Key.gameObject, "OnTriggerEnter2D", pair.Value);
                if (pair.Value.destroyed || pair.Key.destroyed) continue;
                Engine.Send(pair.Value.gameObject, "OnTriggerEnter2D", pair.Key);
            }
        }
    }
}
