using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    /// <summary>
    /// Marks the character that the player controls.
    /// </summary>
    [RequireComponent(typeof(ThirdPersonCharacter))]
    public class ThirdPersonUserControl : MonoBehaviour
    {
    }
}
