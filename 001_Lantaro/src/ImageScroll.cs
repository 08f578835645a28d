/*
 * Scrolls a UI image's texture sideways by moving the _MainTex offset every frame. OnAwake gives
 * sourceImage its own copy of _material so the asset itself is not edited, and sets the starting
 * rate. OnEnable resets the offset to zero and Update advances it, but both do nothing until
 * ServiceManager reports it is loaded. SetDirection turns scrollSpeed into a signed rate.
 */
using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;
using Log = PRIBEVAN.Log;

public class ImageScroll : ManagedBehaviour
{
    public enum Direction : int {
        MoveRight,
        MoveLeft
    }

    private float _scrollingSpeed;
    public float scrollSpeed = 0.5f;
    public Image sourceImage;
    public Material _material;
    private float _currentOffSet = 0;
    [SerializeField]
    private Direction _direction;

    private Vector2 _originalOffset;

    public void MoveRight()
    {
        SetDirection(Direction.MoveRight);
    }

    public void MoveLeft()
    {
        SetDirection(Direction.MoveLeft);
    }

    public void SetDirection(Direction direction)
    {
        _direction = direction;

        // MoveLeft uses +scrollSpeed and MoveRight uses -scrollSpeed.
        if(_direction == Direction.MoveLeft)
            _scrollingSpeed = scrollSpeed;
        else
            _scrollingSpeed = -scrollSpeed;
    }

    protected override void OnAwake()
    {
        if (sourceImage == null)
            Log.Error("ImageScroll doesn't have source image. Fix this to prevent source material being modified", gameObject);
        else
        {
            _material = new Material(_material);
            sourceImage.material = _material;
        }

        // Starts at +scrollSpeed, the MoveLeft rate, until SetDirection runs.
        _scrollingSpeed = scrollSpeed;
    }

    // Use this for initialization
    void OnEnable()
    {
        if (!Singleton<ServiceManager>.Instance.IsLoaded)
            return;

        _currentOffSet = 0;
        _originalOffset = _material.GetTextureOffset("_MainTex");
        _material.SetTextureOffset("_MainTex", new Vector2(0, 0));
    }

    // Update is called once per frame
    void Update()
    {
        if (!Singleton<ServiceManager>.Instance.IsLoaded)
            return;

        _currentOffSet += _scrollingSpeed * Time.deltaTime;

        // Wraps at 1, so 0.98 plus 0.04 becomes 0.02. With scrollSpeed 0.5, one wrap takes 2
        // seconds.
        if(_currentOffSet > 1)
            _currentOffSet -= 1; //Reset to beginning

        _material.SetTextureOffset("_MainTex", new Vector2(_currentOffSet, 0));
    }
}
