// Stands in for the match-3 framework's GameManager and board cell (Board): a grid of pieces
// that the game's special pieces clear, with the score they earn and the level's pause flag.
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour
{
	public static LevelData current_level;		// the level being played
	public static bool isPaused;				// WinningConditions stops the clock while set

	public int boardWidth = 9, boardHeight = 9;
	public float size = 1f, paddingPercentage = 0.1f, gemSwitchSpeed = 0.2f;
	public Board[,] board;
	public long score;
	public UILabel lblScore;
	public SoundPlayer audioScript;
	public AnimPlayer animScript;

	public static void Pause(bool pause)
	{
		isPaused = pause;
	}

	// Enabled by LevelXStarter once the level's sizes are set; a board of another size is refilled.
	void OnEnable()
	{
		if(audioScript == null)
			audioScript = new SoundPlayer();
		if(animScript == null)
			animScript = new AnimPlayer();
		if(board == null || board.GetLength(0) != boardWidth || board.GetLength(1) != boardHeight) {
			board = new Board[boardWidth, boardHeight];
			// Five gem colours laid so that no three in a row or column match.
			for(int x = 0; x < boardWidth; x++)
				for(int y = 0; y < boardHeight; y++)
					board[x, y] = new Board(x, y, (x + 2 * y) % 5);
		}
		showScore();
	}

	void showScore()
	{
		if(lblScore != null)
			lblScore.text = score.ToString();
	}

	bool inBoard(int x, int y)
	{
		return board != null && x >= 0 && y >= 0 && x < board.GetLength(0) && y < board.GetLength(1);
	}

	// Removes the piece at (x,y) after the delay; only a piece actually removed scores.
	public IEnumerator destroyInTime(int x, int y, float delay, int score)
	{
		if(delay > 0)
			yield return new WaitForSeconds(delay);
		if(inBoard(x, y) && board[x, y].removePiece()) {
			this.score += score;
			showScore();
		}
	}

	// Moves the first piece onto the second cell once gemSwitchSpeed has passed; the first cell
	// is left empty. The flag is taken as callers pass it; nothing here depends on it.
	public IEnumerator mergePieces(int x1, int y1, int x2, int y2, bool b)
	{
		yield return new WaitForSeconds(gemSwitchSpeed);
		if(!inBoard(x1, y1) || !inBoard(x2, y2) || !board[x1, y1].isFilled)
			yield break;
		Board from = board[x1, y1], to = board[x2, y2];
		to.gem = from.gem;
		to.special = from.special;
		from.gem = -1;
		from.special = null;
	}

	// The cell's piece cannot be removed for t seconds.
	public IEnumerator lockJustCreated(int x, int y, float t)
	{
		if(!inBoard(x, y))
			yield break;
		board[x, y].locks++;
		yield return new WaitForSeconds(t);
		board[x, y].locks--;
	}
}

public class Board
{
	public int x, y;
	public int gem = -1;				// colour of the piece here, -1 when the cell is empty
	public PieceDefinition special;		// the special piece here, null for a plain gem
	public int panelHits;
	public int locks;					// running lockJustCreated calls; the piece stays while > 0

	public Board()		// the host's `call` makes List<Board> arguments with it
	{
	}

	public Board(int x, int y, int gem)
	{
		this.x = x;
		this.y = y;
		this.gem = gem;
	}

	public bool isFilled { get { return gem >= 0; } }

	public void convertToSpecial(PieceDefinition pd)
	{
		if(gem < 0)
			gem = 0;
		special = pd;
	}

	public void panelHit()
	{
		panelHits++;
	}

	public void destroyMarked()
	{
		removePiece();
	}

	// True when there was a piece and it could go.
	public bool removePiece()
	{
		if(gem < 0 || locks > 0)
			return false;
		gem = -1;
		special = null;
		return true;
	}
}

public class SoundPlayer
{
	public void playSound(PlayFx fx, int index)
	{
		Debug.Log("sound " + fx + " " + index);
	}
}

public class AnimPlayer
{
	public void doAnim(animType type, int x, int y)
	{
		Debug.Log("anim " + type + " at " + x + "," + y);
	}
}

public enum PlayFx { ARROWFX, STAR_REWARD }
public enum animType { ARROWV, ARROWVH }
public enum ComboType { Nice, Cool, Perfect, Awesome, Fantastic }
public enum soundButtonType { music, sfx }

public static class JMFUtils
{
	public static bool isPooling;
}
