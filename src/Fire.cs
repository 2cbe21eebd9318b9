/*
 * Burning area that destroys itself after lifeTime seconds. On each physics step of overlap, it
 * deals damage to objects implementing IFire. A target with zero fire resistance and no Fire among
 * its children gets a copy parented at its origin, so the fire spreads and moves with it.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class Fire : MonoBehaviour
{
    public float damage;
    public float lifeTime;
    float currentLifeTime;

    void Start()
    {
    }

    void Update()
    {
        currentLifeTime += Time.deltaTime;
        if (currentLifeTime > lifeTime)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.GetComponent<IFire>() != null)
        {
            other.gameObject.GetComponent<IFire>().DealFireDamage(damage);
            if (other.gameObject.GetComponent<IFire>().FireResistance == 0 && other.transform.GetComponentsInChildren<Fire>().Length == 0)
            {
                var fireCopy = Instantiate(gameObject, Vector3.zero, new Quaternion());
                fireCopy.transform.SetParent(other.gameObject.transform);
                fireCopy.transform.localPosition = Vector3.zero;
            }
        }
    }
}
