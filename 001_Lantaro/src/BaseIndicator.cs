/*
 * Makes a UI element pulse to draw attention, by switching on a glow object and tweening a flash
 * material across its images, whenever a subclass reports the target as interactable and, if
 * `_mustBeMandatory` is set, also mandatory. A subclass calls `Initialize` after the game loads.
 * `OnInitialize` then validates the settings and images, builds the flash material, forces the
 * pulse off and subscribes `OnGameStateUpdated` to activity, game-time and navigation events. Each
 * event re-runs that check, which calls the start or stop path, and `_isPlaying` keeps either path
 * from repeating. Editing the shared `IndicatorSettings` rebuilds the tween and material, and the
 * out-of-time warning restarts a running pulse from its first frame.
 */
using System.Collections.Generic;
using DG.Tweening;
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public abstract class BaseIndicator : ManagedBehaviour
{
    /// <summary>
    /// When false, being interactable is enough to pulse and `IsMandatory` is not consulted.
    /// </summary>
    [SerializeField] protected bool _mustBeMandatory = true;
    protected bool _isGlowing = true;
    public List<Image> images;
    [SerializeField] protected IndicatorSettings _indicatorSettings;
    public GameObject Glow;
    [SerializeField] protected UnityEvent OnEnable;
    [SerializeField] protected UnityEvent OnDisable;

    protected Shader _shader;
    protected Material _originalMaterial;
    protected Material _glowMaterial;
    protected Activity _activity;

    private bool _isPlaying;
    private float _indicatorCheckDelay = -1f;
    private Sequence _tweenSequence;

    protected override void OnAwake()
    {
        base.OnAwake();
    }

    protected void Initialize()
    {
        // The component stays enabled only if initialization succeeds, so every failing branch of
        // `OnInitialize` ends with the indicator switched off.
        enabled = OnInitialize();
    }

    protected override void OnGameLoaded()
    {
        GameEventService.AddListener("Utility/OutOfTimeWarning", OutOfTimeWarningFired);
        base.OnGameLoaded();
    }

    /// <summary>
    /// Replays the flash sequence from its start, but only while a pulse is active, so the warning
    /// never starts a pulse on its own.
    /// </summary>
    private void OutOfTimeWarningFired()
    {
        if (_isPlaying == false)
        {
            return;
        }

        if (_tweenSequence != null)
        {
            _tweenSequence.Restart();
        }
    }

    protected abstract bool IsMandatory();
    protected abstract bool IsInteractable();

    protected virtual bool OnInitialize()
    {
    	if (_indicatorSettings == null)
    	{
    		Log.Error("Indicator", $"Indicator {name} doesn't have a IndicatorSettings object assigned. Disabling self", gameObject);
    		enabled = false;
    		return false;
    	}
        // An indicator needs at least one of the two targets: images to flash or a glow object to
        // toggle.
        if (images.Count <= 0 && Glow == null)
        {
            Log.Error("Indicator", $"Indicator {name} does not have any images to affect or glowing objects to manipulate. Disabling self", gameObject);
            enabled = false;
            return false;
        }
        
        if (images.Count > 0)
        {
            // Only the first image is checked, and its material becomes the one every image gets
            // back when the pulse stops.
            if (images[0] == null || images[0].material == null)
            {
                Log.Error("I have an issue with base indicator", gameObject);
                return false;
            }
            _originalMaterial = images[0].material;
            CreateMaterial();
        }

        _indicatorSettings.OnValuesChanged.AddListener(OnSettingsChanged);

        // Forced because `_isPlaying` is still false here, so the glow is switched off, images get
        // their original material and `OnDisable` fires once as the starting state.
        StopMandatoryPulse(true);
        Singleton<ActivityService>.Instance.OnMandatoryActivitiesUpdated.AddListener(OnGameStateUpdated);
        Singleton<GameTimeService>.Instance.OnGameTimeChanged.AddListener(OnGameStateUpdated);
        Singleton<NavigationService>.Instance.OnPathUpdated.AddListener(OnGameStateUpdated);

        return true;
    }

    void OnPlaceUpdated(GameProperty arg0)
    {
        OnGameStateUpdated();
    }

    /// <summary>
    /// Pulses when interactable and either mandatory or `_mustBeMandatory` is false. Every other
    /// case stops the pulse. Nothing changes until the services are loaded.
    /// </summary>
    protected void OnGameStateUpdated()
    {
        if (Singleton<ServiceManager>.Instance.IsLoaded == false)
        {
            return;
        }

        if (IsInteractable())
        {
            if (!_mustBeMandatory || IsMandatory())
            {
                StartMandatoryPulse();
                return;
            }
        }
        
        StopMandatoryPulse();
    }

    /// <summary>
    /// Returns false as soon as a non-null image uses a shader other than the flash shader. Null
    /// entries are skipped, and an empty list gives true.
    /// </summary>
    private bool TargetImagesHasCorrectMaterial()
    {
        Shader flashWhiteShader = Shader.Find("Sprites/DefaultColorFlash");
        int index;
        for (index = 0; index <= images.Count - 1; index++)
        {
            if (images[index] == null)
            {
                continue;
            }
            if (images[index].material.shader != flashWhiteShader)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Builds a new material on each call, so after a settings change the images only pick up the
    /// new colour the next time the pulse starts.
    /// </summary>
    void CreateMaterial()
    {
        _shader = Shader.Find("Sprites/DefaultColorFlash");
        _glowMaterial = new Material(_shader);
        _glowMaterial.SetColor("_FlashColor", _indicatorSettings.flashColor);
    }

    void AssignMaterialToImages(Material material)
    {
        for (int i = 0; i <= images.Count - 1; i++)
        {
            images[i].material = material;
        }
    }

    /// <summary>
    /// Besides reporting false when the settings are inactive, it also turns the glow object off as
    /// a side effect.
    /// </summary>
    protected bool CanRun()
    {
        if (Singleton<ServiceManager>.Instance.IsLoaded == false)
        {
            return false;
        }
        if (_indicatorSettings.isActive == false)
        {
            DisableGlow();
            return false;
        }

        return true;
    }

    /// <summary>
    /// One loop raises `_FlashAmount` to `flashAmount` over `speed` seconds, lowers it to 0 over
    /// `speed` seconds, then waits `delayBetweenFlash`. With the defaults (0.7, 0.7, 1) that is 2.4
    /// seconds per cycle. It loops forever and is never auto-killed, so `Rewind`, `Restart` and
    /// `Play` can reuse it. Rewinding or killing it resets the flash to 0.
    /// </summary>
    void SetupTweenSequence()
    {
        _tweenSequence = DOTween.Sequence();
        Tween glow = DOTween.To(() => _glowMaterial.GetFloat("_FlashAmount"),
            value => _glowMaterial.SetFloat("_FlashAmount", value),
            _indicatorSettings.flashAmount, _indicatorSettings.speed);

        Tween fade = DOTween.To(() => _glowMaterial.GetFloat("_FlashAmount"),
            value => _glowMaterial.SetFloat("_FlashAmount", value),
            0, _indicatorSettings.speed);
        _tweenSequence.Join(glow).Append(fade).AppendInterval(_indicatorSettings.delayBetweenFlash).SetLoops(-1).SetAutoKill(false)
            .OnRewind(() => { _glowMaterial.SetFloat("_FlashAmount", 0);}).OnKill(() => {_glowMaterial.SetFloat("_FlashAmount", 0);});
    }

    private void OnSettingsChanged()
    {
        // The new tween's lambdas read the `_glowMaterial` field each time they run, so they drive
        // the material that `CreateMaterial` creates next.
        ReCreateTweenSequence();
        CreateMaterial();
    }

    private void ReCreateTweenSequence()
    {
        // With no sequence yet there is nothing to rebuild; `EnableImageTween` creates one the
        // first time it is needed.
        if (_tweenSequence == null)
        {
            return;
        }

        // The playing state is captured before the kill so the rebuilt sequence resumes only if
        // the old one was running.
        var wasPlaying = _tweenSequence.IsPlaying();
        _tweenSequence.Kill(false);
        _tweenSequence = null;
        
        SetupTweenSequence();
        if (wasPlaying)
        {
            _tweenSequence.Play();
        }
    }

    protected void StartMandatoryPulse()
    {
        // Start is idempotent, so repeated state events while pulsing do not restart the tween or
        // re-fire `OnEnable`.
        if (_isPlaying)
        {
            return;
        }

        EnableGlow();
        EnableImageTween();
        AssignMaterialToImages(_glowMaterial);
        OnEnable?.Invoke();
        _isPlaying = true;
    }

    protected void EnableGlow()
    {
        SetGlowState(true);
    }

    /// <summary>
    /// With no glow object, `_isGlowing` is left unchanged.
    /// </summary>
    void SetGlowState(bool state)
    {
        if (Glow == null)
        {
            return;
        }

        Glow.SetActive(state);
        _isGlowing = state;
    }

    void EnableImageTween()
    {
        if (images.Count == 0)
        {
            return;
        }

        // The sequence is built lazily on the first pulse.
        if (_tweenSequence == null)
        {
            SetupTweenSequence();
        }
        _tweenSequence.Play();
    }

    protected void StopMandatoryPulse(bool force = false)
    {
        if (_isPlaying == false && force == false)
        {
            return;
        }
        DisableGlow();
        DisableImageTween();
        AssignMaterialToImages(_originalMaterial);
        OnDisable?.Invoke();
        _isPlaying = false;
    }

    protected void DisableGlow()
    {
        SetGlowState(false);
    }

    /// <summary>
    /// Rewinds instead of killing, which resets the flash amount through `OnRewind` and keeps the
    /// sequence for the next pulse.
    /// </summary>
    void DisableImageTween()
    {
        if (images.Count == 0)
        {
            return;
        }

        if (_tweenSequence != null)
        {
            _tweenSequence.Rewind();
        }
    }
}
