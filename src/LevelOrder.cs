/*
 * Holds an inspector-editable list of per-level records, and the component switches off its own
 * updates at start so it only serves as data.
 */
using UnityEngine;

public class LevelOrder : MonoBehaviour
{
    public BeaversLevelInfo[] _LevelInfo;

    void Start()
    {
        enabled = false;
    }

    [System.Serializable]
    public class BeaversLevelInfo
    {
        public string _level;
        public bool _IsMachinesPresent;
        public int _OneStarThreshold;
        public int _TwoStarThreshold;
        public int _ThreeStarThreshold;
    }
}
