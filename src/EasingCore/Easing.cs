/*
 * Maps each Ease value to a function that eases a progress value t, where t is normally 0 to 1;
 * Get is the only public entry point. Get returns a new EasingFunction on every call, built from a
 * lambda or one of the private helpers below. The Out and InOut curves are mostly built from the
 * In helpers by flipping, shifting or halving them. Any Ease value without a case falls back to
 * Linear.
 */
using UnityEngine;

namespace EasingCore
{
    public static class Easing
    {
        public static EasingFunction Get(Ease type)
        {
            // The In curves start slowly and speed up. The Out curves mirror them. The InOut
            // curves run the In shape over the first half and the Out shape over the second, each
            // squeezed into a 0.5 range, so they meet at 0.5.
            switch (type)
            {
                case Ease.Linear:
                    return new EasingFunction(Linear);
                case Ease.InBack:
                    return new EasingFunction(InBack);
                case Ease.InBounce:
                    return new EasingFunction(InBounce);
                case Ease.InCirc:
                    return new EasingFunction(t => 1f - Mathf.Sqrt(1f - t * t));
                case Ease.InCubic:
                    return new EasingFunction(InCubic);
                case Ease.InElastic:
                    return new EasingFunction(t => Mathf.Sin(20.420353f * t) * Mathf.Pow(2f, 10f * (t - 1f)));
                case Ease.InExpo:
                    // The check for zero is needed because Pow(2, -10) is about 0.000977, not 0.
                    // Without it the curve would not start exactly at 0.
                    return new EasingFunction(t => Mathf.Approximately(0f, t) ? t : Mathf.Pow(2f, 10f * (t - 1f)));
                case Ease.InQuad:
                    return new EasingFunction(t => t * t);
                case Ease.InQuart:
                    return new EasingFunction(InQuart);
                case Ease.InQuint:
                    return new EasingFunction(InQuint);
                case Ease.InSine:
                    return new EasingFunction(t => Mathf.Sin((t - 1f) * (Mathf.PI * 0.5f)) + 1f);
                case Ease.OutBack:
                    return new EasingFunction(OutBack);
                case Ease.OutBounce:
                    return new EasingFunction(OutBounce);
                case Ease.OutCirc:
                    return new EasingFunction(t => Mathf.Sqrt((2f - t) * t));
                case Ease.OutCubic:
                    return new EasingFunction(t => InCubic(t - 1f) + 1f);
                case Ease.OutElastic:
                    return new EasingFunction(t => Mathf.Sin(-20.420353f * (t + 1f)) * Mathf.Pow(2f, -10f * t) + 1f);
                case Ease.OutExpo:
                    // At t = 1 the formula gives 1 - 2^-10, so t is returned directly to land
                    // exactly on 1.
                    return new EasingFunction(t => Mathf.Approximately(1f, t) ? t : 1f - Mathf.Pow(2f, -10f * t));
                case Ease.OutQuad:
                    return new EasingFunction(t => -t * (t - 2f));
                case Ease.OutQuart:
                    return new EasingFunction(t =>
                    {
                        // With u = t - 1, the expression equals 1 - u^4. At t = 0 it gives -1 + 1
                        // = 0, and at t = 1 it gives 1.
                        float u = t - 1f;
                        return u * u * u * (1f - t) + 1f;
                    });
                case Ease.OutQuint:
                    return new EasingFunction(t => InQuint(t - 1f) + 1f);
                case Ease.OutSine:
                    return new EasingFunction(t => Mathf.Sin(t * (Mathf.PI * 0.5f)));
                case Ease.InOutBack:
                    return new EasingFunction(t => t < 0.5f
                        ? 0.5f * InBack(2f * t)
                        : 0.5f * OutBack(2f * t - 1f) + 0.5f);
                case Ease.InOutBounce:
                    return new EasingFunction(t => t < 0.5f
                        ? 0.5f * InBounce(2f * t)
                        : 0.5f * OutBounce(2f * t - 1f) + 0.5f);
                case Ease.InOutCirc:
                    return new EasingFunction(t => t < 0.5f
                        ? 0.5f * (1f - Mathf.Sqrt(1f - 4f * (t * t)))
                        : 0.5f * (Mathf.Sqrt(-(2f * t - 3f) * (2f * t - 1f)) + 1f));
                case Ease.InOutCubic:
                    return new EasingFunction(t => t < 0.5f
                        ? 4f * t * t * t
                        : 0.5f * InCubic(2f * t - 2f) + 1f);
                case Ease.InOutElastic:
                    return new EasingFunction(t => t < 0.5f
                        ? 0.5f * Mathf.Sin(20.420353f * (2f * t)) * Mathf.Pow(2f, 10f * (2f * t - 1f))
                        : 0.5f * (Mathf.Sin(-20.420353f * (2f * t - 1f + 1f)) * Mathf.Pow(2f, -10f * (2f * t - 1f)) + 2f));
                case Ease.InOutExpo:
                    return new EasingFunction(v =>
                    {
                        // Both ends are pinned because each half of the formula is about 0.0005
                        // away from 0 or 1 at the endpoints.
                        if (Mathf.Approximately(0f, v) || Mathf.Approximately(1f, v))
                        {
                            return v;
                        }
                        return v < 0.5f
                            ? 0.5f * Mathf.Pow(2f, 20f * v - 10f)
                            : -0.5f * Mathf.Pow(2f, -20f * v + 10f) + 1f;
                    });
                case Ease.InOutQuad:
                    return new EasingFunction(t => t < 0.5f
                        ? 2f * t * t
                        : -2f * t * t + 4f * t - 1f);
                case Ease.InOutQuart:
                    return new EasingFunction(t => t < 0.5f
                        ? 8f * InQuart(t)
                        : -8f * InQuart(t - 1f) + 1f);
                case Ease.InOutQuint:
                    return new EasingFunction(t => t < 0.5f
                        ? 16f * InQuint(t)
                        : 0.5f * InQuint(2f * t - 2f) + 1f);
                case Ease.InOutSine:
                    return new EasingFunction(t => 0.5f * (1f - Mathf.Cos(t * Mathf.PI)));
                default:
                    return new EasingFunction(Linear);
            }
        }

        private static float Linear(float t)
        {
            return t;
        }

        /// <summary>
        /// Dips below zero before rising, which is the overshoot: InBack(0.5) = 0.125 - 0.5 =
        /// -0.375. It still hits 0 at t = 0 and 1 at t = 1, since sin(PI) is 0.
        /// </summary>
        private static float InBack(float t)
        {
            return t * t * t - t * Mathf.Sin(t * Mathf.PI);
        }

        private static float OutBack(float t)
        {
            return 1f - InBack(1f - t);
        }

        /// <summary>
        /// Defined through OutBounce, so changing the bounce segments changes both curves.
        /// </summary>
        private static float InBounce(float t)
        {
            return 1f - OutBounce(1f - t);
        }

        /// <summary>
        /// Four parabolic segments, chosen by which threshold t falls under. Each segment shapes
        /// one arc of the bounce, and the last one gives 1 at t = 1.
        /// </summary>
        private static float OutBounce(float t)
        {
            if (t < 0.36363637f)
            {
                return 121f * t * t / 16f;
            }
            if (t < 0.72727275f)
            {
                return 9.075f * t * t - 9.9f * t + 3.4f;
            }
            if (t < 0.9f)
            {
                return 12.066482f * t * t - 19.635458f * t + 8.898061f;
            }
            return 10.8f * t * t - 20.52f * t + 10.72f;
        }

        private static float InCubic(float t)
        {
            return t * t * t;
        }

        private static float InQuart(float t)
        {
            return t * t * t * t;
        }

        private static float InQuint(float t)
        {
            return t * t * t * t * t;
        }
    }
}
