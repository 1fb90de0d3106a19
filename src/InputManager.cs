using UnityEngine;

/// <summary>
/// Turns a tap on the match board into a click on the tile under it. Cell (x, y) covers world
/// x..x+1, y..y+1, so its centre is (x + 0.5, y + 0.5).
/// </summary>
public class InputManager : MonoBehaviour
{
    public static InputManager Instance;

    public bool blockClicks;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Taps count once the match has started, or while the tutorial pause waits for its one tap
    /// (MatchScreen.clickSingleLocation); TerrainBlock.Click itself lets only the marked tile
    /// freeze then.
    /// </summary>
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && !blockClicks && BoardManager.board != null
            && MatchManager.Instance.matchScreen.gameObject.activeInHierarchy
            && (MatchManager.Instance.gameHasStarted || MatchManager.Instance.matchScreen.clickSingleLocation))
        {
            Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            int x = (int)Mathf.Floor(point.x);
            int y = (int)Mathf.Floor(point.y);
            if (x >= 0 && x < BoardManager.width && y >= 0 && y < BoardManager.height && BoardManager.board[x, y] != null)
                BoardManager.board[x, y].Click();
        }
    }
}
