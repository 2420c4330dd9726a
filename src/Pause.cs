using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game is paused (time scale 0) while any pause id is held, and runs again once none is.
/// </summary>
public class Pause
{
    private readonly HashSet<PauseId> _requests = new HashSet<PauseId>();

    public void RequestPause(PauseId pauseId)
    {
        _requests.Add(pauseId);
        Time.timeScale = 0f;
    }

    public void Unpause(PauseId pauseId)
    {
        _requests.Remove(pauseId);
        if (_requests.Count == 0)
        {
            Time.timeScale = 1f;
        }
    }

    public bool IsPaused()
    {
        return _requests.Count > 0;
    }
}
