/*
 * Holds one bit's run settings as public fields, defaulting to a 0.125-inch ball nose, with a
 * short label and a field-by-field match.
 */
using System;

namespace CNCHelper
{
	/// <summary>
	/// A router bit and how it is run. Saved inside projects with BinaryFormatter.
	/// </summary>
	[Serializable]
	public class BitData
	{
		public float diameter = 0.125f;
		public float passDepth = 0.125f;
		public float passOverlap = 0.02f;
		public float feedSpeed = 40f;
		public int spindleSpeed = 18000;
		public bool spindleCW = true;
		public Units units = Units.Inch;
		public BitType bitType = BitType.BallNose;

		public override string ToString()
		{
			// A 0.125-inch BallNose bit gives "0.125in BallNose", and "0.###" drops trailing
			// zeros, so 3.0 prints as "3".
			return diameter.ToString("0.###") + (units == Units.Inch ? "in " : "mm ") + bitType;
		}

		public bool IsSame(BitData other)
		{
			// A null other gives false, and floats are compared exactly.
			return other != null && diameter == other.diameter && passDepth == other.passDepth
				&& passOverlap == other.passOverlap && feedSpeed == other.feedSpeed
				&& spindleSpeed == other.spindleSpeed && spindleCW == other.spindleCW
				&& units == other.units && bitType == other.bitType;
		}
	}
}
