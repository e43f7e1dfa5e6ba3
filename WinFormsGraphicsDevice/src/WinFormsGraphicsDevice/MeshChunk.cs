namespace WinFormsGraphicsDevice
{
	/// <summary>
	/// One part of the carved mesh; carveToMesh makes one per three million vertices.
	/// </summary>
	public class MeshChunk
	{
	}
}
