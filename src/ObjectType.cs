/*
 * Serializable object categories; NONE is the default value as zero.
 */
using System;

[Serializable]
public enum ObjectType
{
    NONE,
    WOOD,
    METAL,
    CHAIN,
    TNT,
    MISC,
    GNOME,
    METAL_AND_GLASS,
    CARDBOARD,
    WOODENLOG,
    ENEMY
}
