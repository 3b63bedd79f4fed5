/*
 * Declares six named states; reordering members changes their implicit integer values.
 */
using UnityEngine;

public enum GameStates
{
    START, // 0
    SHOP, // 1
    MAINMENU, // 2
    TUTORIAL, // 3
    INGAME, // 4 
    GAMEOVER, // 5
}
