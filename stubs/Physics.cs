// A stand-in for Unity's physics, written for this game: colliders are boxes along the world axes,
// centred on their object and neither turned nor scaled.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Collider : Component
{
    public Vector3 size = Vector3.one;
    public bool isTrigger;

    internal Vector3 min => transform.position - size / 2;
    internal Vector3 max => transform.position + size / 2;
}

public class BoxCollider : Collider
{
}

public class CharacterController : Collider
{
    /// <summary>Stops along each axis at solid boxes, and tells each trigger it enters.</summary>
    public void Move(Vector3 motion)
    {
        var before = Physics.Touching(this).ToList();
        Physics.Move(transform, this, motion);
        foreach (var trigger in Physics.Touching(this).Where(c => c.isTrigger).Except(before).ToList())
        {
            trigger.gameObject.Send("OnTriggerEnter", this);
        }
    }
}

public enum ForceMode { Impulse }

/// <summary>No gravity or drag: each frame moves the body by its velocity, up to solid boxes.</summary>
public class Rigidbody : Component
{
    public float mass = 1;
    public Vector3 velocity;

    /// <summary>An impulse changes the velocity by force / mass.</summary>
    public void AddForce(Vector3 force, ForceMode mode) => velocity += force / mass;
}

public class Animator : Component
{
    readonly Dictionary<string, bool> bools = new();

    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.GetValueOrDefault(name);
}

public class Camera : Component
{
    public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
}

public struct LayerMask
{
    public int value;

    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new() { value = value };
}

public struct RaycastHit
{
    public Transform transform;
}

public static class Physics
{
    /// <summary>The nearest box ahead within the distance and mask; a box around the origin is not hit.</summary>
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
    {
        hitInfo = default;
        float nearest = maxDistance;
        foreach (var c in Colliders(layerMask))
        {
            // A zero direction divides to infinities, which leave that axis open or shut.
            float enter = float.MinValue, exit = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float a = (c.min[i] - origin[i]) / direction[i], b = (c.max[i] - origin[i]) / direction[i];
                enter = Math.Max(enter, Math.Min(a, b));
                exit = Math.Min(exit, Math.Max(a, b));
            }
            if (enter > 0 && enter <= exit && enter <= nearest)
            {
                nearest = enter;
                hitInfo.transform = c.transform;
            }
        }
        return hitInfo.transform != null;
    }

    public static bool CheckSphere(Vector3 position, float radius, int layerMask) => Colliders(layerMask).Any(c =>
    {
        var closest = position;
        for (int i = 0; i < 3; i++)
        {
            closest[i] = Mathf.Clamp(closest[i], c.min[i], c.max[i]);
        }
        return (closest - position).magnitude <= radius;
    });

    internal static IEnumerable<Collider> Touching(Collider self) =>
        Colliders(~0).Where(c => c != self && Enumerable.Range(0, 3).All(i => c.min[i] < self.max[i] && self.min[i] < c.max[i]));

    /// <summary>Moves one axis at a time, and takes back a step that ends inside a solid box.</summary>
    internal static void Move(Transform body, Collider self, Vector3 motion)
    {
        for (int i = 0; i < 3; i++)
        {
            var from = body.position;
            var to = from;
            to[i] += motion[i];
            body.position = to;
            if (self && Touching(self).Any(c => !c.isTrigger))
            {
                body.position = from;
            }
        }
    }

    static IEnumerable<Collider> Colliders(int layerMask) =>
        Object.FindObjectsOfType<Collider>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0);
}
