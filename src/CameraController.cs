/*
 * Keeps the camera boxed to a 16:9 viewport and makes it follow a target inside rectangular zones
 * marked by CameraTrigger objects. Each frame Update checks whether the target has left the
 * current zone. If it has, it picks the zone that now holds the target and rebuilds the clamp
 * bounds from it. FollowTarget then eases toward the clamped target and snaps to a 1/16-unit grid.
 * UpdateCameraTrigger fills the zone list, and FindHero swaps the target from the camera itself to
 * the player. CameraShake jitters the main camera in a coroutine.
 */
using System.Collections;
using UnityEngine;

public class CameraController : Singleton<CameraController>
{
    /// <summary>
    /// Starts true, so Update does nothing until UpdateCameraTrigger sees a trigger count other
    /// than one (zero also clears it).
    /// </summary>
    bool oneTrigger = true;
    public CameraTrigger[] cameraTriggers;
    public CameraTrigger currCameraTrigger;

    [SerializeField] private Transform targetTransform;

    /// <summary>
    /// Clamp limits for the camera centre, rebuilt by SetBounds whenever the current trigger
    /// changes.
    /// </summary>
    float _xMax, _xMin;
    float _yMax, _yMin;

    float posX, posY;
    float cameraZ = -10.0f;

    bool isShake = false;

    void Start()
    {
        CameraRect();
        // Until FindHero runs, the camera tracks its own position.
        targetTransform = transform;
    }

    void Update()
    {
        if (oneTrigger) { return; }

        if (!InCameraTrigger(currCameraTrigger, targetTransform.position))
        {
            SetCurrCameraTrigger(targetTransform.position);
            SetBounds(currCameraTrigger);
        }
        FollowTarget(targetTransform.position);
    }

    void CameraRect()
    {
        // Example: 1920x1200 gives 1.6, below 1.778, so rateY is 0.9 and subY is 0.05, which
        // leaves 5% bars above and below. 2560x1080 gives 12.5% bars at the sides.
        var scrW = 1.0f * Screen.width / Screen.height;
        var tarW = 16.0f / 9.0f;

        if (scrW >= tarW)
        {
            float rateX = tarW / scrW;
            float subX = (1.0f - rateX) / 2.0f;
            GetComponent<Camera>().rect = new Rect(subX, 0.0f, rateX, 1.0f);
        }
        else
        {
            float rateY = scrW / tarW;
            float subY = (1.0f - rateY) / 2.0f;
            GetComponent<Camera>().rect = new Rect(0.0f, subY, 1.0f, rateY);
        }
    }

    public void SetCameraPos()
    {
        transform.position = TempData.GetCheckPointV2();
        // The zone is chosen from targetTransform.position, which equals the new camera position
        // only while the target is still the camera itself.
        SetCurrCameraTrigger(targetTransform.position);
        SetBounds(currCameraTrigger);
        posX = Mathf.Clamp(transform.position.x, _xMin, _xMax);
        posY = Mathf.Clamp(transform.position.y, _yMin, _yMax);
        transform.position = new Vector3(posX, posY, cameraZ);
    }

    public void FindHero()
    {
        targetTransform = GameObject.FindGameObjectWithTag("Player").transform;
    }

    public void UpdateCameraTrigger()
    {
        cameraTriggers = FindObjectsOfType<CameraTrigger>();
        oneTrigger = cameraTriggers.Length == 1 ? true : false;
    }

    void FollowTarget(Vector2 targetV2)
    {
        posX = Mathf.Clamp(targetV2.x, _xMin, _xMax);
        posY = Mathf.Clamp(targetV2.y, _yMin, _yMax);

        var targetPos = new Vector3(posX, posY, cameraZ);
        // At 60 fps, 10 * deltaTime closes about a sixth of the remaining gap each frame.
        var nextPos = Vector3.Lerp(transform.position, targetPos, 10 * Time.deltaTime);

        float dist = Vector2.Distance(targetPos, nextPos);
        // The snap lets the easing finish instead of creeping toward the target forever.
        if (dist < 0.2f) { nextPos = targetPos; }

        // Example: x = 3.30 becomes 52.8, rounds to 53 and gives 3.3125.
        posX = Mathf.Round(nextPos.x * 16f) / 16f;
        posY = Mathf.Round(nextPos.y * 16f) / 16f;
        transform.position = new Vector3(posX, posY, cameraZ);
    }

    bool InCameraTrigger(CameraTrigger currCameraTrigger, Vector2 targetV2)
    {
        // A missing current trigger counts as outside, which makes Update pick a zone again.
        if (!currCameraTrigger) { return false; }

        var box2D = currCameraTrigger.GetComponent<BoxCollider2D>();

        float w = box2D.size.x;
        float h = box2D.size.y;
        float offsetX = box2D.offset.x;
        float offsetY = box2D.offset.y;

        float top = currCameraTrigger.transform.position.y + offsetY + h / 2.0f;
        float bottom = currCameraTrigger.transform.position.y + offsetY - h / 2.0f;
        float left = currCameraTrigger.transform.position.x + offsetX - w / 2.0f;
        float right = currCameraTrigger.transform.position.x + offsetX + w / 2.0f;

        // The comparisons are strict, so a target exactly on an edge counts as outside.
        return targetV2.x > left && targetV2.x < right &&
                targetV2.y > bottom && targetV2.y < top;
    }

    void SetCurrCameraTrigger(Vector2 position)
    {
        // If the list is unset, or no zone holds the position, the previous trigger is kept. A
        // single trigger is taken without any test. Where zones overlap, the first in array order
        // wins.
        if (cameraTriggers == null) { return; }
        if (cameraTriggers.Length == 1)
        {
            currCameraTrigger = cameraTriggers[0];
            return;
        }

        foreach (CameraTrigger cameraTrigger in cameraTriggers)
        {
            if (InCameraTrigger(cameraTrigger, position))
            {
                currCameraTrigger = cameraTrigger;
                return;
            }
        }
    }

    void SetBounds(CameraTrigger cameraTrigger)
    {
        if (cameraTrigger == null) { return; }

        // Example: a trigger at x = 100 with right = 2 and left = 1 gives _xMax 150 and _xMin 75.
        _xMax = cameraTrigger.transform.position.x + cameraTrigger.right * 25.0f;
        _xMin = cameraTrigger.transform.position.x - cameraTrigger.left * 25.0f;
        _yMax = cameraTrigger.transform.position.y + cameraTrigger.up * 14.0f;
        _yMin = cameraTrigger.transform.position.y - cameraTrigger.down * 14.0f;
    }

    public void CameraShake(float duration, float strength)
    {
        // Only one shake runs at a time; calls made during a shake are ignored.
        if (isShake == false)
        {
            StartCoroutine(Shake(duration, strength));
        }
    }

    IEnumerator Shake(float duration, float strength)
    {
        isShake = true;
        // This moves Camera.main rather than this transform, and insideUnitSphere offsets z as
        // well as x and y.
        Transform camera = Camera.main.transform;
        Vector3 startPosition = camera.position;

        while (duration > 0)
        {
            camera.position = Random.insideUnitSphere * strength + startPosition;
            duration -= Time.deltaTime;
            yield return null;
        }

        // Puts the camera back where it was when the shake began.
        camera.position = startPosition;
        isShake = false;
    }

    public Vector2 GetPosition()
    {
        return transform.position;
    }
}
