/*
 * Declares two enums: five bit kinds and the two length units, inch and millimeter.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using WinFormsGraphicsDevice;

namespace CNCHelper
{
	public enum BitType
	{
		EndMill,
		BallNose,

		VCarve90,
		VCarve60,
		FlatEmbeddingBit,
	}

	public enum Units
	{
		Inch,
		Millimeter,
	}
}
