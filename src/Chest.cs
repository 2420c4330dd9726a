/*
 * Holds a chest's item inventory, opens it in the one ChestView shared through the injected
 * provider, and plays a squash-and-jump spawn animation on the chest's transform. CreateChest must
 * run before Open, because it is the only place the inventory is built. Open hands the view and
 * inventory to the UIController and listens for the view's close. That close handler shuts the UI,
 * clears the open flag and unsubscribes, so each open pairs with one close. The animation runs as
 * a coroutine guarded by a playing flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using VContainer;

public class Chest : MonoBehaviour
{
    /// <summary>
    /// When true, the gameplay Use action opens this chest; OnEnable subscribes and OnDisable
    /// unsubscribes according to this flag.
    /// </summary>
    [SerializeField] private bool _debugOpen = false;
    
    private Inventory _inventory;
    private ChestViewProvider _provider;
    private UIController _uiController;
    [SerializeField] private int _size = 10;
    private ChestView _chestInstance;
    private InputSystem_Actions _input;
    
    public event Action OnChestOpened;
    public event System.Action OnChestClosed;
    private bool _isOpen;
    public float squashTime = 0.15f;
    public float jumpTime = 0.3f;
    public float landSquashTime = 0.15f;
    public float recoverTime = 0.15f;
    public float jumpHeight = 1.5f;
    public Vector3 squashScale = new Vector3(1.2f, 0.8f, 1f);
    public Vector3 stretchScale = new Vector3(0.8f, 1.2f, 1f);
    public bool debug_animation = false;
    private bool _isPlayingAnimation = false;
    
    /// <summary>
    /// VContainer calls this on injection, and Open needs both dependencies, so the chest must be
    /// injected before it is opened.
    /// </summary>
    [Inject]
    private void Init(ChestViewProvider provider, UIController uiController)
    {
        _provider = provider;
        _uiController = uiController;
    }

    private void Awake()
    {
        // The input actions are created in Awake so they exist by the time OnEnable enables them.
        _input = new InputSystem_Actions();
    }

    void OnEnable()
    {
        _input.Enable();
        if (_debugOpen)
        {
            _input.PlayerGameplay.Use.performed += OnUsePressed;
        }
    }

    void OnDisable()
    {
        _input.Disable();
        if (_debugOpen)
        {
            _input.PlayerGameplay.Use.performed -= OnUsePressed;
        }
    }

    private void OnUsePressed(InputAction.CallbackContext context)
    {
        Open();
    }   
    
    public void Open()
    {
        // A second Open while the view is up is refused, so the close handler is never subscribed
        // twice.
        if (_isOpen)
        {
            Debug.LogWarning("Chest is already open");
            return;
        }

        if (!_provider.HasView())
        {
            Debug.LogError("ChestViewProvider has no view registered!");
            return;
        }

        _chestInstance = _provider.GetChestView();
        
        if (_chestInstance == null)
        {
            Debug.LogError("ChestView is null!");
            return;
        }

        // The chest subscribes after handing the view to the UI; OnChestViewClosed resets _isOpen,
        // which is what lets Open succeed again.
        _uiController.OpenChest(_chestInstance, _inventory);
        _chestInstance.OnViewClosed += OnChestViewClosed;
        _isOpen = true;

        OnChestOpened?.Invoke();
        Debug.Log("Chest opened");
    }

    private void OnChestViewClosed()
    {
        _uiController.CloseChest();
        _isOpen = false;

        // The reference is cleared after unsubscribing, so OnDestroy will not hide a view this
        // chest no longer has open.
        if (_chestInstance != null)
        {
            _chestInstance.OnViewClosed -= OnChestViewClosed;
            _chestInstance = null;
        }

        OnChestClosed?.Invoke();
    }
    
    public void CreateChest(List<ItemSlot> itemSlots)
    {
        // The slot count follows the given list and replaces the serialized size; the inventory
        // gets no equipment slots.
        _size = itemSlots.Count;
        _inventory = new Inventory(new List<EquipmentSlot>(), itemSlots);
        Debug.Log($"Chest created with {_size} slots");
    }

    public List<ItemSlot> CreateEmptySlots(int size = -1)
    {
        // Only a positive size overrides _size, and the default of -1 reuses the current one:
        // CreateEmptySlots(5) stores 5 and returns five empty slots, and a later
        // CreateEmptySlots() returns five again.
        if (size > 0) _size = size;
        List<ItemSlot> slots = new List<ItemSlot>();
        for (int i = 0; i < _size; i++)
        {
            slots.Add(new ItemSlot());
        }
        return slots;
    }

    public Inventory GetInventory()
    {
        return _inventory;
    }
    
    // Отладочный метод: запуск анимации по клику мыши
    private void Update()
    {
        // The playing flag keeps a held mouse button from starting a new coroutine on every frame.
        if (debug_animation && !_isPlayingAnimation && Mouse.current.leftButton.isPressed)
        {
            StartSpawnAnimation();
        }
    }
    
    // Запуск анимации появления (публичный метод)
    public void StartSpawnAnimation()
    {
        _isPlayingAnimation = true;
        StartCoroutine(SpawnAnimationCoroutine());
    }
    
    // Корутина с тремя фазами анимации
    private IEnumerator SpawnAnimationCoroutine()
    {
        // The start scale and position are captured once and restored at the end, so every phase
        // works from the chest's pose before the animation.
        Vector3 startScale = transform.localScale;
        Vector3 startPosition = transform.position;
        
        // Фаза 1: Сжатие (squash)
        float elapsed = 0f;
        // Elapsed grows only after each yield, so the first frame draws t = 0. A phase time of
        // zero or less skips its loop, and the value snaps straight to the phase's end.
        while (elapsed < squashTime)
        {
            float t = elapsed / squashTime;
            transform.localScale = Vector3.Lerp(startScale, squashScale, t);
            yield return null;
            elapsed += Time.deltaTime;
        }
        // Snaps to the exact target, because the last frame's t is still below 1.
        transform.localScale = squashScale;
        
        // Фаза 2: Подброс — подъём + растяжение + синусоидальное возвращение
        elapsed = 0f;
        while (elapsed < jumpTime)
        {
            float t = elapsed / jumpTime;
            
            // Синусоидальная кривая для плавного возвращения (0 → 1 → 0)
            float sineT = Mathf.Sin(t * Mathf.PI);
            
            // Растяжение (stretch) с синусоидальным возвращением
            transform.localScale = Vector3.Lerp(squashScale, stretchScale, sineT);
            
            // Подъём по оси Y — синусоидальная траектория
            float jumpOffset = Mathf.Sin(t * Mathf.PI) * jumpHeight;
            // X and Z stay at the start; with a jumpHeight of 1.5, the peak offset of 1.5 comes at
            // t = 0.5.
            transform.position = new Vector3(startPosition.x, startPosition.y + jumpOffset, startPosition.z);
            
            yield return null;
            elapsed += Time.deltaTime;
        }
        
        // Убеждаемся что scale вернулся к squash
        transform.localScale = squashScale;
        // The position is reset because the last frame's sine value is small but not zero.
        transform.position = startPosition;
        
        // Фаза 3: Приземление и восстановление
        elapsed = 0f;
        // The landing shape is relative to the start scale, not to squashScale: a start of (1,1,1)
        // gives (1.2, 0.6, 1.2).
        Vector3 landSquashScale = new Vector3(startScale.x * 1.2f, startScale.y * 0.6f, startScale.z * 1.2f);
        
        // Приземляющий сжатие
        while (elapsed < landSquashTime)
        {
            float t = elapsed / landSquashTime;
            transform.localScale = Vector3.Lerp(squashScale, landSquashScale, t);
            yield return null;
            elapsed += Time.deltaTime;
        }
        transform.localScale = landSquashScale;
        
        // Recovery — возвращение к исходному состоянию
        elapsed = 0f;
        while (elapsed < recoverTime)
        {
            float t = elapsed / recoverTime;
            transform.localScale = Vector3.Lerp(landSquashScale, startScale, t);
            yield return null;
            elapsed += Time.deltaTime;
        }
        // Scale and position both end exactly at their starting values before the flag is cleared.
        transform.localScale = startScale;
        transform.position = startPosition;
        
        _isPlayingAnimation = false;
    }
    
    /// <summary>
    /// Hides the ChestView this chest has open. That view is the shared one from the provider, so
    /// it stays for the other chests.
    /// </summary>
    private void OnDestroy()
    {
        if (_chestInstance != null && _chestInstance.gameObject != null)
        {
            _chestInstance.Hide();
        }
    }
}
