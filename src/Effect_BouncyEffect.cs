/*
 * Gives a press-style bounce: Call snaps the object to bounceSize and then uses iTween to ease it
 * back to startSize with easeOutBack over time seconds, for example from 0.8 to 1.0 on x and y in
 * 0.5 s by default.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// This class use only with normal button component
/// </summary>
public class Effect_BouncyEffect : MonoBehaviour
{
    [Space(-10)]
    [Header("Bounce Setting")]
    [SerializeField]
    private Vector3 startSize = new Vector3(1.0f, 1.0f, 1.0f);
    [SerializeField] private Vector3 bounceSize = new Vector3(0.8f, 0.8f, 1.0f);

    [SerializeField] private float time = 0.5f;

    /// <summary>
    /// Shared by every instance and cleared at the start of each Call, so it holds only the
    /// arguments of the latest call.
    /// </summary>
    public static Hashtable temp_Hashtable = new Hashtable();


    public void Call()
    {
        temp_Hashtable.Clear();
        gameObject.transform.localScale = bounceSize;

        // Animation bounce effect
        temp_Hashtable.Clear();
        temp_Hashtable.Add("x", startSize.x);
        temp_Hashtable.Add("y", startSize.y);
        temp_Hashtable.Add("z", startSize.z);
        temp_Hashtable.Add("easeType", iTween.EaseType.easeOutBack);
        temp_Hashtable.Add("time", time);
        iTween.ScaleTo(gameObject, temp_Hashtable);
    }


}
