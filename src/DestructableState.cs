/*
 * Serializable states a destructible object can report, starting with None.
 */
using System;

[Serializable]
public enum DestructableState
{
    None,
    Break,
    Tilt,
    Fall,
    HitGround,
    StrengthReduce
}
