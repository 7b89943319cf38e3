// Stand-in for Unity's physics types: colliders hold their shape, and no ray hits anything but the object that the
// host touches (nothing is laid out in space for real).
namespace UnityEngine
{
	public struct Ray
	{
		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}

		public Vector3 origin { get; set; }
		public Vector3 direction { get; set; }

	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Vector2 textureCoord { get; set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(ray, out hitInfo, maxDistance);
		}

		// Only the object that the host touches is hit, by its collider (the one a touchable object has).
		public static RaycastHit[] RaycastAll(Ray ray)
		{
			GameObject touched = Input.Touched;
			if (touched == null)
				return new RaycastHit[0];
			Collider collider = (Collider)touched.Find(typeof(Collider)) ?? touched.AddComponent<BoxCollider>();
			return new[] { new RaycastHit { collider = collider } };
		}
	}

	public struct LayerMask
	{
		// The project's layer list is not written down: built-in names keep their numbers, and each other name gets
		// the next user layer (8 on) the first time it is asked for.
		static readonly System.Collections.Generic.List<string> layers = new System.Collections.Generic.List<string> {
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", ""
		};

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			int i = layers.IndexOf(layerName);
			if (i < 0 && layers.Count < 32) {
				layers.Add(layerName);
				i = layers.Count - 1;
			}
			return i;
		}
	}
}
