/*
 * Serializable choice between two UI aspect ratios, 3:2 and 16:10.
 */
using System;

[Serializable]
public enum UiAspectRatio
{
    AspectRatio_3x2,
    AspectRatio_16x10
}
