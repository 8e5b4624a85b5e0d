using UnityEngine;
using System;

/**
 * Class describing how an Achievement is represented in the class
 *
 **/
[System.Serializable]
public class AchievementInfo
{
    /// <summary>
    /// Unity serializes public fields, so these are editable in the inspector.
    /// </summary>
    public string _Identifier;
    /// <summary>
    /// Stays null unless a texture is assigned.
    /// </summary>
    public Texture2D _Icon;
}
