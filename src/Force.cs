using UnityEngine;

/// <summary>
/// Spins the rigidbody about Y every physics step and opens a parachute when Space is held.
/// </summary>
public class Force : MonoBehaviour
{
    Rigidbody m_Rigidbody;
    Vector3 m_EulerAngleVelocity;
    public bool swicthRun = true;
    public float force_speed = 10;
    void Start()
    {
        //Set the x,y,z axis rotation values
        m_EulerAngleVelocity = new Vector3(0, 100, 0);
        m_Rigidbody = GetComponent<Rigidbody>();
    }
    void OpenParachute()
    {
        // Drag 20 sharply slows the fall, and nothing in this class lowers it again.
        m_Rigidbody.drag = 20;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.Space))
        {
            OpenParachute();
        }
    }
    void FixedUpdate()
    {

        //To use Quaternions we need to apply Euler angles
        if (this.swicthRun)
        {
            // Step angle = force_speed × 100°/s × step time. For example, 10 and 0.02 s give 20°
            // about Y per step.
            Quaternion deltaRotation = Quaternion.Euler(this.force_speed * m_EulerAngleVelocity * Time.deltaTime);
            //Get the Rigidbody's current rotation and rotate it
            m_Rigidbody.MoveRotation(m_Rigidbody.rotation * deltaRotation);
        }
    }
}
