/*
 * Shows a two-step intro hint each time the panel is enabled: a welcome line naming the current
 * stage's final level, then a second hint, then an OK button that closes the panel. The steps are
 * timed by a single DOTween sequence.
 */
using UnityEngine;
using DG.Tweening;

public class UIHint : MonoBehaviour
{

    public Transform hint1;
    public Transform hint2;
    public UILabel firstHint;
    public UILabel hintText;
    public UILabel hintText2;
    public GameObject btn;
	void OnEnable()
	{
	    int stageNum = 0;
	    if (PrefsManager.Instance)
	    {
	        stageNum = PrefsManager.Instance.curStage;
	    }
	    // Stage is 0-based, so curStage 2 reads "Welcome to 3-Final!"; it defaults to stage 0
	    // without PrefsManager.
	    firstHint.SetText("Welcome to " + (stageNum + 1) + "-Final!");
        // Replacement text is used only in the B test and only for the first stage.
        if (GameMain.IsBTest && stageNum == 0)
        {
            hintText.SetText("Perform more cool tricks here with the");
            hintText2.SetText("aid of Trampoline! Good luck to you!");
        }
	    btn.Active(false);
        // Timeline: hint1 pops in over 0.5 s, 1.5 s later it swaps for hint2, and after another
        // 1.5 s the OK button appears.
        Sequence s = DOTween.Sequence();
	    hint1.ActiveGO();
        hint2.ActiveGO(false);
        s.Append(hint1.transform.DOScaleBig(0.5f));
        s.AppendInterval(1.5f);
        s.AppendCallback(() =>
	    {
	        hint1.ActiveGO(false);
	        hint2.ActiveGO();
	        hint2.DOScaleBig(0.5f);
	    });
        s.AppendInterval(1.5f);
        s.AppendCallback(() =>
	    {
	        btn.Active();
            btn.transform.DOScaleBig(0.5f);
	    });
	}

    public void OnBtnOKClick()
    {
        gameObject.Active(false);
    }
}
