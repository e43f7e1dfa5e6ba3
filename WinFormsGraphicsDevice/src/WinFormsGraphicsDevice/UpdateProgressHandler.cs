/*
 * Declares a callback type that receives a progress value as a float.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WinFormsGraphicsDevice
{
	public delegate void UpdateProgressHandler( float progress );
}
