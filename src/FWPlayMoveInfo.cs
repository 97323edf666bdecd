/*
 * Plain data holder with no behavior: five public integer fields describing one move.
 */
using UnityEngine;

public class FWPlayMoveInfo
{
    public int xIndex;
    public int yIndex;
    public int direction;
    public int xMove;
    public int yMove;
}
