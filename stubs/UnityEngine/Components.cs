// Stand-in for the Unity engine's built-in components and assets: Camera, colliders, Rigidbody, Material,
// Mesh, MeshFilter, ParticleSystem, TrailRenderer, AudioSource and AudioClip. Nothing is drawn or heard; each
// keeps the state the game sets so it can be read. Not Unity's code.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour { }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		internal virtual bool Overlaps(Collider other) { return false; }
	}

	/// <summary>Overlap is tested in world space; the radius scales with the object.</summary>
	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		internal override bool Overlaps(Collider other)
		{
			var s = other as SphereCollider;
			return s != null && Vector3.Distance(WorldCenter, s.WorldCenter) < WorldRadius + s.WorldRadius;
		}
	}

	public class Collision
	{
		public Collider collider;
	}

	/// <summary>Keeps a velocity and moves its object by it each frame; a force acts for one 0.02 s physics step.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public void AddForce(Vector3 force) { velocity = velocity + force * 0.02f; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Color[] colors = new Color[0];
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play(bool withChildren = true) { isPlaying = true; }
	}

	public class TrailRenderer : Component
	{
		public float time = 1f;
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop, mute;
		public bool isPlaying { get; private set; }
		/// <summary>The clip last played with PlayOneShot.</summary>
		public AudioClip lastOneShot { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void UnPause() { isPlaying = clip != null; }
		public void PlayOneShot(AudioClip c) { lastOneShot = c; }
	}
}
