// Stand-in for the Unity engine: the plain components, assets and attributes that the scripts use.
// Art is a blank placeholder: materials, textures, sprites and meshes are named objects only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Mesh : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = new Material[0];
        public Material sharedMaterial;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Camera : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
    }

    /// <summary>Remembers the parameters and triggers that it is given.</summary>
    public class Animator : Behaviour
    {
        [NonSerialized] readonly HashSet<string> triggers = new HashSet<string>();

        /// <summary>Nothing is animated here, so a parameter has no effect.</summary>
        public void SetFloat(string name, float value)
        {
        }

        public void SetTrigger(string name) => triggers.Add(name);

        /// <summary>True for a trigger that has been set.</summary>
        public bool GetBool(string name) => triggers.Contains(name);
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}

namespace UnityEngine.Serialization
{
    // The namespace of the scripts' using lines; nothing in it is called.
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
    }
}

namespace UnityEngine.SocialPlatforms
{
    // The namespace of the scripts' using lines; nothing in it is called.
    public interface ISocialPlatform
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete,
        PathPartial,
        PathInvalid
    }

    /// <summary>
    /// Open ground with no navmesh: while enabled with a path it walks straight to the destination at
    /// speed, facing its way, and lands exactly on it.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        Vector3 destination;

        public bool hasPath { get; private set; }
        public bool pathPending => false;
        public NavMeshPathStatus pathStatus => NavMeshPathStatus.PathComplete;
        public Vector3 velocity { get; private set; }
        public Vector3 desiredVelocity => velocity;
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, destination) : 0f;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        public void Resume()
        {
        }

        internal void Move(float dt)
        {
            Vector3 way = destination - transform.position;
            if (!hasPath || way.magnitude <= speed * dt)
            {
                if (hasPath)
                    transform.position = destination;
                velocity = Vector3.zero;
                return;
            }
            velocity = way.normalized * speed;
            transform.position += velocity * dt;
            var flat = new Vector3(way.x, 0f, way.z);
            if (flat.sqrMagnitude > 0f)
                transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
