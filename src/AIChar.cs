/*
 * Roams an NPC. Each frame it moves its ThirdPersonCharacter toward a stored ground point, and
 * within 0.5 units it picks a new random point around where it now stands.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// An NPC's roaming AI: it walks to a random point nearby, then picks another.
/// </summary>
[RequireComponent(typeof(ThirdPersonCharacter))]
public class AIChar : MonoBehaviour
{
    public float roamRadius = 10;

    Vector3 _point;
    ThirdPersonCharacter _character;

    void OnEnable()
    {
        // Starting at its own position makes the first Update pick a fresh point at once.
        _point = transform.position;
        _character = GetComponent<ThirdPersonCharacter>();
    }

    void Update()
    {
        if (_character.isStandable) return;
        var to = _point - transform.position;
        to.y = 0;
        if (to.magnitude > 0.5f)
        {
            _character.Move(to.normalized, false, false);
        }
        else
        {
            _point = transform.position + new Vector3(Random.Range(-roamRadius, roamRadius), 0, Random.Range(-roamRadius, roamRadius));
        }
    }
}
