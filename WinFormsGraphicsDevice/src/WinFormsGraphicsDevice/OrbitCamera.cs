using System;
using Microsoft.Xna.Framework;

namespace WinFormsGraphicsDevice
{
	/// <summary>
	/// A camera that circles LookAt at Distance. Theta turns it around the Z axis and Phi tilts it
	/// away from Z; at Theta = Phi = 0 it looks straight down the Z axis with Y up.
	/// </summary>
	public class OrbitCamera
	{
		public Vector3 LookAt = Vector3.Zero;
		public float Distance = 5;
		public float Theta;
		public float Phi;
		public float FieldOfView = 1;
		public float AspectRatio = 1;
		public float NearPlaneDistance = 0.01f;
		public float FarPlaneDistance = 1000;

		public Matrix View = Matrix.Identity;
		public Matrix Projection = Matrix.Identity;

		/// <summary>
		/// The camera's up vector for the current angles.
		/// </summary>
		public Vector3 Up
		{
			get
			{
				float cosPhi = (float)Math.Cos(Phi);
				return new Vector3(-cosPhi * (float)Math.Sin(Theta), cosPhi * (float)Math.Cos(Theta), (float)Math.Sin(Phi));
			}
		}

		/// <summary>
		/// The unit vector from the camera towards LookAt.
		/// </summary>
		public Vector3 Direction
		{
			get
			{
				float sinPhi = (float)Math.Sin(Phi);
				return -new Vector3(sinPhi * (float)Math.Sin(Theta), -sinPhi * (float)Math.Cos(Theta), (float)Math.Cos(Phi));
			}
		}

		public Vector3 Position
		{
			get { return LookAt - Direction * Distance; }
		}

		public void Update()
		{
			View = Matrix.CreateLookAt(Position, LookAt, Up);
			if (AspectRatio > 0)
				Projection = Matrix.CreatePerspectiveFieldOfView(FieldOfView, AspectRatio, NearPlaneDistance, FarPlaneDistance);
		}
	}
}
