using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// Tilt-and-touch movement: holding the mouse button or touching moves forward, and tilting the
/// device sideways steers.
/// </summary>
public class AlternativeUIController : MonoBehaviour
{
    private ThirdPersonCharacter m_Character;
    private Transform m_Cam;
    private Vector3 m_CamForward;
    private Vector3 m_Move;
    private bool m_Jump;

    private void Start()
    {
        // get the transform of the main camera
        if (Camera.main != null)
        {
            m_Cam = Camera.main.transform;
        }
        else
        {
            Debug.LogWarning(
                "Warning: no main camera found. Third person character needs a Camera tagged \"MainCamera\", for camera-relative controls.");
            // we use world-relative controls in this case, which may feel different...
        }
        // get the third person character
        m_Character = GetComponent<ThirdPersonCharacter>();
    }
    private void FixedUpdate()
    {
        // convert the 2d input into a world movement vector, as if it were on the plane of the ground
        float v = 0f;
        if (Input.GetMouseButton(0))
        {
            v = 1f;
        }

        float h = 0f;
        // A dead zone of 0.3 keeps small tilts from steering; past it, the raw tilt value is used
        // as the side speed.
        if (Mathf.Abs(Input.acceleration.x) > 0.3f)
        {
            h = Input.acceleration.x;
        }

        if (m_Cam != null)
        {
            // calculate camera relative direction to move:
            m_CamForward = Vector3.Scale(m_Cam.forward, new Vector3(1, 0, 1)).normalized;
            m_Move = v * m_CamForward + h * m_Cam.right;
        }
        else
        {
            // we use world-relative directions in the case of no main camera
            m_Move = v * Vector3.forward + h * Vector3.right;
        }

        // pass all parameters to the character control script
        m_Character.Move(m_Move, false, false);
    }
}
