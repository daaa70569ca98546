/*
 * Routes touch gestures for a draggable player object through three states. With no match running,
 * touches on the object drive the play button, and while the rocket game is paused they drive the
 * resume button. Otherwise the object follows finger 0, and lifting that finger pauses the game
 * and places the resume button where the object is. Each button reports completion through
 * onFinishLoading, which starts or resumes play.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public PlayButton PlayButton;
    public PlayButton ResumeButton;

    private Vector3 _initialPosition;
    private Camera _mainCamera;
    private GameObject _gameObject;
    private GameObject _lastPickedObject;

    private void Awake()
    {
        _initialPosition = transform.position;
        _mainCamera  = Camera.main;
        _gameObject = gameObject;

        // Subscribes through the shared GameHandler instance, so a handler must exist in the scene
        // when this Awake runs.
        GameHandler.Instance.onMatchStart += OnMatchStart;
        GameHandler.Instance.onMatchEnd += OnMatchEnd;

        PlayButton.onFinishLoading += OnPlayButton;
    }

    private void OnDisable()
    {
        GameHandler.Instance.onMatchStart -= OnMatchStart;
        GameHandler.Instance.onMatchEnd -= OnMatchEnd;
    }

    /// <summary>
    /// Returns the object to its starting position and re-adds the play button handler.
    /// OnMatchStart removes that handler so the button cannot start a match during play.
    /// </summary>
    public void OnMatchEnd()
    { 
        transform.position = _initialPosition;

        PlayButton.onFinishLoading += OnPlayButton;
    }

    public void OnMatchStart()
    {
        PlayButton.onFinishLoading -= OnPlayButton;
    }

    public void OnTouchStart(Gesture gesture)
    {
        if (!GameHandler.Instance.MatchInProgress)
        {
            if (gesture.GetCurrentPickedObject() != _gameObject)
            {
                return;
            }

            // _lastPickedObject records that a press began on this object, so OnTouchDown can tell
            // when the finger slides off or back on.
            _lastPickedObject = _gameObject;
            PlayButton.OnTouchStart();

            return;
        }

        // During play, only the first finger moves the object or pauses the game.
        if (gesture.fingerIndex != 0)
        {
            SelleTor.Debugging.FGFDebugger.Log("Finger Index is: " + gesture.fingerIndex);
            return;
        }

        if (RocketGameHandler.Instance.GamePaused)
        {
            if (gesture.GetCurrentPickedObject() != _gameObject)
            {
                return;
            }

            _lastPickedObject = _gameObject;
            ResumeButton.OnTouchStart();

            return;
        }

        transform.position = _mainCamera.ScreenToWorldPoint(gesture.position);
    }

    public void OnTouchDown(Gesture gesture)
    {
        if (!GameHandler.Instance.MatchInProgress)
        {
            if (gesture.GetCurrentPickedObject() != _gameObject)
            {
                // The finger slid off the object, so the button is released once and the press is
                // forgotten.
                if (_lastPickedObject == _gameObject)
                {
                    PlayButton.OnTouchUp();
                    _lastPickedObject = null;
                }

                return;
            }

            // The finger slid back onto the object, so the press is restarted before it continues.
            if (_lastPickedObject != _gameObject)
            {
                PlayButton.OnTouchStart();
                _lastPickedObject = _gameObject;
            }

            PlayButton.OnTouchDown();
            
            return;
        }
        
        if (gesture.fingerIndex != 0)
        {
            SelleTor.Debugging.FGFDebugger.Log("Finger Index is: " + gesture.fingerIndex);
            return;
        }

        if (RocketGameHandler.Instance.GamePaused)
        {
            if (gesture.GetCurrentPickedObject() != _gameObject)
            {
                if (_lastPickedObject == _gameObject)
                {
                    ResumeButton.OnTouchUp();
                    _lastPickedObject = null;
                }

                return;
            }

            if (_lastPickedObject != _gameObject)
            {
                ResumeButton.OnTouchStart();
                _lastPickedObject = _gameObject;
            }

            Debug.Log("OnTouchDown");
            ResumeButton.OnTouchDown();
            
            return;
        }

        transform.position = _mainCamera.ScreenToWorldPoint(gesture.position);
    }

    public void OnTouchUp (Gesture gesture)
    {
        if (!GameHandler.Instance.MatchInProgress)
        {
            if (gesture.GetCurrentPickedObject() != _gameObject)
            {
                return;
            }

            _lastPickedObject = null;
            PlayButton.OnTouchUp();
            return;
        }
        
        if (gesture.fingerIndex != 0)
        {
            SelleTor.Debugging.FGFDebugger.Log("Finger Index is: " + gesture.fingerIndex);
            return;
        }

        if (RocketGameHandler.Instance.GamePaused)
        {
            if (gesture.GetCurrentPickedObject() != _gameObject)
            {
                return;
            }

            _lastPickedObject = null;
            ResumeButton.OnTouchUp();
            return;
        }

        // Lifting finger 0 during play pauses the game. The resume button appears under the
        // object, and its handler is added for this pause only.
        transform.position = _mainCamera.ScreenToWorldPoint(gesture.position);
        RocketGameHandler.Instance.PauseGame();
        ResumeButton.transform.position = transform.position;
        ResumeButton.ResetButton();

        ResumeButton.onFinishLoading += OnResumeButton;
    }

    public void OnPlayButton()
    {
        GameHandler.Instance.PlayButton();
    }

    /// <summary>
    /// Removes itself first so that each pause keeps a single resume handler.
    /// </summary>
    public void OnResumeButton()
    {
        ResumeButton.onFinishLoading -= OnResumeButton;
        RocketGameHandler.Instance.ResumeGame();
    }
}
