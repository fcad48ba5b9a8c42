/*
 * A plain holder for a sprite texture with its position, velocity, alive flag and colour array;
 * the constructor sets only the sprite.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Balloon_Boy
{
    public class GameObject
    {
        public Texture2D sprite;
        public Vector2 position;
        public Vector2 velocity;
        public bool alive;
        public Color[] data;

        public GameObject(Texture2D loadedTexture)
        {
            sprite = loadedTexture;
        }
    }
}
