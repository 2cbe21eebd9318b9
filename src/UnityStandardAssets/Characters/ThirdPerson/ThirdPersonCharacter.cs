using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    /// <summary>
    /// Walks the character along a world-space direction and turns it that way.
    /// </summary>
    [RequireComponent(typeof(Rigidbody), typeof(SphereCollider))]
    public class ThirdPersonCharacter : MonoBehaviour
    {
        public float moveSpeed = 3;
        /// <summary>
        /// A standable character stands where it is instead of roaming.
        /// </summary>
        public bool isStandable;

        public void Move(Vector3 move, bool crouch, bool jump)
        {
            move.y = 0;
            if (move.magnitude < 0.01f) return;
            if (move.magnitude > 1) move = move.normalized;
            transform.position += move * moveSpeed * Time.deltaTime;
            transform.rotation = Quaternion.LookRotation(move);
        }

        public void SetIsStandable(bool value)
        {
            isStandable = value;
        }
    }
}
