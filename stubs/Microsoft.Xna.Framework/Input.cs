// Stand-in for XNA's keyboard input (no registry serves XNA for net48). The key state is kept
// from the Windows Forms key messages of the thread that first asks for it.
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// Only Space is declared in this stub, whereas XNA's Keys enumeration names every key.
    /// </summary>
    public enum Keys
    {
        Space = 32,
    }

    public struct KeyboardState
    {
        private readonly HashSet<int> down;

        internal KeyboardState(HashSet<int> down)
        {
            this.down = down;
        }

        public bool IsKeyDown(Keys key)
        {
            return down != null && down.Contains((int)key);
        }
    }

    public static class Keyboard
    {
        private static readonly KeyFilter filter = new KeyFilter();
        private static bool installed;

        public static KeyboardState GetState()
        {
            lock (filter)
            {
                if (!installed)
                {
                    Application.AddMessageFilter(filter);
                    installed = true;
                }
                return new KeyboardState(new HashSet<int>(filter.Down));
            }
        }

        private class KeyFilter : IMessageFilter
        {
            private const int WM_KEYDOWN = 0x100;
            private const int WM_KEYUP = 0x101;
            private const int WM_KILLFOCUS = 0x8;
            internal readonly HashSet<int> Down = new HashSet<int>();

            public bool PreFilterMessage(ref Message m)
            {
                lock (this)
                {
                    if (m.Msg == WM_KEYDOWN)
                        Down.Add((int)m.WParam.ToInt64() & 0xFFFF);
                    else if (m.Msg == WM_KEYUP)
                        Down.Remove((int)m.WParam.ToInt64() & 0xFFFF);
                    else if (m.Msg == WM_KILLFOCUS)
                        Down.Clear();
                }
                return false;
            }
        }
    }
}
