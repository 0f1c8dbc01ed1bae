/*
 * Shows "Ver " plus GM.version in the Text on this same object; Start assigns that Text to
 * ver_txt, replacing any inspector reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class Version : FENRARIXBase {

    public Text uid_txt;
    public Text ver_txt;

    protected override void Start()
    {
        ver_txt = this.gameObject.GetComponent<Text>();
        SetVersion(GM.version);
    }

    // Update is called once per frame
    void Update () {
	
	}

    public void SetVersion(string version)
    {
        ver_txt.text = "Ver " + version;
    }
}
