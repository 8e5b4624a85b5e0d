/*
 * Bundles a help texture, help text and integer text id, serializable for Unity.
 */
using UnityEngine;
[System.Serializable]
public class HelpInstruction
{
    public Texture2D _HelpTexture;
    public string _HelpText;
    public int _HelpTextId;
}
