using UnityEngine;
using UnityEngine.UI;

namespace Zombie3D
{
    /// <summary>
    /// One row of the achievement page: the group's current tier, the progress toward it and the
    /// claim button, which is usable once the tier is reached.
    /// </summary>
    public class AchievementUIItem : MonoBehaviour
    {
        public Text desc;
        public Text progress;
        public Text reward;
        public Button btnGet;

        protected AchievementGroup group;
        protected int currentValue;

        public void Init(AchievementGroup _group, int _currentValue)
        {
            group = _group;
            currentValue = _currentValue;
            AchievementItem item = group.nextItem;
            desc.text = string.Format(group.desc, item.goal);
            progress.text = Mathf.Min(currentValue, item.goal) + "/" + item.goal;
            reward.text = "+" + item.reward;
            btnGet.interactable = group.isComplete;
        }

        public void OnGetPressed()
        {
            if (!group.isComplete)
            {
                return;
            }
            Singleton<SoundManager>.Instance.PlayEffect(Singleton<ResourceConfigScript>.Instance.btnAudio);
            GameApp.GetInstance().GetGameState().Alert_cash(group.nextItem.reward);
            group.Receive();
            GameApp.GetInstance().Save();

            // 显示下一档, 全部领完则移除该行
            if (group.nextItem == null)
            {
                Destroy(gameObject);
                return;
            }
            group.Judge(currentValue);
            Init(group, currentValue);
        }
    }
}
