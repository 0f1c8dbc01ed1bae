/*
 * Converts a numeric game state code into a StateGameType value using a fixed switch, so the rest
 * of the game can work with named states.
 */
using UnityEngine;

public class StateGame
{
    public static StateGameType GetTableType(int state) 
    {
        StateGameType stateGameType;
        // Cases are listed out of numeric order, with 3 before 2 and 10 and 11 before 8. A switch
        // matches by value, so the order has no effect. For example, 8 gives GAME_RESULT and 9
        // gives END.
        switch (state)
        {
            case 1:
                {
                    stateGameType = StateGameType.WAIT_PLAYER;
                    break;
                }
            case 3:
                {
                    stateGameType = StateGameType.INIT_GAME_START;
                    break;
                }
            case 2:
                {
                    stateGameType = StateGameType.WAIT_GAME_START;
                    break;
                }
            case 4:
                {
                    stateGameType = StateGameType.WAIT_PLAYER_BET;
                    break;
                }
            case 5:
                {
                    stateGameType = StateGameType.GAME_READY;
                    break;
                }
            case 6:
                {
                    stateGameType = StateGameType.GAME_DEAL_CARD;
                    break;
                }
            case 7:
                {
                    stateGameType = StateGameType.WAIT_PLAYER_CALL_CARD;
                    break;
                }
            case 10:
                {
                    stateGameType = StateGameType.WAIT_VJ_SUMMARY;
                    break;
                }
            case 11:
                {
                    stateGameType = StateGameType.SHOW_VJ_SUMMARY_TOTAL;
                    break;
                }
            case 8:
                {
                    stateGameType = StateGameType.GAME_RESULT;
                    break;
                }
            case 9:
                {
                    stateGameType = StateGameType.END;
                    break;
                }
            // Any code outside 1 to 11, including 0 and negative numbers, gives WAIT_PLAYER, the
            // same result as code 1.
            default:
                {
                    stateGameType = StateGameType.WAIT_PLAYER;
                    break;
                }
        }

        return stateGameType;
    }

}
