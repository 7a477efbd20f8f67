using System.Collections.Generic;
using UnityEngine;

namespace Zombie3D
{
    /// <summary>
    /// The tier chain of one AchievementType. Only the tier at curIndex is shown; isComplete marks
    /// it reached, and isReceive is set once the last tier has been paid.
    /// </summary>
    public class AchievementGroup
    {
        public AchievementType type;
        // 描述, {0} 为目标值
        public string desc;
        public List<AchievementItem> items = new List<AchievementItem>();
        public int curIndex;
        public bool isComplete;
        public bool isReceive;

        public AchievementItem nextItem
        {
            get { return curIndex < items.Count ? items[curIndex] : null; }
        }

        string Key
        {
            get { return "achievement_" + type; }
        }

        public void Load()
        {
            curIndex = PlayerPrefs.GetInt(Key + "_index", 0);
            isComplete = PlayerPrefs.GetInt(Key + "_complete", 0) == 1;
            isReceive = nextItem == null;
        }

        /// <summary>
        /// Marks the current tier reached; it stays reached until its reward is taken.
        /// </summary>
        public void Judge(int value)
        {
            if (nextItem != null && !isComplete && value >= nextItem.goal)
            {
                isComplete = true;
                Save();
            }
        }

        /// <summary>
        /// The current tier's reward has been paid: moves on to the next tier.
        /// </summary>
        public void Receive()
        {
            curIndex++;
            isComplete = false;
            isReceive = nextItem == null;
            Save();
        }

        void Save()
        {
            PlayerPrefs.SetInt(Key + "_index", curIndex);
            PlayerPrefs.SetInt(Key + "_complete", isComplete ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
}
