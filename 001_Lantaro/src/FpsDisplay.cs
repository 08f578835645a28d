/*
 * Subclass of DebugInfoDisplay. Update accumulates a time-scaled frame rate each frame, and each
 * sample averages it, updates the running mean in _avgFps and chooses a color by rate. Value
 * returns a fixed rich-text label rather than the number.
 */
using UnityEngine;

[AddComponentMenu("Utilities/FpsDisplay")]
public class FpsDisplay : DebugInfoDisplay
{
    private float _avgFps;
    private float _sum;
    private float _totalCount;
    private float _accum;
    private int _frames;
    private string _fpsFormatted;
    public Color _currentColor;
    [SerializeField]
    private int _nbDecimal = 1;

    protected override Color Color
    {
        get { return _currentColor; }
    }

    protected override string Value
    {
        get { return _fpsFormatted; }
    }

    protected override void Sample()
    {
        // For example, 60 frames summing to 3000 give 50. With no frames this is 0/0, which yields
        // NaN, and validFps then maps it to 0.
        float fps = _accum / _frames;
        int decimals = Mathf.Clamp(_nbDecimal, 0, 10);
        _fpsFormatted = "<size=30>东品游戏评测专用</size>";
        float validFps = float.IsNaN(fps) ? 0f : float.IsInfinity(fps) ? 0f : fps;

        // Restarts the running mean with a count of 1 before the sum can reach float.MaxValue.
        if (_sum + _avgFps >= float.MaxValue)
        {
            _sum = 0f;
            _totalCount = 1f;
        }

        if (validFps > 0f)
        {
            _totalCount++;
            _sum += validFps;
            float average = _sum / _totalCount;
            if (average > 0f)
            {
                _avgFps = average;
            }
        }

        // A rate of 30 or more gives green, more than 10 gives red, and 10 or less gives yellow. A
        // NaN rate fails both comparisons and also gives yellow.
        _currentColor = _accum / _frames >= 30f ? Color.green : _accum / _frames > 10f ? Color.red : Color.yellow;
        _accum = 0f;
        _frames = 0;
    }

    protected void Update()
    {
        // At timeScale 1 and a deltaTime of 0.02 s this adds 50. A frame is skipped if its
        // addition would reach float.MaxValue.
        if (Time.timeScale / Time.deltaTime + _accum >= float.MaxValue)
        {
            return;
        }
        _accum += Time.timeScale / Time.deltaTime;
        _frames++;
    }
}
