using UnityEngine;

// Holds a texture on a view (the pixel pictures' art and number textures).
public class TextureInfo : MonoBehaviour
{
    public Texture2D texture;
}
