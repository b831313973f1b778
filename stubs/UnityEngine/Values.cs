// Stand-in for the Unity engine (UnityEngine): the value types that the game calls, a plain
// replacement with only the members it and the tweens use.
namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z){
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b){ return new Vector3(a.x+b.x, a.y+b.y, a.z+b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b){ return new Vector3(a.x-b.x, a.y-b.y, a.z-b.z); }
		public static Vector3 operator *(Vector3 a, float d){ return new Vector3(a.x*d, a.y*d, a.z*d); }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b) : this(r, g, b, 1){
		}

		public Color(float r, float g, float b, float a){
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color operator +(Color c, Color d){ return new Color(c.r+d.r, c.g+d.g, c.b+d.b, c.a+d.a); }
		public static Color operator -(Color c, Color d){ return new Color(c.r-d.r, c.g-d.g, c.b-d.b, c.a-d.a); }
		public static Color operator *(Color c, float f){ return new Color(c.r*f, c.g*f, c.b*f, c.a*f); }
	}

	/// <summary>
	/// x and y are the top-left corner in GUI coordinates, y measured down from the top.
	/// </summary>
	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height){
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public enum TextAnchor
	{
		MiddleCenter
	}
}
