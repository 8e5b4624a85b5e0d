/*
 * Serializable list of ammunition kinds, from fish to small rabbit.
 */
using System;

[Serializable]
public enum AmmoType
{
    FISH,
    BEEHIVE,
    RABBIT,
    SQUIREL,
    SKUNK,
    MOOSE,
    SMALL_RABBIT
}
