/*
 * On Awake, shows the NEW badge if the PlayerPrefs flag under the mode's name is 1, then clears
 * and saves that flag.
 */
using UnityEngine;

public class ModeUnlockLogic : MonoBehaviour
{
    public GameObject imageNew;

    public GameMode mode;

    private void Awake()
    {
        bool isJustUnlock = PlayerPrefs.GetInt(mode.ToString(), 0) == 1;
        if (isJustUnlock)
        {
            imageNew.SetActive(true);
            PlayerPrefs.SetInt(mode.ToString(), 0);
            PlayerPrefs.Save();
        }
    }
}
