/*
 * Holds the single ChestView that chests share; registering again replaces it, and HasView is
 * false until a view is registered.
 */
using UnityEngine;

public class ChestViewProvider
{
    private ChestView _chestView;
    
    public void RegisterChestView(ChestView panel)
    {
        _chestView = panel;
    }
    
    public bool HasView()
    {
        return _chestView != null;
    }
    
    public ChestView GetChestView()
    {
        return _chestView;
    }
}
