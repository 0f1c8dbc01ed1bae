/*
 * On Start, a coroutine waits one second and then shows the VideoPlayer's texture on the RawImage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class UI_MVPromote : UI_Page_BasicAnimation<UI_MVPromote>
{
    [Space(5f)]
    [Header("Object Reference")]
    [SerializeField] UniversalMediaPlayer universalMediaPlayer;
    [SerializeField] RawImage mv_rwimg;
    [SerializeField] VideoPlayer vdoPlayer;

    Texture texture_vdo;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(PlayVideo());
    }


    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator PlayVideo()
    {
        // The texture reference is read once, after the delay. Whatever the player holds at that
        // moment is what the image shows.
        yield return new WaitForSeconds(1f);
        mv_rwimg.texture = vdoPlayer.texture;
    }

    public static void SetVDOPromote()
    {
    }
}
