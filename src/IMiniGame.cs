/*
 * Declares starting and ending a mini game, with events for start and game over.
 */
using System;

public interface IMiniGame
{
    public event Action OnGameStart;
    public event Action OnGameOver;
    public void StartGame();
    public void GameOver();
}
