// Stand-in for the Unity engine: components that hold values, with no physics, renderer or sound device behind them.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider { }
    public class SphereCollider : Collider { }
    public class CapsuleCollider : Collider { }

    public class WheelCollider : Collider
    {
        public float motorTorque;
        public float brakeTorque;
        public float steerAngle;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public Vector3 centerOfMass;
        public RigidbodyConstraints constraints;
        public float drag;

        /// <summary>No physics here: the force goes straight into the velocity.</summary>
        public void AddForce(Vector3 force) { velocity = velocity + force / mass; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        /// <summary>
        /// This is a fixed 16:9 default that no screen size changes, whereas Unity's Camera.aspect
        /// follows the screen or target texture unless it is set.
        /// </summary>
        public float aspect = 16f / 9f;

        public static Camera main
        {
            get
            {
                foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = g.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            float z = p.z == 0f ? 1e-5f : p.z;
            return new Vector3(0.5f + 0.5f * p.x / (z * tan * aspect), 0.5f + 0.5f * p.y / (z * tan), p.z);
        }
    }

    public class AudioClip : Object { }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public float pitch = 1f;
        public float spatialBlend;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public AudioRolloffMode rolloffMode;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop is called, with or without a clip, whereas in Unity it
        /// turns false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>No sound device: the clip is not heard.</summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Texture : Object { }
    public class Sprite : Object { }
    public class GUITexture : Behaviour { }

    public class Terrain : Behaviour
    {
        public float detailObjectDensity = 1f;
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SkinnedMeshRenderer : Renderer { }
}
