/*
 * Inspector settings for one tutorial page object, plus the sprite sorting values TutorialPage
 * saves in Init and restores in Hide.
 */
using System;
using UnityEngine;

[Serializable]
public class TutorialObject
{
    public GameObject tutorialObject;
    public SpriteRenderer spriteRenderer;

    [HideInInspector]
    public int mDefualtSortLayer;


    public bool alwayShow;
    public bool enableCanvas;
    public Canvas canvas;
    public int sortLayer = 19;



    [HideInInspector]
    public string mDefualtSortName = "Defualt";

}
