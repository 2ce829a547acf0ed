/*
 * Settings popup with an options view and a credits view sharing one title label, plus a combined
 * sound toggle and a remove-ads purchase.
 */
using UnityEngine;
using DG.Tweening;

public class UISettings : MonoBehaviour
{
    public Transform panel;
    public GameObject options, credits;
	public UILabel title;
	public UISprite sound;
    public Transform btnSound;
    public Transform btnCredits;
    public GameObject btnRemoveAds;

    private void OnEnable()
    {
        panel.DOScaleBig(0.4f);
        sound.ChangeSprite(AudioManager.Instance.isMusicOn ? "BT_sound" : "BT_sound01");
        // Once ads are removed, the remove-ads button is hidden and the two remaining buttons move
        // to x -128 and 128.
        if (GlobalSingleton<PrefsManager>.Instance && GlobalSingleton<PrefsManager>.Instance.isADFree)
        {
            btnRemoveAds.Active(false);
            btnSound.SetLocalPosX(-128f);
            btnCredits.SetLocalPosX(128f);
        }
    }

    public void Back()
    {
        // Back first returns from credits to the options view; only from options does it close the
        // popup.
        if (credits.activeInHierarchy)
        {
            credits.Active(false);
            options.Active(true);
            title.SetText("SETTINGS");
        }
        else
        {
            gameObject.Active(false);
        }
    }

	public void OnBtnSoundClick()
	{
		// One toggle drives music and sound effects together, both set to the inverse of the music
		// flag.
		var isOn = !AudioManager.Instance.isMusicOn;
		AudioManager.Instance.isMusicOn = isOn;
		AudioManager.Instance.isSoundOn = isOn;
		sound.ChangeSprite(AudioManager.Instance.isMusicOn ? "BT_sound" : "BT_sound01");
	}

    public void OnBtnRemoveAdsClick()
    {
        // Starts the purchase of SKU index 4 only while ads are still on.
        if (GlobalSingleton<PrefsManager>.Instance && !GlobalSingleton<PrefsManager>.Instance.isADFree)
        {
            Platform.Billing(Platform.skuIDs[4]);
        }
    }

	public void OnBtnCreditsClick()
	{
		credits.Active(true);
		options.Active(false);
        title.SetText("CREDITS");
	}
}
