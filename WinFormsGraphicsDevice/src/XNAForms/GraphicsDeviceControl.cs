using System;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Graphics;

namespace XNAForms
{
	/// <summary>
	/// A control that owns a graphics device for its window: Initialize once the device exists,
	/// Draw whenever it is painted and a redraw was asked for, then Present into the window.
	/// </summary>
	public abstract class GraphicsDeviceControl : Control
	{
		private GraphicsDevice graphicsDevice;
		private volatile bool redraw = true;

		public GraphicsDevice GraphicsDevice { get { return graphicsDevice; } }

		/// <summary>
		/// False: draw only when updateDraw asks. True: draw on every paint (XNAViewer keeps repainting then).
		/// </summary>
		public bool RealtimeDraw { get; set; }

		protected abstract void Initialize();
		protected abstract void Draw();

		/// <summary>
		/// Asks for a redraw; safe from any thread.
		/// </summary>
		public void updateDraw()
		{
			redraw = true;
			if (!IsHandleCreated || IsDisposed)
				return;
			try
			{
				if (InvokeRequired)
					BeginInvoke(new MethodInvoker(Invalidate));
				else
					Invalidate();
			}
			catch (InvalidOperationException)
			{
				// the window went away between the check and the call
			}
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			if (DesignMode || graphicsDevice != null)
				return;
			PresentationParameters parameters = new PresentationParameters();
			parameters.BackBufferWidth = Math.Max(ClientSize.Width, 1);
			parameters.BackBufferHeight = Math.Max(ClientSize.Height, 1);
			parameters.DeviceWindowHandle = Handle;
			graphicsDevice = new GraphicsDevice(GraphicsAdapter.DefaultAdapter, GraphicsProfile.HiDef, parameters);
			Initialize();
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			if (graphicsDevice != null)
			{
				graphicsDevice.Dispose();
				graphicsDevice = null;
			}
			base.OnHandleDestroyed(e);
		}

		/// <summary>
		/// The device paints the whole window, so the background is left alone once it exists.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (graphicsDevice == null)
				base.OnPaintBackground(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (graphicsDevice == null)
				return;
			PresentationParameters parameters = graphicsDevice.PresentationParameters;
			if (parameters.BackBufferWidth < ClientSize.Width || parameters.BackBufferHeight < ClientSize.Height)
			{
				parameters.BackBufferWidth = Math.Max(parameters.BackBufferWidth, ClientSize.Width);
				parameters.BackBufferHeight = Math.Max(parameters.BackBufferHeight, ClientSize.Height);
				graphicsDevice.Reset(parameters);
			}
			graphicsDevice.Viewport = new Viewport(0, 0, Math.Max(ClientSize.Width, 1), Math.Max(ClientSize.Height, 1));
			if (redraw || RealtimeDraw)
			{
				redraw = false;
				Draw();
			}
			graphicsDevice.Present(null, null, Handle);
		}
	}
}
