using UnityEngine;

/// <summary>
/// The guide arrow drawn over an NPC, in the colour of type.
/// </summary>
public class TargetArrowNPC : MonoBehaviour
{
    public JoinArrow.ColorArrow type;
}
