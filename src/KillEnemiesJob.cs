/*
 * Spawns the enemy groups a quest asks for around this object, marks each one on the map, and
 * orders them all to attack once the player comes within 20 units. Once a second it recounts the
 * enemies that still exist and still carry an AICharacter. It writes that count to the parent
 * BaseQuest and, when ifKillAllFinish is set, completes the quest when the count reaches zero.
 * OnDestroy removes any survivors three seconds later.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Parent: BaseQuest
/// </summary>
public class KillEnemiesJob : MonoBehaviour {
    public List<EnemyItem> enemies;
    private Transform[] enems;
    private Transform player;
    private BaseQuest bq;
    /// <summary>
    /// Seconds between Update passes; tStamp holds the time of the last pass.
    /// </summary>
    private float intrv = 1f;
    /// <summary>
    /// False until the attack order has gone out; it is reset when a new player object is found, so
    /// that player is attacked too.
    /// </summary>
    private bool init;
    private float tStamp;
    public bool ifKillAllFinish = true;

    // Use this for initialization
    private void Start() {
        bq = GetComponentInParent<BaseQuest>();
        if(player == null && GameObject.FindGameObjectWithTag("Player") != null) {
            player = GameObject.FindGameObjectWithTag("Player").transform;
        }

        SpawnBots();

        //убрать с карты точку с задания
        if (GetComponent<IndicateObjOnMap>()) Destroy(GetComponent<IndicateObjOnMap>());
    }

    private void SpawnBots() {
        // The first pass sums the counts so the array has one slot per enemy; for example, groups
        // of 2 and 3 give five slots.
        int total = 0;
        foreach(EnemyItem item in enemies) {
            total += item.count;
        }
        enems = new Transform[total];

        // j is where the current group starts in the array; with groups of 2 and 3, the second
        // group fills slots 2 to 4.
        int j = 0;
        foreach (EnemyItem item in enemies) {
            int n = item.count;
            if (item.isRandom) {
                for (int i = j; i < j + n; i++) {
                    enems[i] = Instantiate(NpcAsset.Instance.GetRandomNpc(item.npcType),
                                                            transform.position + Vector3.forward * Random.Range(-5f, 5f) + Vector3.right * Random.Range(-5f, 5f), default(Quaternion));
                    // Each enemy spawns and then walks toward its own random point, within 5 units
                    // on each axis of this object.
                    enems[i].GetComponent<AICharacter>().Follow(transform.position + Vector3.forward * Random.Range(-5f, 5f) + Vector3.right * Random.Range(-5f, 5f));
                    enems[i].gameObject.AddComponent<IndicateObjOnMap>();
                }
                j += n;
            } else {
                for (int i = j; i < j + n; i++) {
                    enems[i] = Instantiate(NpcAsset.Instance.GetExactNpc(item.keyName),
                                                            transform.position + Vector3.forward * Random.Range(-5f, 5f) + Vector3.right * Random.Range(-5f, 5f), default(Quaternion));
                    enems[i].GetComponent<AICharacter>().Follow(transform.position + Vector3.forward * Random.Range(-5f, 5f) + Vector3.right * Random.Range(-5f, 5f));
                    enems[i].gameObject.AddComponent<IndicateObjOnMap>();
                }
                j += n;
            }
        }
    }

    // Update is called once per frame
    private void Update() {
        if (Time.time < tStamp + intrv) return;
        tStamp = Time.time;
        if (player == null && GameObject.FindGameObjectWithTag("Player") != null) {
            player = GameObject.FindGameObjectWithTag("Player").transform;
            init = false;
        }
        if (player != null && init == false && Vector3.Distance(player.position, transform.position) < 20) {
            for (int i = 0; i < enems.Length; i++) {
                if (enems[i] && enems[i].GetComponent<AICharacter>()) {
                    enems[i].GetComponent<AICharacter>().Attack(player);
                }
            }
            init = true;
        }


        // An enemy counts as gone once it is destroyed or its AICharacter is removed.
        bq.enames = enems.Length;
        for(int i = 0; i < enems.Length; i++) {
            if (enems[i] == null) {
                bq.enames--;
                continue;
            }
            if (enems[i].GetComponent<AICharacter>() == null) {
                bq.enames--;
                continue;
            }
            else {
                continue;
            }
        }

        if (!ifKillAllFinish) return;

        if (bq.enames <= 0) {
            bq.Completed(true);
        }
    }

    private void OnDestroy() {

        //уничтожаем всех после выполнения квеста
        for (int i = 0; i < enems.Length; i++) {
            if (enems[i] != null) {
                Destroy(enems[i].gameObject, 3);

            }

        }
    }
}
