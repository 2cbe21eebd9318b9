/*
 * Runs an endless taxi job loop. A passenger NPC is spawned at a start marker, walks into the
 * player's car once the car is near, and pays money when the car reaches the paired end marker.
 * Listeners on the CarEnterBtn.inst get-in and get-out events record which car the player drives
 * and change the stage, while Update checks distances and health every frame to move the stage
 * forward. Positions are used in array order and wrap around. After each completed ride or dead
 * passenger, a delayNextCar countdown in Update spawns the next passenger through ActiveSubQuest.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class TaxiPermanently : MonoBehaviour {

    public MiniMapMark taxiMiniMapMark;
    /// <summary>
    /// NONE means the passenger walks to its start marker. GO_TO_PASSENGER is set when the player
    /// enters a car and holds the passenger in place. TAKE_PASSENGER means the passenger is aboard
    /// and the end marker is shown.
    /// </summary>
    public enum STAGE_QUEST { NONE, GO_TO_PASSENGER, TAKE_PASSENGER };
    [System.Serializable]
    public class DataPositions
    {
        public GameObject startPosition;
        public GameObject endPosition;
    }
    /// <summary>
    /// Each entry pairs a pickup marker with its drop-off marker; both objects are switched active
    /// to show the current leg, so neither may be null.
    /// </summary>
    public DataPositions[] positions;
    [SerializeField]
    float distanceToCar = 5;
    /// <summary>
    /// Stays at -1 until the first sub-quest; NextDataPositions then moves it to 0.
    /// </summary>
    int indexPosition = -1;
    public int money = 100;

    bool isWaitNextCar = false;
    //задержка на спавн машины
    public float delayNextCar = 5f;
    float lastTimeWaitNextCar;

    public string idMessageComplite = "GoldEarned";

    STAGE_QUEST stageQuest;

    CharLife passenger_charLige;

    CarLife passenger_Car;
    Transform tr_playerCar;
    Transform tr_passenger;
    AICharacter botAIChar;

    /// <summary>
    /// Only subscribes when CarEnterBtn.inst already exists; otherwise Update subscribes once the
    /// instance appears. Re-enabled, it goes on with the current fare.
    /// </summary>
    private void OnEnable()
    {
        if (CarEnterBtn.inst)
        {
            carEnterBtn = CarEnterBtn.inst;
            carEnterBtn.OnGetInTheCar.AddListener(OnGetInTheCar);
            carEnterBtn.OnGetOutTheCar.AddListener(OnGetOutTheCar);
            if (indexPosition < 0)
                ActiveSubQuest();
        }
    }

    /// <summary>
    /// Unsubscribes from the button it subscribed to, if that still exists.
    /// </summary>
    private void OnDisable()
    {
        if (!carEnterBtn)
            return;
        carEnterBtn.OnGetInTheCar.RemoveListener(OnGetInTheCar);
        carEnterBtn.OnGetOutTheCar.RemoveListener(OnGetOutTheCar);
    }

    CarEnterBtn carEnterBtn;
    // Update is called once per frame
    void Update () {

        #region If new player enter add Listener and active quest
        // Subscribes here when the button instance appears after OnEnable; the !carEnterBtn check
        // keeps listeners from being added twice.
        if (CarEnterBtn.inst && !carEnterBtn)
        {
            carEnterBtn = CarEnterBtn.inst;
            carEnterBtn.OnGetInTheCar.AddListener(OnGetInTheCar);
            carEnterBtn.OnGetOutTheCar.AddListener(OnGetOutTheCar);
            ActiveSubQuest();
        }
        #endregion
        if (!carEnterBtn)
            return;

        #region Wait next car
        if (isWaitNextCar)
        {
            lastTimeWaitNextCar += Time.deltaTime;
            if (lastTimeWaitNextCar >= delayNextCar)
            {
                lastTimeWaitNextCar = 0;
                isWaitNextCar = false;
                ActiveSubQuest();
            }
            // The return skips all stage handling during the countdown, so the previous passenger
            // is left alone.
            return;
        }
        #endregion

        // Once the passenger is dead the index is pinned to 0 and a new sub-quest starts after
        // delayNextCar.
        if (passenger_charLige.CurrentHealth <= 0)
        {
            // Example: with the index at 0, the next ActiveSubQuest advances it to 1, so the
            // following passenger uses positions[1] when the array has more than one entry.
            indexPosition = 0;
            isWaitNextCar = true;
            return;
        }
        if (stageQuest == STAGE_QUEST.NONE)
        {
            taxiMiniMapMark.target = tr_passenger;
            // In NONE the AI walks toward the pickup marker.
            botAIChar.Follow(positions[indexPosition].startPosition.transform);
            if (!positions[indexPosition].startPosition.activeSelf)
                positions[indexPosition].startPosition.SetActive(true);
            if (positions[indexPosition].endPosition.activeSelf)
                positions[indexPosition].endPosition.SetActive(false);

            // The car check keeps PassangerGoToCar from running with no car; a true result means
            // the passenger has boarded, and the TAKE_PASSENGER block below then runs in the same
            // frame.
            if (tr_playerCar && PassangerGoToCar(tr_passenger, tr_playerCar))
                stageQuest = STAGE_QUEST.TAKE_PASSENGER;
        }
        if (stageQuest == STAGE_QUEST.GO_TO_PASSENGER)
        {
            taxiMiniMapMark.target = tr_passenger;
            // Following its own transform keeps the passenger standing where it is while the
            // player drives up.
            botAIChar.Follow(botAIChar.transform);
            if (!positions[indexPosition].startPosition.activeSelf)
                positions[indexPosition].startPosition.SetActive(true);
            if (positions[indexPosition].endPosition.activeSelf)
                positions[indexPosition].endPosition.SetActive(false);
            if (tr_playerCar && PassangerGoToCar(tr_passenger, tr_playerCar))
                stageQuest = STAGE_QUEST.TAKE_PASSENGER;
        }

        if (stageQuest == STAGE_QUEST.TAKE_PASSENGER)
        {
            if (positions[indexPosition].startPosition.activeSelf)
                positions[indexPosition].startPosition.SetActive(false);
            if (!positions[indexPosition].endPosition.activeSelf)
            {
                positions[indexPosition].endPosition.SetActive(true);
                taxiMiniMapMark.target = null;
            }

            // If the car is destroyed mid-ride the passenger gets out, the stage drops back to NONE,
            // and the passenger again heads for the pickup point until the player is in a car.
            if (passenger_Car.CurrentHealth <= 0)
            {
                GetOutPassenger();
                tr_playerCar = null;
                stageQuest = STAGE_QUEST.NONE;
                return;
            }
            // Distance is measured from the end marker to the car, not to the passenger, who is
            // inactive while riding.
            if (Vector3.Distance(positions[indexPosition].endPosition.transform.position, tr_playerCar.position) <= distanceToCar)
            {
                // The guide arrow added in ActiveSubQuest is removed and the passenger gets
                // IsCameraFarAwayThenDestroyNPC before it is put back beside the car.
                Destroy(tr_passenger.gameObject.GetComponent<TargetArrowNPC>());
                tr_passenger.gameObject.AddComponent<IsCameraFarAwayThenDestroyNPC>();
                GetOutPassenger();
                //Убираем на мини карте
                var indicate = tr_passenger.GetComponent<IndicateObjOnMap>();
                if (indicate)
                {
                    indicate.enabled = false;
                    DestroyImmediate(indicate);
                }

                positions[indexPosition].endPosition.SetActive(false);
                
                // Gold is added even when the notification is skipped because
                // AchievementsUI.Instance is missing.
                AchievementsManager.AddGold(money);

                if (AchievementsUI.Instance)
                {
                    UINotification.ShowNotification(null, XLocalization.Get(idMessageComplite) + " " + money.ToString(), 3f, false, AchievementsUI.Instance.ShowProfileWindow, UINotificationParameters.TopSmall);
                }

                // Starts the delayNextCar countdown in Update; with the stage at NONE, getting out
                // meanwhile leaves the dropped-off passenger alone.
                stageQuest = STAGE_QUEST.NONE;
                isWaitNextCar = true;
            }
        }

    }
    /// <summary>
    /// Component caches for the passenger, filled lazily by PassangerGoToCar; ActiveSubQuest nulls
    /// them so a new passenger never uses the previous one's components.
    /// </summary>
    ThirdPersonCharacter _thirdPersonCharacter = null;
    AICharacter _aiCharacter = null;
    AIChar _aiChar = null;
    /// <summary>
    /// Works in three bands of passenger-to-car distance: above 6 nothing happens; between 1.5 and
    /// 6 AICharacter is enabled, AIChar disabled, and the passenger takes one Move step toward the
    /// car; at 1.5 or less it is deactivated to count as aboard and true is returned. Example:
    /// distance 4 moves it, 1.2 boards it, 8 leaves it waiting.
    /// </summary>
    bool PassangerGoToCar(Transform passanger, Transform car)
    {
        float distance = Vector3.Distance(tr_passenger.position, tr_playerCar.position);
        if (distance > 1.5f && distance <= 6)
        {
            if (_thirdPersonCharacter == null)
                _thirdPersonCharacter = tr_passenger.GetComponent<ThirdPersonCharacter>();
            if (_aiCharacter == null)
                _aiCharacter = tr_passenger.GetComponent<AICharacter>();
            if (_aiChar == null)
                _aiChar = tr_passenger.GetComponent<AIChar>();
            if (!_aiCharacter.enabled)
                _aiCharacter.enabled = true;
            if (_aiChar.enabled)
                _aiChar.enabled = false;
            _thirdPersonCharacter.Move((tr_playerCar.position - tr_passenger.position).normalized, false, false);
        }
        else if (distance <= 1.5f)
        {
            // Both AI components are re-enabled while the passenger is inactive, so
            // GetOutPassenger brings it back with them on.
            tr_passenger.gameObject.SetActive(false);
            tr_passenger.GetComponent<AICharacter>().enabled = true;
            tr_passenger.GetComponent<AIChar>().enabled = true;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Advances the index and hides every marker; Update shows the current pair again. Past the end
    /// it wraps to 0 and returns false, e.g. with 3 entries index 2 becomes 3, then 0.
    /// </summary>
    bool NextDataPositions()
    {
        indexPosition++;
        foreach (var el in positions)
        {
            el.startPosition.SetActive(false);
            el.endPosition.SetActive(false);
        }
        if (indexPosition >= positions.Length)
        {
            indexPosition = 0;
            return false;
        }
        return true;
    }

    void ActiveSubQuest()
    {
        stageQuest = STAGE_QUEST.NONE;
        if (!NextDataPositions())
            indexPosition = 0;

        var human = SpawnHuman(positions[indexPosition].startPosition.transform.position);
        passenger_charLige = human.GetComponent<CharLife>();
        tr_passenger = human.transform;
        _thirdPersonCharacter = null; _aiCharacter = null; _aiChar = null;
        botAIChar = human.GetComponent<AICharacter>();

        // The car the player targets at spawn time may be null; passenger_Car is only replaced
        // when one exists.
        tr_playerCar = CarEnterBtn.inst.GetTargetCar();
        if (tr_playerCar)
        {
            passenger_Car = tr_playerCar.GetComponent<CarLife>();
        }
        // Marks the new passenger with a green arrow and starts it under AICharacter control with
        // AIChar off, the same split PassangerGoToCar relies on.
        human.AddComponent<TargetArrowNPC>().type = JoinArrow.ColorArrow.GREEN;
        human.GetComponent<ThirdPersonCharacter>().SetIsStandable(true);
        human.GetComponent<AICharacter>().enabled = true;
        human.GetComponent<AIChar>().enabled = false;
    }
    void GetOutPassenger()
    {
        Vector3 pos = tr_playerCar.position;
        // Random.Range with ints excludes 100, so only 51 to 99 pick the right side: 49 chances in
        // 100, otherwise left.
        float side = Random.Range(0, 100) > 50 ? 1 : -1;
        // Places the passenger 1.5 units from the car's position along its right axis, then
        // reactivates it.
        tr_passenger.transform.position = new Ray(pos, tr_playerCar.right).GetPoint(1.5f * side);
        tr_passenger.gameObject.SetActive(true);
    }
    void OnGetInTheCar(CharLife charLife, CarLife carLife)
    {
        // Events fire for any character; only one with ThirdPersonUserControl, the player, updates
        // the car references.
        if (charLife.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>() != null)
        {
            #region Old Version
            passenger_Car = carLife;
            tr_playerCar = carLife.transform;
            // Sets GO_TO_PASSENGER from any stage, so the passenger stops and waits for the car to
            // come within 6 units.
            stageQuest = STAGE_QUEST.GO_TO_PASSENGER;
            #endregion
        }
    }
    void OnGetOutTheCar(CharLife charLife, CarLife carLife)
    {
        if (charLife.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>() != null)
        {
            #region Old Version
            // Leaving the car mid-ride drops the passenger beside it and sends the stage back, so
            // the pickup must be repeated.
            if (stageQuest == STAGE_QUEST.TAKE_PASSENGER)
            {
                GetOutPassenger();
                stageQuest = STAGE_QUEST.GO_TO_PASSENGER;
            }
            passenger_Car = null;
            // With tr_playerCar null, the car checks in Update fail and the passenger cannot board
            // until the player enters a car again.
            tr_playerCar = null;
            #endregion
        }
    }
    GameObject SpawnHuman(Vector3 position)
    {
        // Picks a random foot-passenger prefab from NpcAsset and instantiates it at the pickup
        // position.
        var footPassanger = NpcAsset.Instance.GetRandomNpc(NpcTypes.NpcType.footPassangers).gameObject;
        var human = GameObject.Instantiate(footPassanger);
        human.transform.position = position;
        return human;
    }
}
