/*
 * Each frame while the GameManager's position-check flag is true, copies the dice values and both
 * players' piece positions from the GameController in the scene. It then compares every player-2
 * piece against every player-1 piece to see whether their offset equals one of the dice. A hit
 * sets that player-2 piece's attackNP flag and an attack1Index or attack2Index flag on the
 * GameManager singleton, so results leave through shared state, not return values. Start must run
 * before Update, because Update writes into the arrays Start allocates. This class only ever sets
 * those flags to true and never clears them.
 */
using UnityEngine;

public class AllPiecesPositions : MonoBehaviour
{
    /// <summary>
    /// Player1Pieces holds adjusted positions of player 0's pieces. Player2Pieces holds raw
    /// positions of player 1's pieces. Both are indexed by piece number 0 to 3.
    /// </summary>
    public int[] Player1Pieces;
    public int[] Player2Pieces;
    /// <summary>
    /// One array per player-2 piece. Slot j holds that piece's offset to player-1 piece j.
    /// </summary>
    public int[] Player2Pieces1DifferenceToP1A;
    public int[] Player2Pieces2DifferenceToP1A;
    public int[] Player2Pieces3DifferenceToP1A;
    public int[] Player2Pieces4DifferenceToP1A;
    /// <summary>
    /// Copied from the GameManager at the start of each check so that every comparison in one frame
    /// uses the same dice.
    /// </summary>
    public int DiceNumber;
    public int Dice1Num;
    public int Dice2Num;
    // Start is called before the first frame update
    void Start()
    {
        // Four slots each, matching the 0..3 loops in Update. New int arrays start at 0, so a
        // skipped slot reads 0 until it is first written.
        Player1Pieces = new int[4];
        Player2Pieces = new int[4];
        Player2Pieces1DifferenceToP1A = new int[4];
        Player2Pieces2DifferenceToP1A = new int[4];
        Player2Pieces3DifferenceToP1A = new int[4];
        Player2Pieces4DifferenceToP1A = new int[4];
    }

    // Update is called once per frame
    void Update()
    {
        // The flag is read but not reset in this class, so the whole check runs again every frame
        // while it stays true.
        if(GameManager.Instance.oneTimePostionsCheck == true)
        {
            DiceNumber = GameManager.Instance.diceNumbers;
            Dice1Num = GameManager.Instance.dice1Num;
            Dice2Num = GameManager.Instance.dice2Num;
            for(int i = 0 ; i <= 3; i++)
            {    
            
                // A piece on the safe house is skipped. Its slot keeps whatever value was last
                // written, which is 0 at first.
                if(GameObject.Find("GameController").GetComponent<GameContoller>().players[0].GetComponent<PlayerController>().pieces[i].GetComponent<PieceHandler>().onsavehouse == false)
                {
                // Positions up to 27 are stored unchanged. For example, 27 stays 27.
                if (GameObject.Find("GameController").GetComponent<GameContoller>().players[0].GetComponent<PlayerController>().pieces[i].GetComponent<PieceHandler>().pos <= 27) 
            {
                    Player1Pieces[i] = GameObject.Find("GameController").GetComponent<GameContoller>().players[0].GetComponent<PlayerController>().pieces[i].GetComponent<PieceHandler>().pos;   
                    }
                    else
                    {
                // Positions above 27 are shifted down by 52. For example, pos 40 is stored as -12.
                Player1Pieces[i] = GameObject.Find("GameController").GetComponent<GameContoller>().players[0].GetComponent<PlayerController>().pieces[i].GetComponent<PieceHandler>().pos - 52;
                    }
                }
            }
            for(int i = 0 ; i <= 3; i++)
            {    
            // Player 2 positions are copied raw, with no shift and no safe-house check.
            Player2Pieces[i] = GameObject.Find("GameController").GetComponent<GameContoller>().players[1].GetComponent<PlayerController>().pieces[i].GetComponent<PieceHandler>().pos; 
            }

            // If player 2's piece 0 is on the safe house, the whole block is skipped. Its
            // difference array then keeps earlier values.
            if(GameObject.Find("GameController").GetComponent<GameContoller>().players[1].GetComponent<PlayerController>().pieces[0].GetComponent<PieceHandler>().onsavehouse == false)
            {
                for(int j = 0 ; j <= 3; j++)
                {    
                    if(GameObject.Find("GameController").GetComponent<GameContoller>().players[0].GetComponent<PlayerController>().pieces[j].GetComponent<PieceHandler>().onsavehouse == false)
                    {
                        // Worked example: player-1 pos 5 and player-2 pos 27 give 26 + (5 - 27) =
                        // 4. A die showing 4 then counts as a hit.
                        Player2Pieces1DifferenceToP1A[j] = 26 + (Player1Pieces[j] - Player2Pieces[0]);
                        if(Player2Pieces1DifferenceToP1A[j] == DiceNumber || Player2Pieces1DifferenceToP1A[j] == Dice1Num || Player2Pieces1DifferenceToP1A[j] == Dice2Num)
                        {
                            GameManager.Instance.attack1P = true;
                            // Dice1Num and DiceNumber are tested before Dice2Num. When an offset
                            // equals both Dice1Num and Dice2Num, only attack1Index is set.
                            if(Player2Pieces1DifferenceToP1A[j] == Dice1Num || Player2Pieces1DifferenceToP1A[j] == DiceNumber)
                            {
                                GameManager.Instance.attack1Index = true;
                            }else if(Player2Pieces1DifferenceToP1A[j] == Dice2Num)
                            {
                                GameManager.Instance.attack2Index = true;   
                            }
                        }
                    }
                }
            }
            


            // Same test for player 2's piece 1. A hit sets attack2P.
            if(GameObject.Find("GameController").GetComponent<GameContoller>().players[1].GetComponent<PlayerController>().pieces[1].GetComponent<PieceHandler>().onsavehouse == false)
            {
                for(int j = 0 ; j <= 3; j++)
                {    
                    if(GameObject.Find("GameController").GetComponent<GameContoller>().players[0].GetComponent<PlayerController>().pieces[j].GetComponent<PieceHandler>().onsavehouse == false)
                    {
                        // attack1Index and attack2Index are shared by all four blocks, so they do
                        // not record which player-2 piece produced the hit.
                        Player2Pieces2DifferenceToP1A[j] = 26 + (Player1Pieces[j] - Player2Pieces[1]);
                        if(Player2Pieces2DifferenceToP1A[j] == DiceNumber || Player2Pieces2DifferenceToP1A[j] == Dice1Num || Player2Pieces2DifferenceToP1A[j] == Dice2Num)
                        {
                            GameManager.Instance.attack2P = true;
                            if(Player2Pieces2DifferenceToP1A[j] == Dice1Num || Player2Pieces2DifferenceToP1A[j] == DiceNumber)
                            {
                                GameManager.Instance.attack1Index = true;
                            }else if(Player2Pieces2DifferenceToP1A[j] == Dice2Num)
                            {
                                GameManager.Instance.attack2Index = true;   
                            }
                        }
                    }
                }    
            }
            


            // Same test for player 2's piece 2. A hit sets attack3P.
            if(GameObject.Find("GameController").GetComponent<GameContoller>().players[1].GetComponent<PlayerController>().pieces[2].GetComponent<PieceHandler>().onsavehouse == false)
            {
                for(int i = 0 ; i <= 3; i++)
                {    
                    if(GameObject.Find("GameController").GetComponent<GameContoller>().players[0].GetComponent<PlayerController>().pieces[i].GetComponent<PieceHandler>().onsavehouse == false)
                    {
                        // For example, player-1 pos -12 (stored from 40) and player-2 pos 10 give
                        // 26 + (-12 - 10) = 4.
                        Player2Pieces3DifferenceToP1A[i] = 26 + (Player1Pieces[i] - Player2Pieces[2]);
                        if(Player2Pieces3DifferenceToP1A[i] == DiceNumber || Player2Pieces3DifferenceToP1A[i] == Dice1Num || Player2Pieces3DifferenceToP1A[i] == Dice2Num)
                        {
                            GameManager.Instance.attack3P = true;
                            if(Player2Pieces3DifferenceToP1A[i] == Dice1Num || Player2Pieces3DifferenceToP1A[i] == DiceNumber)
                            {
                                GameManager.Instance.attack1Index = true;
                            }else if(Player2Pieces3DifferenceToP1A[i] == Dice2Num)
                            {
                                GameManager.Instance.attack2Index = true;   
                            }
                        }
                    }
                }
            }
            



            // Same test for player 2's piece 3. A hit sets attack4P.
            if(GameObject.Find("GameController").GetComponent<GameContoller>().players[1].GetComponent<PlayerController>().pieces[3].GetComponent<PieceHandler>().onsavehouse == false)
            {
                for(int i = 0 ; i <= 3; i++)
                {    
                    if(GameObject.Find("GameController").GetComponent<GameContoller>().players[0].GetComponent<PlayerController>().pieces[i].GetComponent<PieceHandler>().onsavehouse == false)
                    {
                        // A negative or large offset cannot equal a die value, so it produces no
                        // flag but is still stored in the array.
                        Player2Pieces4DifferenceToP1A[i] = 26 + (Player1Pieces[i] - Player2Pieces[3]);
                        if(Player2Pieces4DifferenceToP1A[i] == DiceNumber || Player2Pieces4DifferenceToP1A[i] == Dice1Num || Player2Pieces4DifferenceToP1A[i] == Dice2Num)
                        {
                            GameManager.Instance.attack4P = true;
                            if(Player2Pieces4DifferenceToP1A[i] == Dice1Num || Player2Pieces4DifferenceToP1A[i] == DiceNumber)
                            {
                                GameManager.Instance.attack1Index = true;
                            }else if(Player2Pieces4DifferenceToP1A[i] == Dice2Num)
                            {
                                GameManager.Instance.attack2Index = true;   
                            }
                        }
                    }
                }   
            }
        }


        
    }
    
}
