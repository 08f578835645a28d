/*
 * Flickers an Image through a sprite list, switching to a different random sprite every
 * SwitchImageTime seconds, but only while the dialogue service is loaded. After each enable, the
 * first switch is delayed by a random amount.
 */
using UnityEngine;
using UnityEngine.UI;

using PRIBEVAN;

public class ShadowEffect : ManagedBehaviour
{
    public Sprite[] ImageList;
    public float SwitchImageTime = 0.1f;

    private float _nextSwitchTime;
    private Image _image;
    private int _nextImage;
    private float _currentTime;
    private int _currentImage;

    protected override void OnAwake()
    {
        base.OnAwake();

        _image = GetComponent<Image>();
    }

    private void OnEnable()
    {
        // The first switch lands between SwitchImageTime and 0.2 seconds later, measured from the
        // running clock. With the default this is 0.1 to 0.3 seconds.
        GetRandomStartTime(SwitchImageTime, (SwitchImageTime + 0.2f));
    }

    // Update is called once per frame
    void Update()
    {
        if (!Singleton<DialogueService>.Instance.IsLoaded)
            return;

        if (ImageList == null || ImageList.Length == 0 || _image == default)
        {
            return;
        }

        _currentTime += Time.deltaTime;

        if (_currentTime < _nextSwitchTime)
        {
            return;
        }
        _nextImage = Random.Range(0, ImageList.Length);

        // When the random pick repeats the current sprite, it is shifted to a random neighbour.
        if (_nextImage == _currentImage)
        {
            int i = BreakSameRandom(Random.Range(0,2));
            _nextImage = i;
        }

        _image.sprite = ImageList[_nextImage];
        _currentImage = _nextImage;
        GetNextUpdateTime();
    }

    private void GetNextUpdateTime()
    {
        _nextSwitchTime = _currentTime + SwitchImageTime;
    }

    private void GetRandomStartTime(float min, float max)
    {
        _nextSwitchTime = _currentTime + Random.Range(min, max);
    }    

    /// <summary>
    /// Flag 0 steps back and flag 1 steps forward, wrapping at the ends. With three sprites, index
    /// 0 and flag 0 gives 2, and index 2 and flag 1 gives 0. With one sprite, both flags give 0.
    /// </summary>
    private int BreakSameRandom(int flag)
    {
        if (flag == 0)
        {
            if (_nextImage > 0)
            {
                return _nextImage - 1;
            }
            else
                return ImageList.Length - 1;
        }
        else
        {
            if (_nextImage < ImageList.Length - 1)
            {
                return _nextImage + 1;
            }
            else
                return 0;
        }
    }
}
