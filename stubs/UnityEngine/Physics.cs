// Stand-in for the Unity engine's physics (not rebuilt): axis-aligned boxes, a ray cast on a layer
// mask, and the overlap test behind trigger events.
using System;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 min;
        public Vector3 max;

        public bool Intersects(Bounds other)
        {
            // Every test here is strict, so boxes that only touch do not intersect, whereas
            // Unity's Bounds.Intersects uses <= and >= and counts a shared face.
            return min.x < other.max.x && other.min.x < max.x
                && min.y < other.max.y && other.min.y < max.y
                && min.z < other.max.z && other.min.z < max.z;
        }
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;

        public abstract Bounds bounds { get; }
    }

    /// <summary>
    /// The world box is the position plus center, its size scaled by the local scale.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;

        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.localScale;
                Vector3 half = new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), Math.Abs(size.z * scale.z)) / 2f;
                // The center is added unscaled and rotation is ignored, whereas Unity's
                // BoxCollider transforms both center and size by the object's full world matrix.
                Vector3 middle = transform.position + center;
                return new Bounds { min = middle - half, max = middle + half };
            }
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            // The direction is stored as given, whereas Unity's Ray normalizes it, so Raycast
            // distances here are in lengths of the given direction.
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Vector3 point;
        public Collider collider;
        public float distance;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest box on a layer of the mask that the ray enters within maxDistance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (GameObject go in Engine.scene)
            {
                if ((layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                foreach (Component component in go.components)
                {
                    Collider collider = component as Collider;
                    float distance;
                    if (collider != null && Enter(ray, collider.bounds, out distance) && distance <= maxDistance
                        && (!found || distance < hitInfo.distance))
                    {
                        found = true;
                        hitInfo = new RaycastHit { transform = go.transform, collider = collider, distance = distance,
                            point = ray.origin + ray.direction * distance };
                    }
                }
            }
            return found;
        }

        static bool Enter(Ray ray, Bounds box, out float distance)
        {
            float near = 0f;
            float far = float.MaxValue;
            float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] min = { box.min.x, box.min.y, box.min.z };
            float[] max = { box.max.x, box.max.y, box.max.z };
            for (int axis = 0; axis < 3; axis++)
            {
                if (direction[axis] == 0f)
                {
                    if (origin[axis] < min[axis] || origin[axis] > max[axis])
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (min[axis] - origin[axis]) / direction[axis];
                float t2 = (max[axis] - origin[axis]) / direction[axis];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far && near > 0f;
        }
    }
}
