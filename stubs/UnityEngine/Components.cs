// Stand-in for the Unity components the scripts use (not Unity itself): sound, renderers,
// colliders, rigidbodies and animations. There is no renderer or physics: sounds print a line,
// and the host sends the collisions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
    }

    public class Renderer : Behaviour
    {
        Material[] kept = new Material[0];

        // A copy both ways: changing a slot of the array read does nothing until it is set back.
        public Material[] materials
        {
            get => (Material[])kept.Clone();
            set => kept = (Material[])value.Clone();
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Collider : Behaviour
    {
    }

    public class BoxCollider : Collider
    {
    }

    public class CharacterController : Collider
    {
        public float radius, height;
    }

    public class ControllerColliderHit
    {
        public GameObject gameObject;
    }

    public class Collision
    {
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Animator : Behaviour
    {
    }

    public enum WrapMode { Once = 1, Loop = 2 }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        public float speed = 1, time, length;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip;
        public WrapMode wrapMode;

        public AnimationState this[string name] => states[name];

        public void AddClip(AnimationClip clip, string newName) => states[newName] = new AnimationState { length = clip.length };

        public void CrossFade(string animation)
        {
            if (!states.ContainsKey(animation))
                Console.WriteLine("error: the animation state " + animation + " could not be played because it couldn't be found");
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }
}
