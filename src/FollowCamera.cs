/*
 * Dead-zone follow camera for a 2D target, with optional clamping to a zone object's bounds. Each
 * LateUpdate, CalculatePosition moves a goal point by the target's movement for that frame, but
 * only while the target is outside the central margin area and still moving outward. It then
 * clamps the goal so an orthographic view stays inside the zone, and MoveCamera eases the camera
 * to the goal with SmoothDamp. SetTarget and TeleportToTarget snap the camera straight to the
 * target, and SetZone recomputes the zone bounds.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour
{
    /// <summary>
    /// The transform being followed; while it is null, LateUpdate does nothing.
    /// </summary>
    [Header("Target Settings")]
    public Transform _target;

    public Camera cam;

    /// <summary>
    /// Margins are viewport fractions: with 0.3, the target can move between 30% and 70% of the
    /// screen width before the camera follows.
    /// </summary>
    [Header("Margins")]
    public float horizontalMargin = 0.3f; 
    public float verticalMargin = 0.4f;  

    [Header("Depth")]
    public float depth = -10f;

    [Header("Smoothing")]
    public float smoothTime = 0.25f;

    /// <summary>
    /// SmoothDamp's velocity state; TeleportToTarget zeroes it so old momentum does not carry over
    /// after a snap.
    /// </summary>
    private Vector3 currentVelocity;

    [Header("Boundary Zone")]
    public Transform zone;

    /// <summary>
    /// The point the camera eases toward; its z is kept at depth.
    /// </summary>
    private Vector3 curTarget;
    private Vector3 lastPosition;

    /// <summary>
    /// Read only in UpdateZoneBounds, so a change takes effect on the next SetZone or Start.
    /// </summary>
    public bool useZone = true;

    private Bounds zoneBounds;
    private bool hasValidZone = false;

    /// <summary>
    /// The target's position at the previous CalculatePosition, used to get its movement for the
    /// frame.
    /// </summary>
    private Vector3 lastTargetPosition;

    private void Start()
    {
        if (_target != null)
        {
            lastPosition = _target.position;
            lastTargetPosition = _target.position;

            // The camera starts from its current place rather than snapping to the target.
            curTarget = transform.position;
            curTarget.z = depth;
        }

        UpdateZoneBounds();
    }

    private void LateUpdate()
    {
        if (_target == null) return;

        // LateUpdate runs after Update, so this frame's target movement is already included in the
        // delta.
        CalculatePosition();
        MoveCamera();
    }

    public void SetTarget(Transform target)
    {
        _target = target;
        if (_target != null)
        {
            // Snaps instantly instead of easing, so a teleported target is not panned to.
            TeleportToTarget();
        }
    }

    public void TeleportToTarget()
    {
        if (_target == null) return;
        currentVelocity = Vector3.zero;

        Vector3 targetPosition = _target.position;
        targetPosition.z = depth;

        transform.position = targetPosition;
        curTarget = targetPosition;

        lastPosition = _target.position;
        lastTargetPosition = _target.position;
        
        // Clamping after the snap keeps the view inside the zone, even if that leaves the target
        // off-centre.
        if (hasValidZone)
        {
            ClampTargetToZone();
            transform.position = curTarget;
        }
    }

    public void SetZone(Transform newZone)
    {
        zone = newZone;
        UpdateZoneBounds();

        if (hasValidZone)
        {
            // Only the goal is clamped here, so the camera eases into the new zone through
            // SmoothDamp.
            ClampTargetToZone();
        }
    }

    private void UpdateZoneBounds()
    {
        // Recomputed from the current zone and useZone on every call.
        hasValidZone = zone != null && useZone;

        if (hasValidZone)
        {
            bool foundBounds = false;

            // Bounds come from, in order, a SpriteRenderer, a 3D Collider, any Renderer, and
            // finally the zone's position and scale.
            SpriteRenderer spriteRenderer = zone.GetComponent<SpriteRenderer>();
            if (spriteRenderer != null)
            {
                zoneBounds = spriteRenderer.bounds;
                foundBounds = true;
            }

            if (!foundBounds)
            {
                Collider col = zone.GetComponent<Collider>();
                if (col != null)
                {
                    zoneBounds = col.bounds;
                    foundBounds = true;
                }
            }

            if (!foundBounds)
            {
                // Проверяем Renderer
                Renderer renderer = zone.GetComponent<Renderer>();
                if (renderer != null)
                {
                    zoneBounds = renderer.bounds;
                    foundBounds = true;
                }
            }

            if (!foundBounds)
            {
                // Последняя попытка - используем сам спрайт
                Sprite sprite = zone.GetComponent<SpriteRenderer>()?.sprite;
                if (sprite != null)
                {
                    Vector3 size = new Vector3(
                        sprite.bounds.size.x * zone.localScale.x,
                        sprite.bounds.size.y * zone.localScale.y,
                        0
                    );
                    zoneBounds = new Bounds(zone.position, size);
                }
                else
                {
                    // With no renderer, the zone's local scale is used directly as its size around
                    // its position.
                    zoneBounds = new Bounds(zone.position, zone.localScale);
                }
            }

            // A zone with zero or negative width or height turns clamping off.
            if (zoneBounds.size.x <= 0 || zoneBounds.size.y <= 0)
            {
                hasValidZone = false;
            }
        }
    }

    private void CalculatePosition()
    {
        // The target in pixels, compared below with the screen-space corners of the margin area.
        Vector3 screenPoint = cam.WorldToScreenPoint(_target.position);

        Vector3 leftScreen = cam.ViewportToScreenPoint(new Vector3(horizontalMargin, verticalMargin, 0));
        Vector3 rightScreen = cam.ViewportToScreenPoint(new Vector3(1 - horizontalMargin, 1 - verticalMargin, 0));

        // The delta must be taken before the next line overwrites lastTargetPosition.
        Vector3 delta = _target.position - lastTargetPosition;

        lastTargetPosition = _target.position;

        // The goal moves by the target's own step only past a margin and only outward. A target
        // left of the left margin moving -0.1 on x shifts the goal by -0.1, while moving right
        // leaves it unchanged.
        if (screenPoint.x < leftScreen.x)
        {
            if (delta.x < 0) curTarget.x += delta.x;
        }
        else if (screenPoint.x > rightScreen.x)
        {
            if (delta.x > 0) curTarget.x += delta.x;
        }

        if (screenPoint.y < leftScreen.y)
        {
            if (delta.y < 0) curTarget.y += delta.y;
        }
        else if (screenPoint.y > rightScreen.y)
        {
            if (delta.y > 0) curTarget.y += delta.y;
        }

        curTarget.z = depth;

        if (hasValidZone)
        {
            ClampTargetToZone();
        }

        lastPosition = _target.position;
    }

    private void ClampTargetToZone()
    {
        if (!hasValidZone) return;

        // Assumes an orthographic camera. With size 5 and aspect 16/9 the view is 10 by about 17.8
        // units, so goal x is kept between zone min x + 8.9 and max x - 8.9.
        float cameraHeight = cam.orthographicSize * 2f;
        float cameraWidth = cameraHeight * cam.aspect;

        float minCameraX = zoneBounds.min.x + cameraWidth / 2f;
        float maxCameraX = zoneBounds.max.x - cameraWidth / 2f;
        float minCameraY = zoneBounds.min.y + cameraHeight / 2f;
        float maxCameraY = zoneBounds.max.y - cameraHeight / 2f;

        // On an axis where the zone is smaller than the view, the camera is centred on the zone.
        if (minCameraX > maxCameraX)
        {
            curTarget.x = (zoneBounds.min.x + zoneBounds.max.x) / 2f;
        }
        else
        {
            curTarget.x = Mathf.Clamp(curTarget.x, minCameraX, maxCameraX);
        }

        if (minCameraY > maxCameraY)
        {
            curTarget.y = (zoneBounds.min.y + zoneBounds.max.y) / 2f;
        }
        else
        {
            curTarget.y = Mathf.Clamp(curTarget.y, minCameraY, maxCameraY);
        }
    }

    private void MoveCamera()
    {
        // smoothTime sets roughly how long the camera takes to reach the goal.
        transform.position = Vector3.SmoothDamp(transform.position, curTarget, ref currentVelocity, smoothTime);
    }
}
