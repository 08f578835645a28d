// Stand-in for LAppLive2DManager (Live2D Cubism 2 sample framework): the list of models on screen, forwarding motions and expressions to them (touches and the touch mode are taken and dropped).
using System.Collections.Generic;
using UnityEngine;

public class LAppLive2DManager
{
    static LAppLive2DManager s_Instance;

    readonly List<MonoBehaviour> _owners = new List<MonoBehaviour>();

    static LAppLive2DManager()
    {
        Engine.Resetting += () => s_Instance = null;
    }

    public static LAppLive2DManager Instance
    {
        get { return s_Instance ?? (s_Instance = new LAppLive2DManager()); }
    }

    /// <summary>The models of the owners added (owners whose model is gone are skipped).</summary>
    public List<LAppModel> GetModels
    {
        get
        {
            var models = new List<LAppModel>();
            foreach (var owner in _owners)
            {
                var model = LAppModel.ForOwner(owner);
                if (model != null) models.Add(model);
            }
            return models;
        }
    }

    public void AddModel(MonoBehaviour owner)
    {
        if (!_owners.Contains(owner))
            _owners.Add(owner);
    }

    public void RemoveModel(MonoBehaviour owner)
    {
        _owners.Remove(owner);
    }

    /// <summary>The sample switches to the next model; with the game's single model this only logs.</summary>
    public void ChangeModel()
    {
        Debug.Log("Live2D: change model requested");
    }

    public void StartMotion(string group, int no, int priority)
    {
        foreach (var model in GetModels) model.StartMotion(group, no, priority);
    }

    public void StartRandomMotion(string group, int priority)
    {
        foreach (var model in GetModels) model.StartRandomMotion(group, priority);
    }

    public void SetExpression(string name)
    {
        foreach (var model in GetModels) model.SetExpression(name);
    }

    public void SetTouchMode2D(bool value) { }

    public void TouchesBegan(Vector3 position) { }

    public void TouchesMoved(Vector3 position) { }

    public void TouchesEnded(Vector3 position) { }
}
