/*
 * Drives one cup of the shuffle game: a closed-cup sprite that tweens up to the CupOpen marker to
 * show what is underneath and back to its rest spot to hide it, plus a ball object that the
 * handler shows or hides. The handler sets IsBallInside and CupIndex, shifts the sprite's draw
 * depth during swaps, and receives clicks through RevealCup.
 */
using UnityEngine;

public class Cup : MonoBehaviour
{ 
    public GameObject Ball, CupClosed, CupOpen;
    
    protected UITexture _cupClosedSprite;
    protected Color _originalColor;
    protected Color _ballColor;
    
    protected bool _isRevealed;
    
    public GameObject MyGameObject{ get; set; }
    public Transform MyTransform{ get; set; }

    public bool IsBallInside{ get; set; }
    public int CupIndex{ get; set; }

    protected virtual void Awake()
    {
        HideBallInside();

        _cupClosedSprite = CupClosed.GetComponent<UITexture>();

        MyGameObject = gameObject;
        MyTransform = transform;

        // Captured before ResetCup runs, so the reset tween returns the sprite to its starting
        // tint.
        _originalColor = _cupClosedSprite.color;

        if (Ball.GetComponent<UITexture>() != null)
        {
            _ballColor = Ball.GetComponent<UITexture>().color;
            // Alpha is forced to 1 so a lifted cup with a ball is tinted fully opaque even if the
            // ball texture is translucent.
            _ballColor.a = 1;
        }

        ResetCup();
    }
    
    public void ResetCup()
    {
        _isRevealed = false;
        _cupClosedSprite.depth = 30;
        TweenPosition.Begin(CupClosed, 0.2f, Vector3.zero);
        TweenColor.Begin(CupClosed, 0.2f, _originalColor);
    }

    public virtual void SetBallInside(int index)
    {
        Ball.SetActive(true);
    }

    public void HideBallInside()
    {
        Ball.SetActive(false);
    }
    
    public void LiftCup()
    {
        _isRevealed = true;
        TweenPosition.Begin(CupClosed, 0.2f, CupOpen.transform.localPosition);

        if (IsBallInside)
        {
            TweenColor.Begin(CupClosed, 0.2f, _ballColor);
        }
    }
    
    public void MoveForward()
    {
        _cupClosedSprite.depth++;
    }
    
    public void MoveBackwards()
    {
        _cupClosedSprite.depth--;
    }

    public void OnClick()
    {
        if (_isRevealed)
        {
            return;
        }

        // Storing the handler's answer keeps the cup clickable when the reveal is refused, which
        // happens until the swaps end.
        _isRevealed = CupGameHandler.Instance.RevealCup(CupIndex);
    }
}
