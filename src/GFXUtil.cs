/// <summary>
/// Treats the whole part as seconds and the fraction as frames at 30 per second: 1.15 gives 1.5
/// seconds.
/// </summary>
public class GFXUtil
{
    public static float ConvertAnimationToRegularTime(float animTime)
    {
        float frameTime = animTime;
        animTime = 0;

        while (frameTime >= 1)
        {
            animTime++;
            frameTime--;
        }

        animTime += ((frameTime / 30) * 100);

        return animTime;
    }
}
