public static class Constants
{
    /// <summary>
    /// Frame-scaled easing: 0.1f * Time.deltaTime * AnimationSpeed is a tenth a frame at 60 fps.
    /// </summary>
    public const float AnimationSpeed = 60f;
    public const int SmaragdRegenerationMins = 30;
    public const int StartSmaragd = 10;
}
