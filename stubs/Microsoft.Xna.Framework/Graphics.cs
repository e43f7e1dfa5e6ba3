// Stand-in for XNA's renderer (no registry serves XNA for net48): every call is accepted and
// nothing is drawn; Present fills the window it is given with the last Clear colour.
using System;
using System.Windows.Forms;

namespace Microsoft.Xna.Framework.Graphics
{
    public struct VertexPositionColor
    {
        public Vector3 Position;
        public Color Color;

        public VertexPositionColor(Vector3 position, Color color)
        {
            Position = position;
            Color = color;
        }
    }

    public struct VertexPositionNormalTexture
    {
        public Vector3 Position;
        public Vector3 Normal;
        public Vector2 TextureCoordinate;
    }

    public enum PrimitiveType
    {
        TriangleList,
        LineList,
        LineStrip,
    }

    public enum GraphicsProfile
    {
        HiDef,
    }

    public class GraphicsAdapter
    {
        public static GraphicsAdapter DefaultAdapter { get { return new GraphicsAdapter(); } }
    }

    public class PresentationParameters
    {
        public int BackBufferWidth;
        public int BackBufferHeight;
        public IntPtr DeviceWindowHandle;
    }

    public struct Viewport
    {
        public int Width;
        public int Height;

        /// <summary>
        /// x and y are dropped here, unlike XNA's Viewport, which keeps them as X and Y.
        /// </summary>
        public Viewport(int x, int y, int width, int height)
        {
            Width = width;
            Height = height;
        }

        public float AspectRatio
        {
            get { return Width == 0 || Height == 0 ? 0f : (float)Width / Height; }
        }
    }

    public class RasterizerState
    {
        public static readonly RasterizerState CullClockwise = new RasterizerState();
        public static readonly RasterizerState CullCounterClockwise = new RasterizerState();
    }

    public class DepthStencilState
    {
        public static readonly DepthStencilState None = new DepthStencilState();
        public static readonly DepthStencilState Default = new DepthStencilState();
    }

    public class SamplerState
    {
        public static readonly SamplerState LinearClamp = new SamplerState();
    }

    public class SamplerStateCollection
    {
        private readonly SamplerState[] states = new SamplerState[16];

        public SamplerState this[int index]
        {
            get { return states[index]; }
            set { states[index] = value; }
        }
    }

    public class Texture2D
    {
    }

    public class GraphicsDevice : IDisposable
    {
        private Color clearColor = Color.Black;

        /// <summary>
        /// adapter and profile are ignored and no hardware device is created, unlike XNA.
        /// </summary>
        public GraphicsDevice(GraphicsAdapter adapter, GraphicsProfile graphicsProfile, PresentationParameters presentationParameters)
        {
            PresentationParameters = presentationParameters;
            Viewport = new Viewport(0, 0, presentationParameters.BackBufferWidth, presentationParameters.BackBufferHeight);
            SamplerStates = new SamplerStateCollection();
            RasterizerState = RasterizerState.CullCounterClockwise;
            DepthStencilState = DepthStencilState.Default;
        }

        public PresentationParameters PresentationParameters { get; private set; }
        public Viewport Viewport { get; set; }
        public RasterizerState RasterizerState { get; set; }
        public DepthStencilState DepthStencilState { get; set; }
        public SamplerStateCollection SamplerStates { get; private set; }

        /// <summary>
        /// Only stores the parameters; XNA rebuilds the back buffer at the new size.
        /// </summary>
        public void Reset(PresentationParameters presentationParameters)
        {
            PresentationParameters = presentationParameters;
        }

        public void Clear(Color color)
        {
            clearColor = color;
        }

        /// <summary>
        /// Draws nothing, unlike XNA.
        /// </summary>
        public void DrawUserPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int primitiveCount) where T : struct
        {
        }

        /// <summary>
        /// Both rectangles are ignored here; XNA uses them to choose the part of the back buffer
        /// and of the window.
        /// </summary>
        public void Present(System.Drawing.Rectangle? sourceRectangle, System.Drawing.Rectangle? destinationRectangle, IntPtr overrideWindowHandle)
        {
            Control window = Control.FromHandle(overrideWindowHandle);
            if (window == null)
                return;
            using (System.Drawing.Graphics g = window.CreateGraphics())
            using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(clearColor.A, clearColor.R, clearColor.G, clearColor.B)))
            {
                g.FillRectangle(brush, window.ClientRectangle);
            }
        }

        public void Dispose()
        {
        }
    }

    public class DirectionalLight
    {
        public Vector3 DiffuseColor;
        public Vector3 Direction;
        public bool Enabled;
    }

    public class EffectPass
    {
        /// <summary>
        /// Does nothing here; in XNA it sets the effect's shaders and parameters on the device.
        /// </summary>
        public void Apply()
        {
        }
    }

    public class EffectPassCollection
    {
        private readonly EffectPass[] passes = { new EffectPass() };

        public EffectPass this[int index]
        {
            get { return passes[index]; }
        }
    }

    public class EffectTechnique
    {
        public EffectTechnique()
        {
            Passes = new EffectPassCollection();
        }

        public EffectPassCollection Passes { get; private set; }
    }

    public class BasicEffect
    {
        public BasicEffect(GraphicsDevice device)
        {
            CurrentTechnique = new EffectTechnique();
            DirectionalLight0 = new DirectionalLight();
            DirectionalLight1 = new DirectionalLight();
            DirectionalLight2 = new DirectionalLight();
            World = View = Projection = Matrix.Identity;
            DiffuseColor = Vector3.One;
        }

        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }
        public bool VertexColorEnabled { get; set; }
        public bool TextureEnabled { get; set; }
        public Texture2D Texture { get; set; }
        public Vector3 DiffuseColor { get; set; }
        public Vector3 SpecularColor { get; set; }
        public float SpecularPower { get; set; }
        public DirectionalLight DirectionalLight0 { get; private set; }
        public DirectionalLight DirectionalLight1 { get; private set; }
        public DirectionalLight DirectionalLight2 { get; private set; }
        public EffectTechnique CurrentTechnique { get; private set; }

        /// <summary>
        /// Only switches the three lights on; XNA's version also sets their directions and colours
        /// and the ambient light.
        /// </summary>
        public void EnableDefaultLighting()
        {
            DirectionalLight0.Enabled = DirectionalLight1.Enabled = DirectionalLight2.Enabled = true;
        }
    }
}
