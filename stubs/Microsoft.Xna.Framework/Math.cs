// Stand-in for the XNA framework's math types (no registry serves XNA for net48). Written from
// this project's callers; the vector and matrix work is handed on to System.Numerics, which uses
// the same row-vector, right-handed convention.
using System;
using Num = System.Numerics;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// XNA's Vector2 carries many more operators and helpers; this stub offers only the constructor
    /// and scaling by a float.
    /// </summary>
    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static Vector2 operator *(Vector2 v, float s)
        {
            return new Vector2(v.X * s, v.Y * s);
        }
    }

    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float value) : this(value, value, value) { }

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector3 Zero { get { return new Vector3(0f); } }
        public static Vector3 One { get { return new Vector3(1f); } }
        public static Vector3 UnitX { get { return new Vector3(1f, 0f, 0f); } }
        public static Vector3 UnitY { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 UnitZ { get { return new Vector3(0f, 0f, 1f); } }

        internal Vector3(Num.Vector3 v) : this(v.X, v.Y, v.Z) { }
        internal Num.Vector3 ToNumerics() { return new Num.Vector3(X, Y, Z); }

        public float Length() { return ToNumerics().Length(); }
        public float LengthSquared() { return ToNumerics().LengthSquared(); }

        public void Normalize()
        {
            this = Normalize(this);
        }

        public static Vector3 Normalize(Vector3 v)
        {
            return new Vector3(Num.Vector3.Normalize(v.ToNumerics()));
        }

        public static float Dot(Vector3 a, Vector3 b)
        {
            return Num.Vector3.Dot(a.ToNumerics(), b.ToNumerics());
        }

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(Num.Vector3.Cross(a.ToNumerics(), b.ToNumerics()));
        }

        public static Vector3 Transform(Vector3 position, Matrix matrix)
        {
            return new Vector3(Num.Vector3.Transform(position.ToNumerics(), matrix.Value));
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Vector3 operator -(Vector3 v) { return new Vector3(-v.X, -v.Y, -v.Z); }
        public static Vector3 operator *(Vector3 v, float s) { return new Vector3(v.X * s, v.Y * s, v.Z * s); }
        public static Vector3 operator /(Vector3 v, float s) { return new Vector3(v.X / s, v.Y / s, v.Z / s); }
    }

    /// <summary>
    /// XNA's Matrix exposes its sixteen public fields M11 to M44, but this stub keeps the elements
    /// in an internal System.Numerics matrix, so code outside the assembly can only build, multiply
    /// and apply matrices through the members below.
    /// </summary>
    public struct Matrix
    {
        internal Num.Matrix4x4 Value;

        internal Matrix(Num.Matrix4x4 value)
        {
            Value = value;
        }

        public static Matrix Identity { get { return new Matrix(Num.Matrix4x4.Identity); } }

        public static Matrix CreateRotationZ(float radians)
        {
            return new Matrix(Num.Matrix4x4.CreateRotationZ(radians));
        }

        public static Matrix CreateScale(float x, float y, float z)
        {
            return new Matrix(Num.Matrix4x4.CreateScale(x, y, z));
        }

        public static Matrix CreateTranslation(Vector3 position)
        {
            return new Matrix(Num.Matrix4x4.CreateTranslation(position.ToNumerics()));
        }

        public static Matrix CreateLookAt(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector)
        {
            return new Matrix(Num.Matrix4x4.CreateLookAt(cameraPosition.ToNumerics(), cameraTarget.ToNumerics(), cameraUpVector.ToNumerics()));
        }

        public static Matrix CreatePerspectiveFieldOfView(float fieldOfView, float aspectRatio, float nearPlaneDistance, float farPlaneDistance)
        {
            return new Matrix(Num.Matrix4x4.CreatePerspectiveFieldOfView(fieldOfView, aspectRatio, nearPlaneDistance, farPlaneDistance));
        }

        public static Matrix operator *(Matrix a, Matrix b)
        {
            return new Matrix(a.Value * b.Value);
        }
    }

    public static class MathHelper
    {
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static float Max(float a, float b) { return Math.Max(a, b); }
    }

    public struct Point
    {
        public int X;
        public int Y;

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }
    }

    public struct Color
    {
        public byte R;
        public byte G;
        public byte B;
        public byte A;

        public Color(int r, int g, int b) : this(r, g, b, 255) { }

        /// <summary>
        /// The components are cast straight to byte, so a value above 255 or below 0 wraps (256
        /// becomes 0), whereas XNA's Color clamps such values into the 0 to 255 range.
        /// </summary>
        public Color(int r, int g, int b, int a)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }

        public Vector3 ToVector3()
        {
            return new Vector3(R / 255f, G / 255f, B / 255f);
        }

        public static Color Black { get { return new Color(0, 0, 0); } }
        public static Color White { get { return new Color(255, 255, 255); } }
        public static Color Red { get { return new Color(255, 0, 0); } }
        public static Color Green { get { return new Color(0, 128, 0); } }
        public static Color Blue { get { return new Color(0, 0, 255); } }
        public static Color DarkBlue { get { return new Color(0, 0, 139); } }
        public static Color DarkGray { get { return new Color(169, 169, 169); } }
        public static Color GreenYellow { get { return new Color(173, 255, 47); } }
        public static Color MediumPurple { get { return new Color(147, 112, 219); } }
        public static Color BurlyWood { get { return new Color(222, 184, 135); } }
    }
}
