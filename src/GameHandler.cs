/*
 * Provides the shared match flow for a mini game. It fades between the menu and game panels,
 * starts matches through a virtual coroutine that subclasses extend, and ends them through
 * GameOver, which waits, plays MatchEndAnimations, fires onMatchEnd and then restores the menu.
 * The best score persists in PlayerPrefs, and the rank label follows it. Listeners hear about
 * match start and end through the two events.
 */
using UnityEngine;
using System.Collections;

public class GameHandler : MonoBehaviour
{
    public GameObject MenuPanel;
    public GameObject InterfacePanel;
    public GameObject GamePanel;
    public GameObject FadePanel;
    public GameObject PlayButtonGO;
    public UILabel RankLabel;
    public UILabel HighestScoreLabel;
    public UILabel CurrentScoreLabel;

    protected int _currentScore;
    protected int _highestScore;
    
    public GameRanks[] Ranks;
    public int StartingDifficulty;

    protected bool _matchInProgress;
    public bool MatchInProgress{ get { return _matchInProgress; } }

    protected int _matchCountTotal;

    public delegate void OnMatchStart();
    public delegate void OnMatchEnd();

    public event OnMatchStart onMatchStart;
    public event OnMatchEnd onMatchEnd;

	private static GameHandler _instance; 

    protected int _currentDifficultyLevel;
    /// <summary>
    /// Falls back to a scene search when read before any Awake has run.
    /// </summary>
    public static GameHandler Instance
    { 
        get
        {
			if(_instance == null)
			{
				_instance = FindObjectOfType<GameHandler>();
			}

			return _instance;
        }
    }
    
    protected virtual void Awake()
    {
		_instance = this; 

        Application.targetFrameRate = 60;

        // The fade panel starts opaque and Start fades it out. The game panel starts transparent
        // so that RunStartGame can fade it in.
        TweenAlpha.Begin(FadePanel, 0, 1);
        TweenAlpha.Begin(GamePanel, 0, 0);

        MenuPanel.SetActive(true);
        InterfacePanel.SetActive(true);
        GamePanel.SetActive(false);

        _highestScore = PlayerPrefs.GetInt("hScore", 0);
        
        AdjustRank();
        UpdateScoreLabels();
    }

    /// <summary>
    /// After a short wait, fades the cover panel out over one second and then deactivates it.
    /// </summary>
    protected virtual IEnumerator Start()
    {
        yield return new WaitForSeconds(0.1f);
        TweenAlpha.Begin(FadePanel, 1, 0).ignoreTimeScale = false;
        yield return new WaitForSeconds(1f);
        FadePanel.SetActive(false);
    }

    public void PlayButton()
    {
        // Presses are ignored while a match runs. GameOver clears this flag at once, but the play
        // button's collider stays off until MatchEndMenuSwitch.
        if (_matchInProgress)
        {
            return;
        }

        StartGame();
    }

    public void StartGame()
    {
        StartCoroutine(RunStartGame());
    }

    protected virtual IEnumerator RunStartGame()
    {
        _matchInProgress = true;
        _matchCountTotal++;

        if (onMatchStart != null)
        {
            onMatchStart();
        }
        
        // Every match restarts the level from StartingDifficulty and the score from zero.
        _currentDifficultyLevel = StartingDifficulty; 
        _currentScore = 0;
        UpdateScoreLabels();

        GamePanel.SetActive(true);
        TweenAlpha.Begin(MenuPanel, 0.2f, 0);
        TweenAlpha.Begin(InterfacePanel, 0.2f, 0);
        TweenAlpha.Begin(GamePanel, 0.2f, 1);

        if (PlayButtonGO != null)
        {
            PlayButtonGO.GetComponent<Collider>().enabled = false;
        }

        yield return new WaitForSeconds(0.2f);
        MenuPanel.SetActive(false);
        InterfacePanel.SetActive(false);
    }

    public void GameOver()
    { 
        _matchInProgress = false;
        StartCoroutine(RunGameOver());
    }
    
    protected IEnumerator RunGameOver()
    {
        // The order is a two-second pause, the subclass end animations, the game panel fade, then
        // a 0.2 s wait before the menus switch back.
        yield return new WaitForSeconds(2);
        yield return StartCoroutine(MatchEndAnimations());
        
        MatchEnd();
        yield return new WaitForSeconds(0.2f);
        
        MatchEndMenuSwitch();
    }

    protected virtual IEnumerator MatchEndAnimations()
    {
        yield return null;
    }
    
    protected virtual void MatchEnd()
    {
        if (onMatchEnd != null)
        {
            onMatchEnd();
        }

        TweenAlpha.Begin(GamePanel, 0.2f, 0);
    }

    protected virtual void MatchEndMenuSwitch()
    {
        AdjustRank();

        MenuPanel.SetActive(true);
        InterfacePanel.SetActive(true);
        GamePanel.SetActive(false);
        
        TweenAlpha.Begin(MenuPanel, 0.2f, 1);
        TweenAlpha.Begin(InterfacePanel, 0.2f, 1);

        if (PlayButtonGO != null)
        {
            PlayButtonGO.GetComponent<Collider>().enabled = true;
        }
    }
    
    /// <summary>
    /// The new best is written to PlayerPrefs as soon as the current score passes it, so the label
    /// below reads the updated value.
    /// </summary>
    public void UpdateScoreLabels()
    {
        if (_currentScore > _highestScore)
        {
            PlayerPrefs.SetInt("hScore", _currentScore);
            _highestScore = _currentScore;
        }

        HighestScoreLabel.text = string.Format("Highest Score: [b]{0}[-]", PlayerPrefs.GetInt("hScore", 0).ToString());
        CurrentScoreLabel.text = string.Format("[b]{0}[-]", _currentScore.ToString());
    }
    
    /// <summary>
    /// The last rank whose requirement is met wins, so Ranks must be ordered by rising
    /// PointRequirement. If no rank qualifies, the label keeps its current text.
    /// </summary>
    public void AdjustRank()
    {
        for (int a = 0; a < Ranks.Length; a++)
        {
            if (Ranks[a].PointRequirement <= _highestScore)
            {
                RankLabel.text = Ranks[a].RankName;
            }
        }
    }
}

[System.Serializable]
public class GameRanks
{
    public string RankName;
    public int PointRequirement;
}
