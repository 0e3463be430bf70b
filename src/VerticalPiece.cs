/*
 * Gives a special piece whose power clears its whole column in a wave spreading outward from its
 * cell. The piece is created when a match's X-linked list holds more than two pieces. Swapped with
 * another vertical or horizontal piece, it merges the two and clears a full row and column
 * crossing the second position. All clearing is handed to the shared game manager's timed destroy
 * coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("JMF/Pieces/VerticalPiece")]
public class VerticalPiece : PieceDefinition
{
    public VerticalPiece() 
    {
    }

    public override bool performPower(int[] arrayRef)
    {
        doPowerVertical(arrayRef);
        return false;
    }

    public override bool powerMatched(int posX1, int posY1, int posX2, int posY2, bool execute, PieceDefinition thisPd, PieceDefinition otherPd)
    {
        // Returns true even when execute is false, so callers can test whether the pair combines
        // without starting it.
        if (otherPd is VerticalPiece || otherPd is HorizontalPiece)
        {
            if (execute)
            {
                StartCoroutine(this.doPowerMergeVH(posX1, posY1, posX2, posY2));
            }
            return true;
        }
        return false;
    }

    public override bool matchConditions(int xPos, int yPos, List<Board> linkedCubesX, List<Board> linkedCubesY)
    {
        // Only the X list decides; the Y list is ignored here.
        if (linkedCubesX.Count > 2)
        {
            gm.board[xPos, yPos].convertToSpecial(this);
            gm.board[xPos, yPos].panelHit();
            StartCoroutine(this.gm.lockJustCreated(xPos, yPos, 0.3f));
            return true;
        }
        return false;
    }

    public void doPowerVertical(int[] pos)
    {
        this.gm.audioScript.playSound(PlayFx.ARROWFX, -1);
        float delayPerPiece = 0.1f;
        int mScore = 50;
        gm.animScript.doAnim(animType.ARROWV, pos[0], pos[1]);
        // The delay grows with distance from the center, so cells clear outward: with pos[1]=2 and
        // height 8, at x=3 row 5 clears at 0.3s while row -1 is skipped.
        for (int x = 0; x < this.gm.boardHeight; x++)
        {
            if (pos[1] - x >= 0)
            {
                StartCoroutine(this.gm.destroyInTime(pos[0], pos[1] - x, delayPerPiece * x, mScore));
            }
            if (pos[1] + x < this.gm.boardHeight)
            {
                StartCoroutine(this.gm.destroyInTime(pos[0], pos[1] + x, delayPerPiece * x, mScore));
            }
        }
    }

    IEnumerator doPowerMergeVH(int posX1, int posY1, int posX2, int posY2)
    {
        this.gm.audioScript.playSound(PlayFx.ARROWFX, -1);
        StartCoroutine(gm.mergePieces(posX1, posY1, posX2, posY2, false));
        // Waits one swap duration so the merge finishes before clearing starts.
        yield return new WaitForSeconds(this.gm.gemSwitchSpeed);
        
        float delayPerPiece = 0.1f;
        int mScore = 50;
        gm.animScript.doAnim(animType.ARROWVH, posX2, posY2);
        this.gm.board[posX1, posY1].destroyMarked();
        this.gm.board[posX2, posY2].destroyMarked();
        // The row and column loops both center on the second position, forming a cross that
        // spreads outward.
        for (int x = 0; x < this.gm.boardWidth; x++)
        {
            if (posX2 - x >= 0)
            {
                StartCoroutine(this.gm.destroyInTime(posX2 - x, posY2, delayPerPiece * x, mScore));
            }
            if (posX2 + x < this.gm.boardWidth)
            {
                StartCoroutine(this.gm.destroyInTime(posX2 + x, posY2, delayPerPiece * x, mScore));
            }
        }
        for (int y = 0; y < this.gm.boardHeight; y++)
        {
            if (posY2 - y >= 0)
            {
                StartCoroutine(this.gm.destroyInTime(posX2, posY2 - y, delayPerPiece * y, mScore));
            }
            if (posY2 + y < this.gm.boardHeight)
            {
                StartCoroutine(this.gm.destroyInTime(posX2, posY2 + y, delayPerPiece * y, mScore));
            }
        }
    }
}
