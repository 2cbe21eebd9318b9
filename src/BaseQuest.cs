/*
 * A quest object counts its time limit down each frame and fails itself when the limit runs out,
 * or ends when Completed is called from outside. Either way it reports the outcome to the
 * QuestList set through SetParentQuestList, or to the global quest system when none was set, and
 * then destroys its own object. On success it also pays the rewards and can show an ending comic
 * over the user panel.
 */
using UnityEngine;
using UnityEngine.UI;


public class BaseQuest : MonoBehaviour {

    public enum QuestType { none, complex, custom, taxi, kill_man, buy_item, 
        racing, save_from_fire, goto_eatery, goto_cinema,
        goto_casino, hold_position, find_item, stop_car,
        steal_car, escape, burn, goto_point
    }
    public QuestType questType;

    QuestList _parentQuestList;

    public string name = "test";
    [SerializeField]
    float _startDelayTime = 5f;
    public string begin_text = "test", descr = "test", ending_text = "test";

    public int enames = 0;
    public int gold = 0;
    public int xp = 0;
    public float time = 100;
    public Sprite icon;
    public Transform endingComix;

    public float StartDelayTime
    {
        get
        {
            return _startDelayTime;
        }
    }

    /// <summary>
    /// Copy of the time limit taken in Start. The countdown runs only when that starting value was
    /// positive, so a quest created with time 0 never times out.
    /// </summary>
    float startTime = 0;
    // Use this for initialization
    void Start () {
        startTime = time;	
	}
	
	// Update is called once per frame
	void Update () {
        if (startTime > 0)
        {
            // With time 100 the quest fails after about 100 seconds of frames. It reports false
            // exactly as Completed(false) would.
            time -= Time.deltaTime;

            if (time < 0)
            {
                if (_parentQuestList != null)
                {
                    _parentQuestList.QuestCompleted(false);
                }
                else
                {
                    GTAQuestSystem.inst.QuestCompletedInter(false, true);
                }

                Destroy(this.gameObject);
            }
        }
	}

    public void SetParentQuestList(QuestList questList)
    {
        _parentQuestList = questList;
    }

    /// <summary>
    /// Rewards are paid only on success, and XP only when positive.
    /// </summary>
    public void Completed(bool success)
    {
        if (_parentQuestList != null)
        {
            _parentQuestList.QuestCompleted(success);
        }
        else
        {
            GTAQuestSystem.inst.QuestCompletedInter(success, true);
        }

        // Destroy takes effect only after the current frame, so the reward code below still runs
        // on this object.
        Destroy(this.gameObject);

        if (success)
        {
            AchievementsManager.AddGold(gold);

            if (xp > 0)
                AchievementsManager.AddXP(xp);

			if (endingComix) {
                var s = Instantiate(endingComix);
                // Parenting to the user panel and zeroing both offsets stretches the comic to fill
                // the panel at unit scale.
                s.SetParent(GameMenu.Instance.userPanel.transform);
                s.GetComponent<RectTransform>().localScale = Vector3.one;
                s.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                s.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            }

        }
    }

	void Work() {
	
	}
}
