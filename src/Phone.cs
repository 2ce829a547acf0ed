/*
 * Turns the screen size into scale factors against a 1280 by 720 reference, swapped for portrait,
 * and exposes them through read-only properties. Init has to run first: until then the scales are
 * 1, the scaled size is 1280 by 720 and landscape is assumed. It computes everything once and
 * ignores later calls, so later resolution changes are not picked up.
 */
using UnityEngine;

/// <summary>
/// 获取屏幕宽高
/// </summary>
public static class Phone
{
    /// <summary>
    /// 设备屏幕标准可伸缩区域最大边
    /// </summary>
    public const float MAX = 1280f;

    /// <summary>
    /// 设备屏幕标准可伸缩区域最小边
    /// </summary>
    public const float MIN = 720f;

    /// <summary>
    /// 设备屏幕标准可伸缩区域宽高比720/1280
    /// </summary>
    public const float RATIO = 9f / 16f;

    static bool _hasInit = false;

    static bool _isLittlePhone = false;

    static float _yScale = 1f;
    
    static float _xScale = 1f;

    /// <summary>
    /// 分辨率相关缩放
    /// </summary>
    static float _dpiScale = 1f;

    /// <summary>
    /// 设备临界值内区域宽
    /// </summary>
    static float _scaledWidth = MAX;

    /// <summary>
    /// 设备临界值内区域高
    /// </summary>
    static float _scaledHeight = MIN;

    /// <summary>
    /// 设备方向是否为横向
    /// </summary>
    static bool _isLandscape = true;

    public static void Init()
    {
        if (_hasInit)
            return;
        _hasInit = true;

        // A square screen takes the portrait branch.
        float ratio;
        //横屏
        if (Screen.width > Screen.height)
        {
            _xScale = MAX / Screen.width;
            _yScale = MIN / Screen.height;

            ratio = (float)Screen.height / Screen.width;
        }
        //竖屏
        else
        {
            _isLandscape = false;

            _scaledWidth = MIN;
            _scaledHeight = MAX;

            _xScale = MIN / Screen.width;
            _yScale = MAX / Screen.height;

            ratio = (float)Screen.width / Screen.height;
        }

        // deviceRatio is at least 1 and stretches the reference side along which the screen is
        // longer. A 2400 by 1080 landscape screen (ratio 0.45) gives 1.25 and width 1600; a 1024
        // by 768 screen (ratio 0.75) gives 1.333 and height 960.
        float deviceRatio = ratio > RATIO ? ratio / RATIO : RATIO / ratio;
        if (_isLandscape ^ (ratio > RATIO))
            _scaledWidth *= deviceRatio;
        else
            _scaledHeight *= deviceRatio;

        if (Screen.dpi > 0)
        {
            // A reported 300 dpi gives 0.5; when the platform reports 0, the smaller of the two
            // pixel scales is used instead.
            _dpiScale = 150f / Screen.dpi;
        }
        else
        {
            _dpiScale = _xScale < _yScale ? _xScale : _yScale;
        }

        // Unity reports both sizes in megabytes.
        if (SystemInfo.systemMemorySize < 800 || SystemInfo.graphicsMemorySize < 100)
        {
            _isLittlePhone = true;
        }
    }

    public static bool IsLittlePhone
    {
        get
        {
            return _isLittlePhone;
        }
    }

    public static bool IsLandScape
    {
        get
        {
            return _isLandscape;
        }
    }

    public static float YScale
    {
        get
        {
            return _yScale;
        }
    }

    public static float XScale
    {
        get
        {
            return _xScale;
        }
    }

    public static float ScaledWidth
    {
        get
        {
            return _scaledWidth;
        }
    }

    public static float ScaledHeight
    {
        get
        {
            return _scaledHeight;
        }
    }

    /// <summary>
    /// xy缩放
    /// </summary>
    public static Vector2 ScaleVector2(Vector2 delta)
    {
        // This is the same conversion BaseUIDialog applies to drag deltas.
        return new Vector2(delta.x * _xScale, delta.y * _yScale);
    }

    /// <summary>
    /// disp缩放 用于根据手机实际大小进行缩放 常用于UI控件的长度计算
    /// </summary>
    public static Vector2 ScaleVector2ByDpi(Vector2 delta)
    {
        return delta * _dpiScale;
    }
}
