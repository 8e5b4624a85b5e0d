/// <summary>
/// Names three kinds of damage replacement: texture, mesh or prefab.
/// </summary>
public enum DamageReplaceType
{
    TEXTURE,
    MESH,
    PREFAB
}
