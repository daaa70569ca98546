/*
 * Runs the cup shuffle game on top of the shared match flow. Each round sets the difficulty from
 * the level, builds or rescales the cup grid, places balls in random cups, shows and then hides
 * them, swaps random pairs along curved paths, and then accepts clicks. RevealCup counts hits:
 * finding every ball raises the score and level and starts the next round after a second, while a
 * miss reveals the balls and ends the match. Cups persist across rounds in _cups and are destroyed
 * when the menu returns, so each match rebuilds them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CupGameHandler : GameHandler
{
    public UIGrid CupHolderGrid;
    public GameObject CupPrefab;

    public Vector3 MaxScale = new Vector3(2.2f, 2.2f, 2.2f);
    public Vector3 MinScale = new Vector3(1.1f, 1.1f, 1.1f);

    public CupGameDifficulty MaxDifficulty;
    public CupGameDifficulty MinDifficulty;
    public CupGameDifficultyIncrease DifficultyIncrease;

    private List<Cup> _cups = new List<Cup>();
    
    private CupGameDifficulty _currentDifficulty;
    private int _hits;
    private Vector3 _targetScale;

    private bool _readyToRevealCups;

	private static CupGameHandler _instance; 

    /// <summary>
    /// This is a separate singleton from the base class's. Awake sets both, and this getter falls
    /// back to a scene search if it is read before Awake.
    /// </summary>
    public static CupGameHandler Instance
    { 
        get
        {
			if(_instance == null)
			{
				_instance = FindObjectOfType<CupGameHandler>();
			}

			return _instance;
        }
    }
    
    protected override void Awake()
    {
        base.Awake();

        _instance = this; 

        // Starts empty; UpdateCurrentDifficulty fills every field before any of them is read.
        _currentDifficulty = new CupGameDifficulty();
    }

    protected override IEnumerator RunStartGame()
    {
        _hits = 0;

        // Waits for the base fade-in, which also resets _currentDifficultyLevel to
        // StartingDifficulty, before starting the first round.
        yield return StartCoroutine(base.RunStartGame());
        StartCoroutine(SetDifficulty(_currentDifficultyLevel));
    }

    /// <summary>
    /// Each count grows linearly from MinDifficulty by DifficultyIncrease per level, is floored,
    /// and is capped at MaxDifficulty. Delays shrink instead, with the Max values acting as their
    /// floor. For example, a minimum of 3 cups, an increase of 0.5 and level 3 give 3 + floor(1.5)
    /// = 4 cups.
    /// </summary>
    public void UpdateCurrentDifficulty(int difficultyLevel)
    {
        _currentDifficulty.CupsInPlay = Mathf.Min(MaxDifficulty.CupsInPlay, MinDifficulty.CupsInPlay + Mathf.FloorToInt(DifficultyIncrease.CupsInPlay * difficultyLevel));
        _currentDifficulty.BallsInPlay = Mathf.Min(MaxDifficulty.BallsInPlay, MinDifficulty.BallsInPlay + Mathf.FloorToInt(DifficultyIncrease.BallsInPlay * difficultyLevel));
        _currentDifficulty.Interactions = Mathf.Min(MaxDifficulty.Interactions, MinDifficulty.Interactions + Mathf.FloorToInt(DifficultyIncrease.Interactions * difficultyLevel));
        _currentDifficulty.DelayBetweenInteractions = Mathf.Max(MaxDifficulty.DelayBetweenInteractions, MinDifficulty.DelayBetweenInteractions - DifficultyIncrease.DelayBetweenInteractions * difficultyLevel);
        _currentDifficulty.TweenSpeed = Mathf.Min(MaxDifficulty.TweenSpeed, MinDifficulty.TweenSpeed + DifficultyIncrease.TweenSpeed * difficultyLevel);
        _currentDifficulty.DelayToHideBalls = Mathf.Max(MaxDifficulty.DelayToHideBalls, MinDifficulty.DelayToHideBalls - DifficultyIncrease.DelayToHideBalls * difficultyLevel);
    }

    private IEnumerator SetDifficulty(int difficulty, float waitTime = 0)
    {
        yield return new WaitForSeconds(waitTime);

        for (byte a = 0; a < _cups.Count; a++)
        { 
            _cups[a].ResetCup();
        }

        UpdateCurrentDifficulty(difficulty);

        // The layout is rebuilt only when more cups are needed. Existing cups are reused, and
        // within a match cups are removed only by MatchEndMenuSwitch.
        if (_cups.Count < _currentDifficulty.CupsInPlay)
        {
            // The ratio grows with the number of cups per row. For 6 cups, ceil(3) - 2 = 1 and 1/4
            // = 0.25, so the scale moves a quarter of the way toward MinScale, with cell width 460
            // and height 485. Twelve or more cups reach a ratio of 1.
            float ratio = Mathf.Clamp(Mathf.CeilToInt(_currentDifficulty.CupsInPlay/2f) - 2, 0, 4) / 4f;
            _targetScale = Vector3.Lerp(MaxScale, MinScale, ratio);
            CupHolderGrid.cellWidth = Mathf.Lerp(510, 310, ratio);
            CupHolderGrid.cellHeight = Mathf.Lerp(510, 410, ratio);
            // Lays the cups out in two rows, with half the cups per line rounded up.
            CupHolderGrid.maxPerLine = Mathf.CeilToInt(_currentDifficulty.CupsInPlay/2f);

            for (int a = 0; a < _currentDifficulty.CupsInPlay; a++)
            {
                if (a < _cups.Count)
                {
                    _cups[a].ResetCup();
                    TweenScale.Begin(_cups[a].MyGameObject, 0.2f, _targetScale).ignoreTimeScale = false;
                }
                else
                {
                    GameObject temp = NGUITools.AddChild(CupHolderGrid.gameObject, CupPrefab);
                    _cups.Add(temp.GetComponent<Cup>());
                    _cups[_cups.Count-1].MyTransform.localScale = _targetScale;
                    _cups[_cups.Count-1].CupIndex = _cups.Count-1;
                } 
            }

            CupHolderGrid.enabled = true;

            // The 0.2 s wait matches the scale tweens before any balls are placed.
            yield return new WaitForSeconds(0.2f);
        }

        // Cups still holding a ball from an earlier round count toward BallsInPlay, so only the
        // shortfall is placed.
        int ballsToPlace = _currentDifficulty.BallsInPlay;
        List<int> indexesUsed = new List<int>();

        for (byte a = 0; a < _cups.Count; a++)
        {
            if (_cups[a].IsBallInside)
            {
                indexesUsed.Add(a);
                ballsToPlace--;
            }
        }

        // Random cups are picked and retried on collisions. The index passed to SetBallInside is
        // the number of balls placed so far, including carried-over ones. For example, with one
        // carried over and BallsInPlay of 3, the new balls get indexes 1 and 2.
        while (ballsToPlace > 0)
        {
            int index = Random.Range(0, _cups.Count);

            if (indexesUsed.Contains(index))
            {
                continue;
            }

            indexesUsed.Add(index);
            _cups[index].IsBallInside = true;
            _cups[index].SetBallInside(_currentDifficulty.BallsInPlay - ballsToPlace);

            ballsToPlace--;
        }

        StartCoroutine(MoveCups());
    }

    /// <summary>
    /// Shows the balls by lifting every cup and lowers them after DelayToHideBalls. It then
    /// performs Interactions swaps, each after DelayBetweenInteractions, and finally opens reveals.
    /// </summary>
    public IEnumerator MoveCups()
    {
        for (byte a = 0; a < _cups.Count; a++)
        {
            _cups[a].LiftCup();
        }
 
        yield return new WaitForSeconds(_currentDifficulty.DelayToHideBalls);

        for (byte a = 0; a < _cups.Count; a++)
        {
            _cups[a].ResetCup();
        }

        int interactionCounter = _currentDifficulty.Interactions;

        while (interactionCounter > 0)
        {
            yield return new WaitForSeconds(_currentDifficulty.DelayBetweenInteractions);

            int firstIndex = Random.Range(0, _cups.Count);
            int secondIndex = Random.Range(0, _cups.Count);

            //Making sure it's not equal
            while (firstIndex == secondIndex)
            {
                secondIndex = Random.Range(0, _cups.Count);
            }

            // The second cup draws above the first during the swap, and both depths are restored
            // afterward.
            _cups[firstIndex].MoveBackwards();
            _cups[secondIndex].MoveForward();

            Vector3 firstPos = _cups[firstIndex].transform.localPosition;
            Vector3 secondPos = _cups[secondIndex].transform.localPosition;

            Vector3 midTopPos = firstPos + ((secondPos - firstPos) * 0.5f);
            Vector3 midBotPos = midTopPos;

            // These pick the arc's offset axis. For a horizontal pair, dot is 0 and cross.z is ±1,
            // so the two control points sit 400 above and below the midpoint. For a vertical pair,
            // dot is ±1 and cross.z is 0, so they sit 400 to either side.
            float dot = Vector3.Dot((secondPos - firstPos).normalized, Vector3.up);
            Vector3 cross = Vector3.Cross((secondPos - firstPos).normalized, Vector3.up);

            Debug.Log(cross + "     " + dot);

            midTopPos.y += (400) * Mathf.Abs(cross.z);
            midTopPos.x += (400) * Mathf.Abs(dot);

            midBotPos.y -= (400) * Mathf.Abs(cross.z);
            midBotPos.x -= (400) * Mathf.Abs(dot);

            float timeCounter = _currentDifficulty.TweenSpeed;
            // One swap in four is a feint.
            bool fakeSwitch = Random.Range(0,100) < 25 ? true : false;

            while (timeCounter > 0)
            {
                timeCounter -= Time.deltaTime;
                
                // At the halfway point the endpoints are exchanged, so for the rest of the tween
                // each cup's curve uses its own original position as the end argument.
                if (fakeSwitch && timeCounter < _currentDifficulty.TweenSpeed * 0.5f)
                {
                    Vector3 tempPos = firstPos;
                    firstPos = secondPos;
                    secondPos = tempPos;
                    fakeSwitch = false;
                }

                // Progress runs from 0 to 1 as timeCounter counts down from TweenSpeed. It is
                // clamped because the last frame can push timeCounter below zero.
                _cups[firstIndex].transform.localPosition = SelleTor.Utils.MathUtils.GetQuadraticCoordinates(Mathf.Clamp01(1 - (timeCounter / _currentDifficulty.TweenSpeed)), firstPos, midTopPos, secondPos);
                _cups[secondIndex].transform.localPosition = SelleTor.Utils.MathUtils.GetQuadraticCoordinates(Mathf.Clamp01(1 - (timeCounter / _currentDifficulty.TweenSpeed)), secondPos, midBotPos, firstPos);
                yield return null;
            }

            _cups[firstIndex].MoveForward();
            _cups[secondIndex].MoveBackwards();

            interactionCounter--;
        }

        FinishMatch();
    }

    /// <summary>
    /// RevealCup starts accepting clicks only from this point.
    /// </summary>
    private void FinishMatch()
    {
        _readyToRevealCups = true;
    }

    /// <summary>
    /// Returns false only while clicks are not yet accepted, which Cup.OnClick uses to keep the cup
    /// clickable. Every accepted click returns true.
    /// </summary>
    public bool RevealCup(int cupIndex)
    {
        if (!_readyToRevealCups)
        {
            return false;
        }

        _cups[cupIndex].LiftCup();
        
        if (_cups[cupIndex].IsBallInside)
        {
            _hits++;
        }
        else
        {
            // On a miss, every ball is shown before the match ends.
            for (byte a = 0; a < _cups.Count; a++)
            { 
                if(_cups[a].IsBallInside)
                {
                    _cups[a].LiftCup();
                }

            }

            _readyToRevealCups = false;
            GameOver();
        }

        // Finding all the balls advances the level. The next round starts after a 1 second pause,
        // and SetDifficulty resets the lifted cups.
        if (_hits >= _currentDifficulty.BallsInPlay)
        {
            _hits = 0;
            _readyToRevealCups = false;

            _currentScore++;
            _currentDifficultyLevel++;
            UpdateScoreLabels();

            StartCoroutine(SetDifficulty(_currentDifficultyLevel, 1));
        }

        return true;
    }

    protected override IEnumerator MatchEndAnimations()
    {
        yield return StartCoroutine(base.MatchEndAnimations());

        for (int a = 0; a < _cups.Count; a++)
        {
            TweenAlpha.Begin(_cups[a].gameObject, 0.2f, 0);
            // Colliders are disabled so the fading cups ignore clicks, and the cups fade one after
            // another 0.05 s apart.
            _cups[a].GetComponent<Collider>().enabled = false;
            yield return new WaitForSeconds(0.05f);
        }
    }

    protected override void MatchEndMenuSwitch()
    { 
        base.MatchEndMenuSwitch();

        // Destroys every cup and clears the list so the next match builds a fresh grid from zero.
        for (int a = _cups.Count - 1; a >= 0; a--)
        {
            Destroy(_cups[a].gameObject);
        }
        
        _cups.Clear();
    }
}


/// <summary>
/// Difficulty values set in the inspector. Counts rise toward Max, while delays fall toward Max.
/// </summary>
[System.Serializable]
public class CupGameDifficulty
{
    public int CupsInPlay;
    public int BallsInPlay;
    public int Interactions;
    public float DelayBetweenInteractions;
    public float TweenSpeed;
    public float DelayToHideBalls;
}
/// <summary>
/// Per-level growth rates. Fractional count rates accumulate over levels before flooring.
/// </summary>
[System.Serializable]
public class CupGameDifficultyIncrease
{
    public float CupsInPlay;
    public float BallsInPlay;
    public float Interactions;
    public float DelayBetweenInteractions;
    public float TweenSpeed;
    public float DelayToHideBalls;
} 
