/*
 * Declares the choices for a camera shake: amplitude over time and over distance, and whether
 * position or rotation is shaken.
 */
namespace BrateLor.ParticleSystems.Demos
{
    public enum CameraShakeAmplitudeCurve
    {
        Constant = 0,
        FadeInOut25 = 1,
        FadeInOut50 = 2,
        FadeInOut75 = 3,
    }

    public enum CameraShakeAmplitudeOverDistanceCurve
    {
        Constant = 0,
        LinearFadeIn = 1,
        LinearFadeOut = 2,
    }

    public enum CameraShakeTarget
    {
        Position = 0,
        Rotation = 1,
    }
}
