using UnityEngine;

public class Effect_ClickSound : MonoBehaviour
{
    [SerializeField]
    private string setting_Click_Sound = "SFX_general button";

    public void Call()
    {
        // The name must match a clip known to FENRARIXSoundManager, whose Instance must exist.
        FENRARIXSoundManager.Instance.PlaySFX(setting_Click_Sound, false);
    }
}
