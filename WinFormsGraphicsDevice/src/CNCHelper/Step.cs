using Microsoft.Xna.Framework;

namespace CNCHelper
{
	/// <summary>
	/// One point of a toolpath and the G-code word written before it.
	/// </summary>
	public class Step
	{
		public float X;
		public float Y;
		public float Z;
		public string preCode;
		/// <summary>
		/// Cleared on steps that optimizeSteps must keep.
		/// </summary>
		public bool canOptimize = true;

		public Step()
		{
		}

		public Step(float x, float y, float z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		public Step(Vector3 position)
			: this(position.X, position.Y, position.Z)
		{
		}
	}
}
