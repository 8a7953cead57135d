// Stand-in for Fungus: Parallax, which moves a background layer with the main camera by a
// fraction of the camera's offset (its placed position is where it sits with the camera at
// the origin), easing toward that spot each frame. MoveAllParallaxImmediately is the game's
// own addition to this library: it snaps every layer to its spot at once, e.g. after the
// camera jumps.
using System.Collections.Generic;
using UnityEngine;

namespace Fungus
{
    public class Parallax : MonoBehaviour
    {
        static readonly List<Parallax> active = new List<Parallax>();

        /// <summary>How much of the camera's movement the layer follows (0 still, 1 with it).</summary>
        public Vector2 parallaxScale = new Vector2(0.25f, 0f);
        /// <summary>How fast it eases toward its spot (per second); 0 snaps.</summary>
        public float smoothing = 5f;

        Vector3 origin;
        bool hasOrigin;

        public static void MoveAllParallaxImmediately()
        {
            foreach (Parallax p in active.ToArray()) p.transform.position = p.Target();
        }

        protected virtual void OnEnable()
        {
            if (!active.Contains(this)) active.Add(this);
        }

        protected virtual void OnDisable() => active.Remove(this);

        protected virtual void LateUpdate()
        {
            Vector3 target = Target();
            transform.position = smoothing <= 0f ? target : Vector3.Lerp(transform.position, target, Mathf.Clamp01(smoothing * Time.deltaTime));
        }

        Vector3 Target()
        {
            if (!hasOrigin)
            {
                origin = transform.position;
                hasOrigin = true;
            }
            Camera cam = Camera.main;
            if (cam == null) return transform.position;
            Vector3 c = cam.transform.position;
            return new Vector3(origin.x + c.x * parallaxScale.x, origin.y + c.y * parallaxScale.y, origin.z);
        }
    }
}
