/*
 * Names the four game phases in a nested enum; it holds no state.
 */
using UnityEngine;

public class GameState {
    public enum State{
        GameInit,
        GameStart,
        GamePause,
        GameOver
    }
}
