/*
 * Implements a scratch-to-reveal card. A camera on this object draws eraser quads with
 * immediate-mode GL into a render texture. That texture serves as the mask of the scratch surface
 * material and the main texture of the progress material. Update reads the mouse inside
 * targetTransform as 0–1 coordinates and tracks whether the user is scratching. OnPostRender then
 * stamps one quad or a line of quads. ResetProgress must run after the surface texture is set and
 * before scratching, because it sizes and creates the render texture. When EraseProgress reaches
 * EraseThreshold, the card disables itself, fires OnFinishedErasing and can run its commands.
 */
using System;
using PRIBEVAN;
using PRIBEVAN.Commands;
using Lantaro.MyChild;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Simple scratch card, when erased passes the command to the target object.
/// </summary>
public class PaintCard : ManagedBehaviour
{
    /// <summary>
    /// Values are divisors of the surface texture size: a 1024x512 image at Medium gives a 512x256
    /// render texture, at Low 256x128. ScratchLine also divides its step count by this value.
    /// </summary>
    public enum Quality
    {
        Low = 4,
        Medium = 2,
        High = 1
    }

    public Material Eraser;
    public Material Progress;
    public Material ScratchSurface;
    public Image ScratchSurfaceImageSource;

    [Tooltip("Set the render texture quality, value are computed by screen width divided by this number. So, set High value for better quality")]
    public Quality RenderTextureQuality = Quality.Medium;

    /// <summary>
    /// when erase the surface equal or greater than this amount, then it's done
    /// </summary>
    public float EraseThreshold = .8f;
    public EraseProgress EraseProgress;

    public UnityEvent OnStartedErasing = new UnityEvent();
    public UnityEvent OnFinishedErasing;

    public GameObjectCommand GameObjectComand;
    public UICommand UiCommand;
    public UICommand UiCommandBW;

    /// <summary>
    /// Finish doing this while drawing. That means, that dont have todo 1 action in order to revealed the target, will follow the erasse threshold.
    /// </summary>
    public bool FinishWhileScratching = true;

    /// <summary>
    /// Should the GameObjectCommand and UiCommand be run on reveal?
    /// </summary>
    public bool RunCommandsOnFinish = true;

    /// <summary>
    /// Multiple the brush size if needed, ex. if brush too small, set it to 5
    /// </summary>
    public float BrushMultiplier = 1f;

    public BasicPanel BasicPanel;
    /// <summary>
    /// Detect mouse down only in this Rect, paint only in this area
    /// </summary>
    public RectTransform targetTransform;
    Camera thisCamera;
    RenderTexture renderTexture;
    Rect textureRect = new Rect(0f, 0f, 1f, 1f);
    Vector2 imageSize;
    bool isFirstFrame = true;
    Vector2 eraseStartPosition;
    Vector2 eraseEndPosition;
    bool isScratching;
    Vector2 newPosition;
    Vector2 previousPosition;
    float _progress;
    const string MaskTexProperty = "_MaskTex", MainTexProperty = "_MainTex";

    public bool IsScratching { get { return isScratching; } }

    protected override void OnAwake()
    {
        base.OnAwake();

        if (ScratchSurfaceImageSource == null)
        {
            Log.Error("PaintCard " + gameObject.name + " is missing source image for ScratchSurface material. Fix this to prevent source material being modified", gameObject);
            return;
        }

        // Copies are taken so that setting textures and passes on them does not change the shared
        // material assets. A missing image source returns before this point, leaving the originals
        // in use.
        Eraser = new Material(Eraser);
        Progress = new Material(Progress);
        
        // SetScratchSurfaceTexture may have created the copy already; the flag stops a second copy
        // that would lose the texture assigned to the first.
        if (!_hasCreatedScratchSurfaceMaterial)
        {
            CreateScratchSurfaceMaterial();
        }
    }

    bool _hasCreatedScratchSurfaceMaterial;

    void CreateScratchSurfaceMaterial()
    {
        ScratchSurface = new Material(ScratchSurface);
        ScratchSurfaceImageSource.material = ScratchSurface;

        _hasCreatedScratchSurfaceMaterial = true;
    }

    public void SetScratchSurfaceTexture(Texture texture)
    {
        if (!_hasCreatedScratchSurfaceMaterial)
        {
            CreateScratchSurfaceMaterial();
        }

        ScratchSurface.mainTexture = texture;
    }

    /// <summary>
    /// Re-enables the component, which Update disables on finish. It reads the image size from the
    /// surface's current main texture and builds a new render texture from it.
    /// </summary>
    public void ResetProgress()
    {
        enabled = true;
        EraseProgress.ResetProgress();
        GetImageSize();
        CreateRenderTexture();
        this.newPosition = this.previousPosition = Vector2.zero;
    }
    
    /// <summary>
    /// Unity calls this after the camera on this object renders, so GL drawing here lands in its
    /// target render texture. The first call clears colour to transparent without touching depth.
    /// </summary>
    void OnPostRender()
    {
        if (BasicPanel.CanvasGroup.alpha > 0 && BasicPanel.CanvasGroup.alpha < 1)
            return;

        if (isFirstFrame)
        {
            GL.Clear(false, true, Color.clear);
            isFirstFrame = false;
        }

        if (isScratching)
        {
            if (newPosition == previousPosition)
            {
                ScratchHole();
            }
            else
            {
                ScratchLine();
            }
        }
    }

    void UpdatePosition()
    {
        if (!MouseIsOverTargetTransform())
        {
            return;
        }

        Vector2 vector2;
        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(targetTransform, Input.mousePosition, null, out vector2))
        {
            return;
        }

        // With a centred pivot this maps the rect to 0–1: for width 200, local x = -100 gives 0
        // and x = 50 gives 0.75.
        newPosition = new Vector2((vector2.x + targetTransform.GetWidth() / 2) / targetTransform.GetWidth(), (vector2.y + targetTransform.GetHeight() / 2) / targetTransform.GetHeight());
    }

    private bool MouseIsOverTargetTransform()
    {
        if (!RectTransformUtility.RectangleContainsScreenPoint(targetTransform, Input.mousePosition, null))
        {
            return false;
        }

        return true;
    }

    [SerializeField]
    [Audio.AudioEvent]
    string _onScratchAudio;

    bool canDrawGizmos;

    void OnDrawGizmos()
    {
        if (!canDrawGizmos)
        {
            return;
        }

        Gizmos.color = Color.red;
        Gizmos.DrawCube(newPosition, Vector3.one / 2f);
    }

    /// <summary>
    /// Skipped entirely while the panel is mid-fade, matching OnPostRender.
    /// </summary>
    void Update()
    {
        if (BasicPanel.CanvasGroup.alpha > 0 && BasicPanel.CanvasGroup.alpha < 1)
            return;

        bool wasScratchingBeforeProcessingInput = isScratching;

        if (Input.GetMouseButtonUp(0))
        {
            isScratching = false;
            StopScratchAudio();
        }

        // GetMouseButton is also true on the press frame, so this block runs before the
        // button-down block below.
        if (Input.GetMouseButton(0) && MouseIsOverTargetTransform())
        {
            previousPosition = newPosition;
            UpdatePosition();
            isScratching = true;
        }

        if (Input.GetMouseButtonDown(0) && MouseIsOverTargetTransform())
        {
            OnStartedErasing.Invoke();
            isScratching = true;
            UpdatePosition();
            // Setting previous equal to new on the press frame makes OnPostRender stamp a single
            // hole instead of a line from the last stroke's end.
            previousPosition = newPosition;
        }

        // Audio starts only on the transition into scratching, not on every held frame.
        if (!wasScratchingBeforeProcessingInput && isScratching)
        {
            Audio.AudioManager.Controller.PlayAudioEvent(_onScratchAudio, true);
        }

        // The threshold is checked every frame, even without input, so progress reached earlier
        // still completes once the button is released.
        if (EraseProgress.GetProgress() >= EraseThreshold)
        {

            if (FinishWhileScratching == false)
            {
                if (isScratching)
                {
                    // Game states that it's currently scratching, so user is currently scratching, so in order to prevent
                    // complete reveal while the mouse is still being pressed, return imediately.
                    return;
                }
            }

            enabled = false;
            isScratching = false;
            OnFinishedErasing.Invoke();
            StopScratchAudio();

            if (RunCommandsOnFinish)
            {
                GameObjectComand.Run();
                UiCommand.Run();
                // Only UiCommandBW is optional; the other two commands are run without a null
                // check when RunCommandsOnFinish is set.
                if (UiCommandBW != null)
                {
                    UiCommandBW.Run();
                }
            }
            
        }
    }

    public void StopScratchAudio()
    {
        Audio.AudioManager.Controller.StopAudioEvent(_onScratchAudio);
    }

    /// <summary>
    /// Requires a Camera on the same object. The texture is ARGB32 with no depth buffer and is
    /// shared by the surface mask, the progress material and the camera target.
    /// </summary>
    void CreateRenderTexture()
    {
        thisCamera = GetComponent<Camera>();
        if (thisCamera != null)
        {
            // The float sizes are truncated by the int casts below, e.g. a 1001-pixel width at
            // Medium gives 500.
            Vector2 eraserSizeWithQuality = new Vector2(imageSize.x / (int)RenderTextureQuality, imageSize.y / (int)RenderTextureQuality);
            renderTexture = new RenderTexture((int)eraserSizeWithQuality.x, (int)eraserSizeWithQuality.y, 0, RenderTextureFormat.ARGB32);
            renderTexture.Create();
            ScratchSurface.SetTexture(MaskTexProperty, renderTexture);
            Progress.SetTexture(MainTexProperty, renderTexture);
            thisCamera.targetTexture = renderTexture;
        }
        else
        {
            Debug.LogError("Camera not found!");
        }
    }

    void GetImageSize()
    {
        imageSize = new Vector2(ScratchSurface.mainTexture.width, ScratchSurface.mainTexture.height);
    }

    /// <summary>
    /// Emits four vertices clockwise from top-left, each mapped to the full texture; it must be
    /// called between GL.Begin(GL.QUADS) and GL.End.
    /// </summary>
    private void DrawQuad(Rect positionRect)
    {
        GL.TexCoord2(textureRect.xMin, textureRect.yMax);
        GL.Vertex3(positionRect.xMin, positionRect.yMax, 0f);

        GL.TexCoord2(textureRect.xMax, textureRect.yMax);
        GL.Vertex3(positionRect.xMax, positionRect.yMax, 0f);

        GL.TexCoord2(textureRect.xMax, textureRect.yMin);
        GL.Vertex3(positionRect.xMax, positionRect.yMin, 0f);

        GL.TexCoord2(textureRect.xMin, textureRect.yMin);
        GL.Vertex3(positionRect.xMin, positionRect.yMin, 0f);
    }

    /// <summary>
    /// LoadOrtho makes 0–1 the full render texture, so the quad is centred on newPosition with
    /// half-size eraser pixels × multiplier / image pixels. A 64-pixel eraser on a 1024-pixel image
    /// spans x ± 0.0625.
    /// </summary>
    private void ScratchHole()
    {
        Rect positionRect = new Rect
            (newPosition.x - Eraser.mainTexture.width * BrushMultiplier / imageSize.x,
            newPosition.y - Eraser.mainTexture.height * BrushMultiplier / imageSize.y,
            (Eraser.mainTexture.width * BrushMultiplier / imageSize.x * 2f),
            (Eraser.mainTexture.height * BrushMultiplier / imageSize.y * 2f));

        GL.PushMatrix();
        GL.LoadOrtho();
        Eraser.SetPass(0);
        GL.Begin(GL.QUADS);
        GL.Color(Color.white);
        DrawQuad(positionRect);
        GL.End();
        GL.PopMatrix();
    }

    private void ScratchLine()
    {
        GL.PushMatrix();
        GL.LoadOrtho();
        Eraser.SetPass(0);
        GL.Begin(GL.QUADS);
        GL.Color(Color.white);
        // Example: a move of 0.1 at Medium gives 20, then 10 steps, stamping quads at
        // previousPosition plus 0 to 9 direction steps, so newPosition itself is not stamped. When
        // the truncated distance is below the quality divisor, steps is 0 and nothing is drawn
        // this frame.
        var distance = Vector2.Distance(newPosition, previousPosition) * 200f; //*200 to improve the smothness of the strokes
        int distanceInt = (int)distance;
        int steps = distanceInt / (int)RenderTextureQuality; //divides the distance to achieve smaller steps and better smootness on the strokes
        Vector2 direction = (newPosition - previousPosition) / steps; //creates the direction to make the strokes
        for (int i = 0; i < steps; i++)
        {
            Rect positionRect = new Rect
            (previousPosition.x + (direction.x * i) - Eraser.mainTexture.width * BrushMultiplier / imageSize.x,
            previousPosition.y + (direction.y * i) - Eraser.mainTexture.height * BrushMultiplier / imageSize.y,
            (Eraser.mainTexture.width * BrushMultiplier / imageSize.x * 2f),
            (Eraser.mainTexture.height * BrushMultiplier / imageSize.y * 2f));
            DrawQuad(positionRect);
        }
        GL.End();
        GL.PopMatrix();
    }
}
