using UnityEngine.InputSystem;

/// <summary>
/// The project's input actions, as the Input System generates them from InputSystem_Actions: four
/// action maps, all switched on and off together by Enable and Disable.
/// </summary>
public class InputSystem_Actions
{
    public PlayerGameplayActions PlayerGameplay { get; } = new PlayerGameplayActions();
    public UIActions UI { get; } = new UIActions();
    public DialogActions Dialog { get; } = new DialogActions();
    public PlayerActions Player { get; } = new PlayerActions();

    public void Enable()
    {
        PlayerGameplay.Get().Enable();
        UI.Get().Enable();
        Dialog.Get().Enable();
        Player.Get().Enable();
    }

    public void Disable()
    {
        PlayerGameplay.Get().Disable();
        UI.Get().Disable();
        Dialog.Get().Disable();
        Player.Get().Disable();
    }

    public class PlayerGameplayActions
    {
        private readonly InputActionMap m_Map = new InputActionMap("PlayerGameplay");

        public PlayerGameplayActions()
        {
            Move = m_Map.AddAction("Move", InputActionType.Value);
            Move.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/w")
                .With("Down", "<Keyboard>/s")
                .With("Left", "<Keyboard>/a")
                .With("Right", "<Keyboard>/d");
            Move.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/upArrow")
                .With("Down", "<Keyboard>/downArrow")
                .With("Left", "<Keyboard>/leftArrow")
                .With("Right", "<Keyboard>/rightArrow");
            Jump = m_Map.AddAction("Jump", InputActionType.Button, "<Keyboard>/space");
            Dash = m_Map.AddAction("Dash", InputActionType.Button, "<Keyboard>/leftShift");
            Attack = m_Map.AddAction("Attack", InputActionType.Button, "<Mouse>/leftButton");
            Use = m_Map.AddAction("Use", InputActionType.Button, "<Keyboard>/e");
        }

        public InputAction Move { get; }
        public InputAction Jump { get; }
        public InputAction Dash { get; }
        public InputAction Attack { get; }
        public InputAction Use { get; }

        public InputActionMap Get() => m_Map;
    }

    public class UIActions
    {
        private readonly InputActionMap m_Map = new InputActionMap("UI");

        public UIActions()
        {
            Click = m_Map.AddAction("Click", InputActionType.Button, "<Mouse>/leftButton");
            Esc = m_Map.AddAction("Esc", InputActionType.Button, "<Keyboard>/escape");
            Inventory = m_Map.AddAction("Inventory", InputActionType.Button, "<Keyboard>/i");
        }

        public InputAction Click { get; }
        public InputAction Esc { get; }
        public InputAction Inventory { get; }

        public InputActionMap Get() => m_Map;
    }

    public class DialogActions
    {
        private readonly InputActionMap m_Map = new InputActionMap("Dialog");

        public DialogActions()
        {
            SkipReplic = m_Map.AddAction("SkipReplic", InputActionType.Button, "<Keyboard>/space");
        }

        public InputAction SkipReplic { get; }

        public InputActionMap Get() => m_Map;
    }

    public class PlayerActions
    {
        private readonly InputActionMap m_Map = new InputActionMap("Player");

        public PlayerActions()
        {
            Jump = m_Map.AddAction("Jump", InputActionType.Button, "<Keyboard>/space");
        }

        public InputAction Jump { get; }

        public InputActionMap Get() => m_Map;
    }
}
