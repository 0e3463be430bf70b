// Stands in for the match-3 framework's piece types: the PieceDefinition base that special
// pieces override, and the horizontal arrow piece, twin of the game's VerticalPiece.
using UnityEngine;
using System.Collections.Generic;

public class PieceDefinition : MonoBehaviour
{
	public GameManager gm;

	public virtual bool performPower(int[] arrayRef)
	{
		return false;
	}

	public virtual bool powerMatched(int posX1, int posY1, int posX2, int posY2, bool execute, PieceDefinition thisPd, PieceDefinition otherPd)
	{
		return false;
	}

	public virtual bool matchConditions(int xPos, int yPos, List<Board> linkedCubesX, List<Board> linkedCubesY)
	{
		return false;
	}
}

public class HorizontalPiece : PieceDefinition
{
	public override bool performPower(int[] arrayRef)
	{
		doPowerHorizontal(arrayRef);
		return false;
	}

	public override bool matchConditions(int xPos, int yPos, List<Board> linkedCubesX, List<Board> linkedCubesY)
	{
		if(linkedCubesY.Count > 2) {
			gm.board[xPos, yPos].convertToSpecial(this);
			gm.board[xPos, yPos].panelHit();
			StartCoroutine(gm.lockJustCreated(xPos, yPos, 0.3f));
			return true;
		}
		return false;
	}

	// Clears the row outward from pos, 0.1 s a step, 50 points a piece.
	public void doPowerHorizontal(int[] pos)
	{
		gm.audioScript.playSound(PlayFx.ARROWFX, -1);
		gm.animScript.doAnim(animType.ARROWH, pos[0], pos[1]);
		for(int x = 0; x < gm.boardWidth; x++) {
			if(pos[0] - x >= 0)
				StartCoroutine(gm.destroyInTime(pos[0] - x, pos[1], 0.1f * x, 50));
			if(pos[0] + x < gm.boardWidth)
				StartCoroutine(gm.destroyInTime(pos[0] + x, pos[1], 0.1f * x, 50));
		}
	}
}
