using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Balloon_Boy
{
    public class MenuItem
    {
        //the flight's menu item has no text, and Draw draws it all the same
        public string Text = "";
        public Vector2 position;
        public Vector2 Origin;
        public bool Selected;
        public SpriteFont font;
        public Color Color;
    }
}
