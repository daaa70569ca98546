/*
 * A cup variant with several ball objects: SetBallInside shows only the one at the given index,
 * and lifting the cup tints it with the inspector's BallColor.
 */
using UnityEngine;

public class CupMinions : Cup
{
    public GameObject[] Balls;
    public Color BallColor;

    protected override void Awake()
    {
        base.Awake();

        _ballColor = BallColor;
    }

    public override void SetBallInside(int index)
    {
        base.SetBallInside(index);

        for (int a = 0; a < Balls.Length; a++)
        {
            if (a == index)
            {
                Balls[a].SetActive(true);
            }
            else
            {
                Balls[a].SetActive(false);
            }

        }
    }
}
