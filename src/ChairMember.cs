/*
 * Serializable pairing of a Chair with its chair node position id.
 */
using System;
using UnityEngine;

[Serializable]
public class ChairMember {
    public Chair chair;
    public int chairNodePositionID;
}
