/*
 * Sizes the loading texture to the full scaled screen width at 40% of that width in height, and
 * places the label at a quarter of the remaining gap below it.
 */
using UnityEngine;

public class UILoading : MonoBehaviour
{
    public UITexture tex;
    public UILabel loading;
	void Start ()
	{
	    // For a 720 wide by 1280 high screen: height 288, and the label's y is -144 - 992 × 0.25 +
	    // 10 = -382.
	    int height = (Phone.ScaledWidth * 0.4f).ToEven();
        
        tex.SetDimensions(Phone.ScaledWidth.CeilToEven(), height);
	    loading.transform.SetLocalPosY(-height * 0.5f - (Phone.ScaledHeight - height) * 0.25f + 10);
	}
}
