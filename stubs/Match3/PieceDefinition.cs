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

// The callers only ask whether the other piece of a match is a horizontal arrow.
public class HorizontalPiece : PieceDefinition
{
}
