/*
 * Runs a chain of taxi fares: it walks through the pairs in positions in order, spawning a
 * passenger at each start marker and finishing a fare when the player's car comes within 2 units
 * of the matching end marker. OnEnable subscribes to the car enter/exit events and starts the
 * first fare, and each finished fare starts the next one. Update advances a three-stage state
 * machine, and the car events move that state back and forth as the player gets in or out. The
 * quest fails if the passenger or the carrying car dies, and it succeeds once every pair has been
 * used.
 */
using System;
using UnityEngine;

public class TaxiJob : MonoBehaviour
{
    [Serializable]
    public class DataPositions
    {
        public GameObject startPosition;

        public GameObject endPosition;
    }

    /// <summary>
    /// NONE means the passenger is walking to the start marker. GO_TO_PASSENGER means the player is
    /// in a car and the passenger waits in place. TAKE_PASSENGER means the passenger is riding in
    /// the car.
    /// </summary>
    public enum STAGE_QUEST
    {
        NONE,
        GO_TO_PASSENGER,
        TAKE_PASSENGER
    }


    public TaxiJob.DataPositions[] positions;

    [SerializeField]
    private bool _bossQuestNPC;

    private TaxiJob.STAGE_QUEST stageQuest;

    private CharLife passenger_charLige;

    private CarLife passenger_Car;

    private Transform tr_playerCar;

    private Transform tr_passenger;

    private AICharacter botAIChar;

    /// <summary>
    /// Starts at -1 so the first call to NextDataPositions moves it to 0.
    /// </summary>
    private int indexPosition = -1;

    [SerializeField]
    private float _passengerDestroyTime = 5f;

    private UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter _thirdPersonCharacter;

    private AICharacter _aiCharacter;

    private AIChar _aiChar;

    /// <summary>
    /// Moves to the next pair and hides every marker, so only the current pair is shown later by
    /// Update. When the index passes the end it wraps to 0 and returns false. For example, with 3
    /// pairs the fourth call makes the index 3, resets it to 0 and returns false.
    /// </summary>
    private bool NextDataPositions()
    {
        this.indexPosition++;
        foreach (TaxiJob.DataPositions dataPositions in this.positions)
        {
            dataPositions.startPosition.SetActive(false);
            dataPositions.endPosition.SetActive(false);
        }
        if (this.indexPosition >= this.positions.Length)
        {
            this.indexPosition = 0;
            return false;
        }
        return true;
    }

    private void OnEnable()
    {
        GTAQuestSystem.OnQuestCompleted += this.OnQuestComplate;
        CarEnterBtn.inst.OnGetInTheCar.AddListener(this.OnGetInTheCar);
        CarEnterBtn.inst.OnGetOutTheCar.AddListener(this.OnGetOutTheCar);
        // Spawns the first passenger. This needs positions to be filled before the component is
        // enabled.
        this.ActiveSubQuest();
    }

    private void OnDisable()
    {
        GTAQuestSystem.OnQuestCompleted -= this.OnQuestComplate;
        CarEnterBtn.inst.OnGetInTheCar.RemoveListener(this.OnGetInTheCar);
        CarEnterBtn.inst.OnGetOutTheCar.RemoveListener(this.OnGetOutTheCar);
    }

    // Update is called once per frame
    private void Update()
    {
        // Checked before any stage logic, so a dead passenger fails the quest in every stage.
        if (this.passenger_charLige.CurrentHealth <= 0f)
        {
            base.transform.GetComponentInParent<BaseQuest>().Completed(false);
        }
        else
        {
            // The stage checks below are separate ifs rather than else-ifs, so a switch to
            // TAKE_PASSENGER also runs the TAKE_PASSENGER block in the same frame.
            if (this.stageQuest == TaxiJob.STAGE_QUEST.NONE)
            {
                this.botAIChar.Follow(this.positions[this.indexPosition].startPosition.transform.position);
                if (!this.positions[this.indexPosition].startPosition.activeSelf)
                {
                    this.positions[this.indexPosition].startPosition.SetActive(true);
                }
                if (this.positions[this.indexPosition].endPosition.activeSelf)
                {
                    this.positions[this.indexPosition].endPosition.SetActive(false);
                }
                if (this.tr_playerCar && this.PassangerGoToCar(this.tr_passenger, this.tr_playerCar))
                {
                    this.stageQuest = TaxiJob.STAGE_QUEST.TAKE_PASSENGER;
                }
            }
            if (this.stageQuest == TaxiJob.STAGE_QUEST.GO_TO_PASSENGER)
            {
                // Following its own position keeps the passenger standing still while the player
                // drives over.
                this.botAIChar.Follow(this.botAIChar.transform.position);
                if (!this.positions[this.indexPosition].startPosition.activeSelf)
                {
                    this.positions[this.indexPosition].startPosition.SetActive(true);
                }
                if (this.positions[this.indexPosition].endPosition.activeSelf)
                {
                    this.positions[this.indexPosition].endPosition.SetActive(false);
                }
                if (this.tr_playerCar && this.PassangerGoToCar(this.tr_passenger, this.tr_playerCar))
                {
                    this.stageQuest = TaxiJob.STAGE_QUEST.TAKE_PASSENGER;
                }
            }
            if (this.stageQuest == TaxiJob.STAGE_QUEST.TAKE_PASSENGER)
            {
                if (this.positions[this.indexPosition].startPosition.activeSelf)
                {
                    this.positions[this.indexPosition].startPosition.SetActive(false);
                }
                if (!this.positions[this.indexPosition].endPosition.activeSelf)
                {
                    this.positions[this.indexPosition].endPosition.SetActive(true);
                }
                if (this.passenger_Car.CurrentHealth <= 0f)
                {
                    base.transform.GetComponentInParent<BaseQuest>().Completed(false);
                    return;
                }
                // Drop-off happens when the car's pivot is within 2 units of the end marker,
                // whether or not the player is still driving.
                if (Vector3.Distance(this.positions[this.indexPosition].endPosition.transform.position, this.tr_playerCar.position) <= 2f)
                {
                    UnityEngine.Object.Destroy(this.tr_passenger.gameObject.GetComponent<TargetArrowNPC>());
                    // Strips the quest markers and lets the passenger walk free. The passenger is
                    // destroyed after _passengerDestroyTime, or sooner if the camera is far away.
                    this.tr_passenger.gameObject.AddComponent<IsCameraFarAwayThenDestroyNPC>();
                    this.GetOutPassenger();
                    UnityEngine.Object.Destroy(this.tr_passenger.gameObject, this._passengerDestroyTime);
                    IndicateObjOnMap component = this.tr_passenger.GetComponent<IndicateObjOnMap>();
                    if (component)
                    {
                        component.enabled = false;
                        // Removed at once instead of at frame end, so the map indicator is gone
                        // before the next passenger gets its own.
                        UnityEngine.Object.DestroyImmediate(component);
                    }
                    this.ActiveSubQuest();
                }
            }
        }
    }

    /// <summary>
    /// Steers the passenger toward the player's car and reports whether they have boarded. Between
    /// 1.5 and 6 units the passenger walks toward the car, for example at 4 units. At 1.5 units or
    /// less they are hidden, which counts as boarding, and the method returns true. Beyond 6 units
    /// nothing happens and it returns false.
    /// </summary>
    private bool PassangerGoToCar(Transform passanger, Transform car)
    {
        float distance = Vector3.Distance(this.tr_passenger.position, this.tr_playerCar.position);
        if (distance > 1.5f && distance <= 6f)
        {
            // These lookups are cached per passenger. ActiveSubQuest clears them so they are
            // looked up again for each new passenger.
            if (this._thirdPersonCharacter == null)
            {
                this._thirdPersonCharacter = this.tr_passenger.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>();
            }
            if (this._aiCharacter == null)
            {
                this._aiCharacter = this.tr_passenger.GetComponent<AICharacter>();
            }
            if (this._aiChar == null)
            {
                this._aiChar = this.tr_passenger.GetComponent<AIChar>();
            }
            if (!this._aiCharacter.enabled)
            {
                this._aiCharacter.enabled = true;
            }
            if (this._aiChar.enabled)
            {
                this._aiChar.enabled = false;
            }
            // Moves the passenger straight toward the car, and ThirdPersonCharacter turns the
            // direction into movement.
            this._thirdPersonCharacter.Move((this.tr_playerCar.position - this.tr_passenger.position).normalized, false, false);
        }
        else if (distance <= 1.5f)
        {
            this.tr_passenger.gameObject.SetActive(false);
            // Both AI scripts are switched back on while hidden, ready for when GetOutPassenger
            // shows the passenger again.
            this.tr_passenger.GetComponent<AICharacter>().enabled = true;
            this.tr_passenger.GetComponent<AIChar>().enabled = true;
            return true;
        }
        return false;
    }

    private void ActiveSubQuest()
    {
        // Resetting to NONE first means a new passenger always begins by walking to its start
        // marker.
        this.stageQuest = TaxiJob.STAGE_QUEST.NONE;
        if (!this.NextDataPositions())
        {
            base.transform.GetComponentInParent<BaseQuest>().Completed(true);
            return;
        }
        GameObject human = this.SpawnHuman(this.positions[this.indexPosition].startPosition.transform.position);
        human.AddComponent<IndicateObjOnMap>();
        this.passenger_charLige = human.GetComponent<CharLife>();
        this.tr_passenger = human.transform;
        this._thirdPersonCharacter = null; this._aiCharacter = null; this._aiChar = null;
        this.botAIChar = human.GetComponent<AICharacter>();
        // The player may already be in a car. If so, that car is picked up here because no enter
        // event will fire for it.
        this.tr_playerCar = CarEnterBtn.inst.GetTargetCar();
        if (this.tr_playerCar)
        {
            this.passenger_Car = this.tr_playerCar.GetComponent<CarLife>();
        }
        human.AddComponent<TargetArrowNPC>().type = JoinArrow.ColorArrow.GREEN;
        human.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>().SetIsStandable(true);
        human.GetComponent<AICharacter>().enabled = true;
        human.GetComponent<AIChar>().enabled = false;
    }

    /// <summary>
    /// Puts the passenger 1.5 units to the car's right or left and shows them again.
    /// Random.Range(0,100) returns 0 to 99, so values 51 to 99 choose the right side and 0 to 50
    /// choose the left.
    /// </summary>
    private void GetOutPassenger()
    {
        Vector3 origin = this.tr_playerCar.position;
        float side = UnityEngine.Random.Range(0, 100) > 50 ? 1f : -1f;
        this.tr_passenger.transform.position = new Ray(origin, this.tr_playerCar.right).GetPoint(1.5f * side);
        this.tr_passenger.gameObject.SetActive(true);
    }

    private void OnGetInTheCar(CharLife charLife, CarLife carLife)
    {
        // Only the player-controlled character, which has ThirdPersonUserControl, affects the
        // quest. NPCs entering cars are ignored.
        if (charLife.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>() != null)
        {
            this.passenger_Car = carLife;
            this.tr_playerCar = carLife.transform;
            this.stageQuest = TaxiJob.STAGE_QUEST.GO_TO_PASSENGER;
        }
    }

    private void OnGetOutTheCar(CharLife charLife, CarLife carLife)
    {
        if (charLife.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>() != null)
        {
            // If the player leaves the car while carrying someone, the passenger is dropped next
            // to the car and the pickup has to happen again.
            if (this.stageQuest == TaxiJob.STAGE_QUEST.TAKE_PASSENGER)
            {
                this.GetOutPassenger();
                this.stageQuest = TaxiJob.STAGE_QUEST.GO_TO_PASSENGER;
            }
            // Cleared after GetOutPassenger because it still needs tr_playerCar to place the
            // passenger.
            this.passenger_Car = null;
            this.tr_playerCar = null;
        }
    }

    /// <summary>
    /// Makes a copy of a random NPC prefab from the bosses or foot-passengers group, chosen by
    /// _bossQuestNPC, and places it at the given point.
    /// </summary>
    private GameObject SpawnHuman(Vector3 position)
    {
        if (this._bossQuestNPC)
        {
            GameObject boss = NpcAsset.Instance.GetRandomNpc(NpcTypes.NpcType.bosses).gameObject;
            GameObject human = UnityEngine.Object.Instantiate(boss);
            human.transform.position = position;
            return human;
        }
        GameObject footPassanger = NpcAsset.Instance.GetRandomNpc(NpcTypes.NpcType.footPassangers).gameObject;
        GameObject passenger = UnityEngine.Object.Instantiate(footPassanger);
        passenger.transform.position = position;
        return passenger;
    }

    private void OnQuestComplate(bool state)
    {
        if (state)
        {
        }
    }
}
