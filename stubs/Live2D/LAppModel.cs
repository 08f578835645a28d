// Stand-in for LAppModel (Live2D Cubism 2 sample framework, as the game customised it): a model that keeps its parameters, expression and motions and logs them; nothing is rendered.
using System.Collections.Generic;
using live2d;
using UnityEngine;

public class LAppModel
{
    /// <summary>Idle motion group used instead of the default one (set by the game per pose).</summary>
    public static string OverrideIdle = string.Empty;

    static readonly Dictionary<MonoBehaviour, LAppModel> s_ModelsByOwner = new Dictionary<MonoBehaviour, LAppModel>();

    static LAppModel()
    {
        Engine.Resetting += () =>
        {
            s_ModelsByOwner.Clear();
            OverrideIdle = string.Empty;
        };
    }

    readonly MonoBehaviour _owner;
    readonly Camera _camera;
    Live2DModelUnity _live2DModel;
    readonly List<string> _expressions = new List<string>();
    readonly List<string> _motions = new List<string>();

    /// <summary>Motions started and not yet played: the queue is played (emptied) by the next Update.</summary>
    public readonly Queue<string> motionQueue = new Queue<string>();

    /// <summary>Parameter values set on the model, by Live2D parameter id.</summary>
    public Dictionary<string, float> Params { get; } = new Dictionary<string, float>();

    /// <summary>The expression file last set (null before any).</summary>
    public string CurrentExpression { get; private set; }

    /// <summary>The motion last started, as "group:index" (null before any).</summary>
    public string CurrentMotion { get; private set; }

    public bool HairPhysics { get; private set; }

    public LAppModel(MonoBehaviour owner, Camera camera)
    {
        _owner = owner;
        _camera = camera;
        if (!ReferenceEquals(owner, null))
            s_ModelsByOwner[owner] = this;
    }

    internal static LAppModel ForOwner(MonoBehaviour owner)
    {
        LAppModel model;
        return !ReferenceEquals(owner, null) && s_ModelsByOwner.TryGetValue(owner, out model) ? model : null;
    }

    public void LoadFromStreamingAssets(string dir, string file)
    {
        _live2DModel = new Live2DModelUnity(dir + file);
        Debug.Log("Live2D: loaded model " + dir + file);
    }

    public void SwitchMoc(string dir, string file)
    {
        if (_live2DModel != null && _live2DModel.ModelFile == dir + file)
            return;
        _live2DModel = new Live2DModelUnity(dir + file);
        Debug.Log("Live2D: switched model to " + dir + file);
    }

    public Live2DModelUnity GetLive2DModelUnity()
    {
        return _live2DModel;
    }

    public void UpdateParam(string paramId, float value)
    {
        float old;
        if (Params.TryGetValue(paramId, out old) && old == value)
            return;
        Params[paramId] = value;
        Debug.Log("Live2D: param " + paramId + " = " + value);
    }

    public void RemoveParam(string paramId)
    {
        if (Params.Remove(paramId))
            Debug.Log("Live2D: param " + paramId + " released");
    }

    public void SetHairPhysics(bool enabled)
    {
        HairPhysics = enabled;
    }

    public List<string> GetExpressions
    {
        get { return new List<string>(_expressions); }
    }

    public List<string> GetMotions
    {
        get { return new List<string>(_motions); }
    }

    public void SetExpression(string name)
    {
        CurrentExpression = name;
        if (!_expressions.Contains(name))
            _expressions.Add(name);
        Debug.Log("Live2D: expression " + name);
    }

    /// <summary>Sets one of the expressions this model has shown so far.</summary>
    public void SetRandomExpression()
    {
        if (_expressions.Count == 0)
            return;
        SetExpression(_expressions[Random.Range(0, _expressions.Count)]);
    }

    public void StartMotion(string group, int no, int priority)
    {
        if (priority >= LAppDefine.PRIORITY_FORCE)
            motionQueue.Clear();
        CurrentMotion = group + ":" + no;
        motionQueue.Enqueue(CurrentMotion);
        if (!_motions.Contains(group))
            _motions.Add(group);
        Debug.Log("Live2D: motion " + CurrentMotion + " (priority " + priority + ")");
    }

    public void StartRandomMotion(string group, int priority)
    {
        StartMotion(group, 0, priority);
    }

    /// <summary>Plays the queued motions (there is no animation here, so they finish at once).</summary>
    public void Update()
    {
        motionQueue.Clear();
    }

    public void Draw()
    {
    }

    public void DrawHitArea()
    {
    }
}
