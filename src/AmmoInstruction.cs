/*
 * Pairs an ammo type with its help instruction; serializable for Unity's inspector.
 */
using UnityEngine;

[System.Serializable]
public class AmmoInstruction
{
    public AmmoType _AmmoType;
    public HelpInstruction _Instruction;
}
