/*
 * Reads touches every frame through a scene-wide instance. A one-finger tap raycasts for objects
 * on the Human layer to select them, and for the Ground layer to allow a drag that pans the main
 * camera; two fingers pinch-scale the selected object. Selection state (object, name, controller)
 * is set by a raycast hit or ChooseSelectedMode and cleared by CleanSelectProperties; the scale
 * and rotate paths use an empty name to mean nothing is selected. IsDoubleClick offers separate
 * tap-timing logic.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GlobalTouchManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so when several exist the last one awakened is returned.
    /// </summary>
    private static GlobalTouchManager instance;

    private bool isModelTouched;
    private bool isGroundTouched;
    
    private GameObject selectedGO;
    private MyHumanController selectedModelController;
    
    private Vector3 horizontalDir;
    private Vector3 verticalDir;
    private Vector3 mouseDelta = Vector3.zero;
    private Vector3 mouseLastPos = Vector3.zero;

    /// <summary>
    /// Touches from the previous pinch frame, which give the baseline distance for scaling.
    /// </summary>
    private Touch oldTouch1;
    private Touch oldTouch2;

    private Camera mainCamera;

    /// <summary>
    /// Time window in which a second call to IsDoubleClick counts as a double tap.
    /// </summary>
    private float _minCurrentTime = 0;
    private float _maxCurrentTime = 0;

    private bool isModelMoveable = true;
    
    private string selectedModelName = string.Empty;

    private float horizontalSpeed = 0.2f;
    private float verticalSpeed = 0.2f;
    private float speedFactor = 1.0f;

    private float minScale = 0.05f;
    private float maxScale = 2.0f;

    private float rotateSpeed = 0.6f;
    private float scaleSpeed = 0.4f;

    private float _maxTimeToClick = 0.6f;
    private float _minTimeToClick = 0.05f;

    public static GlobalTouchManager GetInstance()
    {
        return instance;
    }

    public bool IsModelMoveable
    {
        get { return isModelMoveable;}
        set { isModelMoveable = value; }
    }

    public string SelectedModelName
    {
        get { return selectedModelName;}
    }

    public GameObject GetSelectedModel
    {
        get { return selectedGO; }
    }

    void Awake()
	{
		// Registration happens in Awake, so other scripts' Start methods can already fetch the
		// instance.
		instance = this;
    }

    void Start()
    {
        mainCamera = Camera.main;
    }

    void OnDestroy()
    {
        selectedModelController = null;

        // The selected object is destroyed together with the manager.
        if (selectedGO != null)
            Destroy(selectedGO);

        instance = null;
    }

    public void CleanSelectProperties()
    {
        selectedModelName = string.Empty;
        selectedGO = null;
        selectedModelController = null;
    }


    void Update()
    {
        // Input is ignored when there is no touch or when the first finger is over a UI element.
        if (!IsTouchValid()) return;

        // Two or more fingers always mean scaling, so panning and picking are skipped for that
        // frame.
        if (isModelMoveable && Input.touchCount >= 2)
        {
            DoModelScale();
            return;
        }

        if (IsTouchBegan())
        {
            // The Human and Ground tests both use this ray with a 300-unit range; 1 << layer index
            // builds a single-layer mask.
            var ray = mainCamera.ScreenPointToRay(GetTouchPosition());

            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 300, 1 << LayerMask.NameToLayer("Human")))
            {
                selectedGO = hit.collider.gameObject;
                selectedModelName = selectedGO.name;

                selectedModelController = selectedGO.GetComponent<MyHumanController>();
                if (selectedModelController != null)
                    selectedModelController.ShowSelectModelView(true);

                // The picked body is made kinematic, so physics stops moving it while it is
                // selected.
                if (selectedGO.GetComponent<Rigidbody>() != null)
                    selectedGO.GetComponent<Rigidbody>().isKinematic = true;

                isModelTouched = true;
                SaveLastTouchPos();
            } else
            {
                // A miss only clears the flag; the previous selection is kept.
                isModelTouched = false;
            }

            // The ground test is separate, so one tap can hit a human and the ground together.
            if (Physics.Raycast(ray, out hit, 300, 1 << LayerMask.NameToLayer("Ground")))
            {
                isGroundTouched = true;
            } else
            {
                isGroundTouched = false;
            }

        } else if (IsTouchMove())
        {
            if (isGroundTouched)
            {
                // Delta is in pixels since the last frame. For example, (10, 20) with both speeds
                // at 0.2 moves the camera by right·2 plus forward·4, scaled by deltaTime.
                mouseDelta = GetTouchDeltaPosition();
                verticalDir = Vector3.forward;
                horizontalDir = mainCamera.transform.right;
                mainCamera.transform.position += ((verticalDir * mouseDelta.y * verticalSpeed) + (horizontalDir * mouseDelta.x * horizontalSpeed)) * Time.deltaTime * speedFactor;
                SaveLastTouchPos();
            }
            

        } else if (IsTouchEnd())
        {
            // Lifting the finger ends panning but keeps the selection.
            isGroundTouched = false;
        }
        
    }

    void DoModelRotate()
    {
        if (selectedModelName == string.Empty)
            return;
        
        if (Input.touchCount == 1)
        {
            var touchZero = Input.GetTouch(0);
            var tpd = touchZero.deltaPosition;

            // Only drags that are mostly horizontal rotate the object, by tpd.x × 0.6 degrees
            // about the world down axis.
            if (Mathf.Abs(tpd.x) >= Mathf.Abs(tpd.y))
            {
                selectedGO.transform.Rotate(Vector3.down * tpd.x * rotateSpeed, Space.World);
            }
        }
    }

    void DoModelScale()
    {
        if (selectedModelName == string.Empty)
            return;
        
        Touch TouchZero = Input.GetTouch(0);
        Touch TouchOne = Input.GetTouch(1);

        
        // When the second finger lands, the baseline is stored and no scaling happens that frame,
        // so the first distance change is measured from this pinch and not an earlier one.
        if (TouchOne.phase == TouchPhase.Began)
        {
            oldTouch2 = TouchOne;
            oldTouch1 = TouchZero;

            if (selectedModelController != null)
                selectedModelController.ShowSelectModelView(true);
            
            return;
        }

        if (TouchOne.phase == TouchPhase.Ended)
        {
            if (selectedModelController != null)
                selectedModelController.ShowSelectModelView(false);
            
            return;
        }
            
        float oldDistance = Vector2.Distance(oldTouch1.position, oldTouch2.position);
        float currentDistance = Vector2.Distance(TouchZero.position, TouchOne.position);

        float currentDif = currentDistance - oldDistance;

        // Every 100 px of added finger spread adds 1 to each axis, so 40 px apart gives +0.4.
        float tValue = currentDif / 100;

        Vector3 curScale = selectedGO.transform.localScale;
            
        Vector3 modelScale = new Vector3(curScale.x + tValue, curScale.y + tValue, curScale.z + tValue);
        // The step is applied only if every axis stays above minScale. The target is clamped to
        // 0.05 to 2, and Lerp by 0.4 covers 40% of the gap: scale 1 with tValue 0.4 targets 1.4
        // and becomes 1.16.
        if (modelScale.x > minScale && modelScale.y > minScale && modelScale.z > minScale)
        {
            selectedGO.transform.localScale = Vector3.Lerp (
                selectedGO.transform.localScale, 
                new Vector3(
                    Mathf.Clamp(curScale.x + tValue, minScale, maxScale), 
                    Mathf.Clamp(curScale.y + tValue, minScale, maxScale), 
                    Mathf.Clamp(curScale.z + tValue, minScale, maxScale)),
                scaleSpeed);
        }

        // Current touches become the baseline for the next frame's distance.
        oldTouch1 = TouchZero;
        oldTouch2 = TouchOne;

    }

    public void ChooseSelectedMode(GameObject modelGo)
    {
        selectedGO = modelGo;
        selectedModelName = modelGo.name;
        selectedModelController = modelGo.GetComponent<MyHumanController>();
    }


    private bool IsTouchValid()
    {
        if (Input.touchCount <= 0)
        {
            return false;
        }

        if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
        {
            return false;
        }

        return true;
    }

    private bool IsTouchBegan()
    {
        return (Input.GetTouch(0).phase == TouchPhase.Began);
    }

    private bool IsTouchMove()
    {
        return (Input.GetTouch(0).phase == TouchPhase.Moved);
    }

    private bool IsTouchEnd()
    {
        return (Input.GetTouch(0).phase == TouchPhase.Ended);
    }

    private Vector3 GetTouchPosition()
    {
        return Input.GetTouch(0).position;
    }

    private Vector3 GetTouchDeltaPosition()
    {
        return Input.GetTouch(0).deltaPosition;
    }

    private void SaveLastTouchPos()
    {
    }

    public bool IsDoubleClick()
    {
        // A call inside the window returns true and closes it; any other call opens a new window
        // from 0.05 to 0.6 s ahead. A tap 0.3 s after the previous one therefore counts, but one
        // at 0.7 s does not.
        if (Time.time >= _minCurrentTime && Time.time <= _maxCurrentTime)
        {
            _minCurrentTime = _maxCurrentTime = 0;
            return true;
        }
        else
        {
            _minCurrentTime = Time.time + _minTimeToClick;
            _maxCurrentTime = Time.time + _maxTimeToClick;
        }

        return false;

    }
}
