using UnityEngine;

public class RealTimeFPS : MonoBehaviour
{
    private UILabel mLabel;
    private float mLastTime;
    private float mTime;
    private int mCount;

    void Start()
    {
        mLabel = GetComponent<UILabel>();
        mLastTime = mTime = Time.unscaledTime;
    }

    void Update()
    {
        mCount++;

        // The label updates about once a second, and mTime advances by whole seconds from the
        // start time.
        if (Time.unscaledTime > mTime)
        {
            // Divides the frames counted by the real time elapsed since the last reading, or since
            // Start for the first.
            mLabel.SetText(("FPS: " + ((mCount / (Time.unscaledTime - mLastTime)).RoundToInt())));

            mCount = 0;
            mTime += 1;
            mLastTime = Time.unscaledTime;
        }
    }
}
