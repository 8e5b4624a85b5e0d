/*
 * Per-chapter settings record with no logic; the Serializable attribute lets Unity serialize it
 * inside another object's fields.
 */
using System;
using UnityEngine;


    [Serializable]
    public class ChaptersInfo
    {
        public string _SceneName;
        public int _NumberOfLevels;
        public GameObject _AmmoLaunch;
        public int _StarsCountToUnlockNextChapter;
        public string _LeaderBoardId;
    }
