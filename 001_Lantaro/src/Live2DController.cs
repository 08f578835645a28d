/*
 * Forwards left-mouse presses, moves and releases to the Live2D manager as touch events, and
 * offers guarded helpers that start motions and expressions. Because of ExecuteInEditMode, Start
 * and Update also run in the editor.
 */
using UnityEngine;
using PRIBEVAN;

[ExecuteInEditMode]
public class Live2DController : MonoBehaviour {

	float _lastX;
	float _lastY;

	/// <summary>
	/// True when the proxy's model has motions waiting in its queue; a missing model counts as
	/// none.
	/// </summary>
	public static bool AreMotionsQueued {
		get
		{
			var model = LAppModelProxy.Instance.GetModel();

			if (model == null)
			{
				return false;
			}

			var hasMotionsQueued = model.motionQueue.Count != 0;
			return hasMotionsQueued;
		}
	}

	void Start ()
	{
		if (IsLive2DSetup())
		{
			SetModel("F00.exp.json", "IDLE");
		}
	}

	/// <summary>
	/// Setup means the manager exists and holds at least one model; each helper below returns
	/// silently otherwise.
	/// </summary>
	public bool IsLive2DSetup()
	{
		if (LAppLive2DManager.Instance == null ||
			LAppLive2DManager.Instance.GetModels == null ||
		    LAppLive2DManager.Instance.GetModels.Count == 0)
		{
			return false;
		}

		return true;
	}

	public void SetModelMotion(string motion, int priority = 3)
	{
		if (!IsLive2DSetup())
		{
			return;
		}
		LAppLive2DManager.Instance.StartMotion(motion, 0, priority);
	}

	public void SetModelExpression(string expression, int atlasIndex = -1)
	{
		if (!IsLive2DSetup())
		{
			return;
		}

		LAppLive2DManager.Instance.SetExpression(expression);
	}

	public void SetModel(string expression, string motion, int atlasIndex = -1)
	{
		if (!IsLive2DSetup())
		{
			return;
		}
		LAppLive2DManager.Instance.SetExpression(expression);
		LAppLive2DManager.Instance.StartRandomMotion(motion, 3);
	}

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetMouseButtonDown(0))
		{
			_lastX = Input.mousePosition.x;
			_lastY = Input.mousePosition.y;
			LAppLive2DManager.Instance.TouchesBegan(Input.mousePosition);
		}

		else if (Input.GetMouseButton(0))
		{
			// A move is sent only when the cursor has left the last sent point, so a held but
			// motionless button sends nothing.
			if (_lastX == Input.mousePosition.x && _lastY == Input.mousePosition.y)
			{
				return;
			}

			_lastX = Input.mousePosition.x;
			_lastY = Input.mousePosition.y;

			LAppLive2DManager.Instance.TouchesMoved(Input.mousePosition);
		}

		else if (Input.GetMouseButtonUp(0))
		{
			_lastX = -1;
			_lastY = -1;

			LAppLive2DManager.Instance.TouchesEnded(Input.mousePosition);
		}
	}
}
