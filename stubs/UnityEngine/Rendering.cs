// Stand-in for Unity's cameras, physics, meshes, lines, audio, textures and WWW (UnityEngine).
// Nothing is drawn or heard: rays and raycasts are computed, audio prints what it plays, and
// textures keep only their name and size.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		// The enabled camera tagged "MainCamera".
		public static Camera mainCamera {
			get {
				foreach (GameObject go in Host.objects) {
					Camera camera = go.camera;
					if (go.tag == "MainCamera" && go.activeInHierarchy && camera != null && camera.enabled) {
						return camera;
					}
				}
				return null;
			}
		}

		// Through the pixel (from the bottom-left), from the camera's position.
		public Ray ScreenPointToRay(Vector3 position) {
			float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float aspect = (float)Screen.width / Screen.height;
			var local = new Vector3((2 * position.x / Screen.width - 1) * h * aspect, (2 * position.y / Screen.height - 1) * h, 1);
			return new Ray(transform.position, transform.rotation * local);
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public int triangleIndex;
		public Vector3 point;
	}

	public static class Physics
	{
		// The nearest hit on the triangles of enabled mesh colliders of active objects.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit();
			direction.Normalize();
			bool found = false;
			foreach (GameObject go in Host.objects) {
				MeshCollider collider = go.GetComponent<MeshCollider>();
				if (collider == null || !collider.enabled || collider.sharedMesh == null || !go.activeInHierarchy) {
					continue;
				}
				Vector3[] vertices = Array.ConvertAll(collider.sharedMesh.vertices, go.transform.TransformPoint);
				int[] triangles = collider.sharedMesh.triangles;
				for (int i = 0; i + 2 < triangles.Length; i += 3) {
					float distance;
					if (Intersect(origin, direction, vertices[triangles[i]], vertices[triangles[i + 1]], vertices[triangles[i + 2]], out distance)
						&& (!found || distance < hitInfo.distance)) {
						found = true;
						hitInfo.collider = collider;
						hitInfo.distance = distance;
						hitInfo.triangleIndex = i / 3;
						hitInfo.point = origin + direction * distance;
					}
				}
			}
			return found;
		}

		// Möller–Trumbore, either face.
		static bool Intersect(Vector3 origin, Vector3 direction, Vector3 a, Vector3 b, Vector3 c, out float distance) {
			distance = 0;
			Vector3 e1 = b - a, e2 = c - a;
			Vector3 p = Vector3.Cross(direction, e2);
			float det = Vector3.Dot(e1, p);
			if (Math.Abs(det) < 1e-9f) {
				return false;
			}
			Vector3 s = origin - a;
			float u = Vector3.Dot(s, p) / det;
			Vector3 q = Vector3.Cross(s, e1);
			float v = Vector3.Dot(direction, q) / det;
			distance = Vector3.Dot(e2, q) / det;
			return u >= 0 && v >= 0 && u + v <= 1 && distance >= 0;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];

		// Normals serve only a renderer, and there is none.
		public void RecalculateNormals() { }
	}

	public class MeshFilter : Component
	{
		Mesh ownMesh;

		// Its own mesh, made on first use.
		public Mesh mesh {
			get {
				if (ownMesh == null) {
					ownMesh = new Mesh();
				}
				return ownMesh;
			}
		}

		internal override Component Copy() {
			var copy = (MeshFilter)base.Copy();
			if (ownMesh != null) {
				copy.ownMesh = new Mesh { name = ownMesh.name, vertices = ownMesh.vertices, uv = ownMesh.uv, triangles = ownMesh.triangles };
			}
			return copy;
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Material(Shader shader) { this.shader = shader; }
	}

	// Keeps its colours and points.
	public class LineRenderer : Component
	{
		public bool enabled = true;
		public Material material;
		internal Color startColor, endColor;
		internal List<Vector3> points = new List<Vector3>();

		public void SetColors(Color start, Color end) {
			startColor = start;
			endColor = end;
		}

		public void SetVertexCount(int count) {
			while (points.Count > count) {
				points.RemoveAt(points.Count - 1);
			}
			while (points.Count < count) {
				points.Add(Vector3.zero);
			}
		}

		public void SetPosition(int index, Vector3 position) { points[index] = position; }
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public AudioClip(string name, float length) {
			this.name = name;
			this.length = length;
		}
	}

	// Prints a line naming each clip it plays or stops.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
			Console.WriteLine("audio: play " + ClipName(clip) + (loop ? " (loop)" : string.Empty));
		}

		public void Stop() {
			isPlaying = false;
			Console.WriteLine("audio: stop " + ClipName(clip));
		}

		public void PlayOneShot(AudioClip oneShot) { Console.WriteLine("audio: one shot " + ClipName(oneShot)); }

		internal static string ClipName(AudioClip clip) { return clip == null ? "-" : clip.name; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;

		// The inset placed at the object's position as a fraction of the screen, from the bottom-left.
		public Rect GetScreenRect() {
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}
	}

	// Reads a file:// URL at once; a PNG becomes a texture sized from its header.
	public class WWW : IDisposable
	{
		public string url { get; private set; }
		public string error { get; private set; }
		public Texture2D texture { get; private set; }

		public WWW(string url) {
			this.url = url;
			string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
			if (!File.Exists(path)) {
				error = "Couldn't open file " + path;
				return;
			}
			byte[] png = File.ReadAllBytes(path);
			if (png.Length < 24) {
				error = "Not a PNG file: " + path;
				return;
			}
			texture = new Texture2D(BigEndian(png, 16), BigEndian(png, 20)) { name = Path.GetFileName(path) };
		}

		static int BigEndian(byte[] data, int offset) {
			return data[offset] << 24 | data[offset + 1] << 16 | data[offset + 2] << 8 | data[offset + 3];
		}

		// The file was read whole in the constructor: nothing stays open.
		public void Dispose() { }
	}
}
