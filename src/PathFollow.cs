/*
 * Holds the ordered waypoints that MovePath treats as a closed loop, and draws that loop in the
 * Scene view with the chosen color.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathFollow : MonoBehaviour
{
    #region VARIABLE

    public List<Transform> pathObjs;
    public Color ray_color = Color.white;
    public float sizeGizWaypoint = 0.1f;

    #endregion

    #region METHOD
    #region UNITY_FUNCTION

    void Start()
    {

    }

    private void OnDrawGizmos()
    {
        Gizmos.color = ray_color;

        if (pathObjs.Count > 0)
        {
            for (int i = 0; i < pathObjs.Count; i++)
            {
                if (pathObjs != null)
                {
                    Vector3 origin = pathObjs[i].position;
                    // Each point from the second on gets a line back to the previous one and a
                    // sphere; the first point's sphere and the closing line from the last point
                    // are drawn on the final pass, so a single point draws nothing.
                    if (i > 0)
                    {
                        Vector3 prev = pathObjs[i - 1].position;
                        Gizmos.DrawLine(origin, prev);
                        Gizmos.DrawWireSphere(origin, sizeGizWaypoint);

                        // draw circular route
                        if (i == pathObjs.Count - 1)
                        {
                            prev = pathObjs[0].position;
                            Gizmos.DrawLine(origin, prev);
                            Gizmos.DrawWireSphere(prev, sizeGizWaypoint);
                        }
                    }
                }
            }
        }
    }

    #endregion
    #endregion
}
