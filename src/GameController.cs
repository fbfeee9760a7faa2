using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene controller: the saved star total, the ball's shadow, the stars in play and the start of a
/// round.
/// </summary>
public class GameController : MonoBehaviour
{
    private const string StarKey = "STAR";
    public static GameController instance;

    [SerializeField]
    private ShadowBall shadowBall;
    [SerializeField]
    private Spawner spawner;

    public List<StarInGame> Stars = new List<StarInGame>();

    public int Star
    {
        get { return PlayerPrefs.GetInt(StarKey, 0); }
        private set { PlayerPrefs.SetInt(StarKey, value); }
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// A negative amount spends stars. The total is shown on the menu's or the in-game star text.
    /// </summary>
    public void UpdateStar(int amount, bool inMenu)
    {
        Star += amount;
        PlayerPrefs.Save();
        Text starText = inMenu ? Menu.instance.topbanner.starTextMenu : Menu.instance.topbanner.starTextIngame;
        starText.text = Star.ToString();
    }

    public void ApplyShadow(Transform ball)
    {
        // Each ShadowBall.ApplyShadow starts a new coroutine, so the previous one is stopped first.
        shadowBall.StopShadow();
        shadowBall.gameObject.SetActive(true);
        shadowBall.ApplyShadow(ball);
    }

    public void RemoveStarInGame(StarInGame star)
    {
        Stars.Remove(star);
    }

    /// <summary>
    /// Starts a round: baskets and balls go back to their pools, then the spawner spawns new ones.
    /// </summary>
    public void OnResetGame()
    {
        ObjectPoolManager.instance.DeSpawnAllButIgnoreParticleAndStar();
        Main.instance.GameState = GameState.PLAYING;
        Menu.instance.topbanner.starTextIngame.text = Star.ToString();
        spawner.OnResetGame();
    }
}
