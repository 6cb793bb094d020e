/*
 * Declares the easing curve kinds and the signature of a curve function, which takes one float
 * progress value and returns one float.
 */
namespace EasingCore
{
    // 曲線種類, Easing.Get 依此取曲線
    public enum Ease
    {
        /// <summary>
        /// Linear is the first member, value 0, so an unset Ease field or default(Ease) means
        /// Linear.
        /// </summary>
        Linear,
        InBack,
        InBounce,
        InCirc,
        InCubic,
        InElastic,
        InExpo,
        InQuad,
        InQuart,
        InQuint,
        InSine,
        OutBack,
        OutBounce,
        OutCirc,
        OutCubic,
        OutElastic,
        OutExpo,
        OutQuad,
        OutQuart,
        OutQuint,
        OutSine,
        InOutBack,
        InOutBounce,
        InOutCirc,
        InOutCubic,
        InOutElastic,
        InOutExpo,
        InOutQuad,
        InOutQuart,
        InOutQuint,
        InOutSine,
    }

    // t 從 0 到 1
    public delegate float EasingFunction(float t);
}
