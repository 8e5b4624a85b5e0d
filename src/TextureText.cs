using UnityEngine;

/// <summary>
/// Text drawn from a texture font.
/// </summary>
public class TextureText : MonoBehaviour
{
}
