/*
 * Walks its transform around the closed loop of waypoints held by a PathFollow, node by node, in a
 * chosen direction until it reaches a target node. Node IDs run from 1 to the waypoint count and
 * map to pathObjs index ID minus 1. SetPosition places it on a node and SetCurrentNode only
 * records one. MoveTo sets up a trip, FixedUpdate advances it each physics step, and IsMoveDone
 * turns true on arrival.
 */
using UnityEngine;

public class MovePath : MonoBehaviour 
{
    #region VARIABLE

    public enum DirectionType
    {
        /// <summary>
        /// Clockwise steps to higher node IDs and AntiClockwise to lower ones, wrapping at the
        /// ends.
        /// </summary>
        AntiClockwise, // global default
        Clockwise
    }

    public PathFollow path;

    private Transform nextTransform;
    private DirectionType directionType;
    private int currentNodeID;
    private int tagetNodeID;
    private int nextNode;
    private bool onMove;
    private float speed = 10f;

    private bool isMoveDone = true;
    private float reachDistance = 0.2f;

    #endregion

    #region METHOD
    #region GETTER/SETTER

    public int CurrentNodeID
    {
        get { return currentNodeID; }
    }

    public bool IsMoveDone
    {
        get { return isMoveDone; }
    }

    #endregion

    #region UNITY_FUNCITON

    protected virtual void Awake()
    {
        if (path == null) {
            path = FindObjectOfType<PathFollow>();
        }
    }

    protected virtual void FixedUpdate()
    {
        OnMove();
    }

    #endregion

    #region GENERAL_FUNCTION

    void OnMove()
    {
        if (onMove)
        {
            float distance = Vector3.Distance(transform.position, nextTransform.position);
            if(distance <= reachDistance)
            {
                // On reaching a node, nextTransform is set to that same node and it is recorded as
                // current, so the following step only moves on. Example with 8 nodes, from 2
                // clockwise to 4: head to 3, record 3, head to 4, record 4, stop.
                if (currentNodeID == tagetNodeID) // reach
                {
                    onMove = false;
                    isMoveDone = true;
                }
                else
                {
                    if (directionType == DirectionType.Clockwise)
                    {
                        nextTransform = path.pathObjs[nextNode - 1];
                        currentNodeID = nextNode;
                        nextNode = NormalizeNode(nextNode + 1);
                    }
                    else if (directionType == DirectionType.AntiClockwise)
                    {
                        nextTransform = path.pathObjs[nextNode - 1];
                        currentNodeID = nextNode;
                        nextNode = NormalizeNode(nextNode - 1);
                    }
                }
            }
            // Time.deltaTime inside FixedUpdate is the fixed step, so speed 10 means 10 units per
            // second.
            transform.position = Vector3.MoveTowards(transform.position, nextTransform.position, Time.deltaTime * speed);
        }
    }

    public void MoveTo(int nodeID, DirectionType directionType)
    {
        // A request for the current node is ignored, leaving IsMoveDone as it was.
        if (nodeID != currentNodeID)
        {
            tagetNodeID = nodeID; // next node id
            this.directionType = directionType;

            if (this.directionType == DirectionType.Clockwise) // from currentNodeID
            {
                nextNode = NormalizeNode(currentNodeID + 1);
                nextTransform = path.pathObjs[nextNode - 1];
            }
            else if (this.directionType == DirectionType.AntiClockwise)
            {
                nextNode = NormalizeNode(currentNodeID - 1);
                nextTransform = path.pathObjs[nextNode - 1];
            }

            isMoveDone = false;
            onMove = true;
        }
    }

    public void SetPosition(int nodeID)
    {
        currentNodeID = nodeID;
        transform.position = path.pathObjs[nodeID - 1].position;
    }

    public void SetCurrentNode(int nodeID)
    {
        currentNodeID = nodeID;
    }
    
    int NormalizeNode(int node)
    {
        int condition = node;
        // Wraps by one lap only: with 8 nodes, 9 becomes 1 and 0 becomes 8; values from 1 minus
        // the count up to twice the count come out in range.
        if (node > path.pathObjs.Count)
            condition = node - path.pathObjs.Count;
        else if (node < 1)
            condition = path.pathObjs.Count + node;

        return condition;
    }

    #endregion

    #endregion
}
