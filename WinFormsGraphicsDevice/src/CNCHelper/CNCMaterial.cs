using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CNCHelper
{
	/// <summary>
	/// How the carved surface is shaded in the 3D preview.
	/// </summary>
	public class CNCMaterial
	{
		public string name = "Pine";
		public Color color = Color.BurlyWood;
		public float specStrength = 0.2f;
		public float specPow = 32f;
		public Texture2D texture;

		public override string ToString()
		{
			return name;
		}
	}
}
