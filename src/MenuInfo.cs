/*
 * Holds two rectangles, a boolean flag and a row or column count for Unity.
 */
using UnityEngine;
[System.Serializable]
public class MenuInfo 
{
    public Rect _MenuRect;
    public Rect _ItemRect;
    public bool _IsCol;
    public int _NoOfRowOrColumns;
    

}
