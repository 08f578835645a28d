using System.Collections.Generic;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;
using PRIBEVAN.Commands;
using UnityEngine.EventSystems;

namespace Lantaro.MyChild.Model
{
    /// <summary>
    /// The implementation of ImageReplacementProgress for Child of my Time.
    /// </summary>
	public class ImageReplacementProgress: AbstractPanel, IProgressController
	{

        [Header("Optional Command to trigger on each positive action towards the goal")]
        [SerializeField] protected List<Sprite> Image;

        [SerializeField]
		private Image _fillImage;
        [Range(0, 1)]
        [SerializeField]
        private float _targetPercentage;
        [Range(0, 1)]
        [SerializeField]
        private float _currentPercentage;

        public IEnumerable<Sprite> Images { get { return Image; } }

        protected override void OnAwake()
		{
		    // The component is disabled before base.OnAwake when there are no sprites, because
		    // UpdateProgress, ForceReset and UpdateImages all index into Image.
		    if ( Image.Count == 0 )
            {
                Log.Error( "Game" , "Unable to run ImageReplacementProgress due to empty sprite list", this );
                enabled = false;
                return;
            } 
			// Falls back to an Image on this GameObject when none is assigned.
			if ( _fillImage == null ) {
				_fillImage = GetComponent<Image>();
			}
			base.OnAwake();
		}

		protected override void OnReset()
		{
			base.OnReset();
			if ( _fillImage == null )
			{
				_fillImage = gameObject.GetComponent<Image>();
			}
			_currentPercentage = 0;
            _targetPercentage = 1;
		}

        /// <summary>
        /// Forcefully resets progress.
        /// </summary>
        public void ForceReset()
        {
            if ( _fillImage == null )
            {
                _fillImage = gameObject.GetComponent<Image>( );
            }
            // Needs at least one sprite.
            _fillImage.sprite = Image[0];
			_currentPercentage = 0;
            _targetPercentage = 1;

        }

        /// <summary>
        /// Updates the progress based on the current picture shown.
        /// </summary>
        [ContextMenu("RunCalculation")]
		public void UpdateProgress()
		{
			// check the complete aka you've maxed the game tree
			if (_currentPercentage >= _targetPercentage - float.Epsilon)
			{
				// The last sprite is shown only on completion.
				_fillImage.sprite = Image[Image.Count - 1];
				return;
			}
			// set them all to 0 starting point
			int index = 0;
			// divide the target percentage by the image count minus one
			var increment = _targetPercentage / (Image.Count - 1);
			// set a running point for evenly divided target
			float runningPoint = increment;
			// Example: with 5 sprites and a target of 1, the increment is 0.25. A progress of 0.6
			// passes 0.25 and 0.5, so index is 2. Progress just below 1 reaches index 3 at most,
			// which leaves the last sprite for completion.
			while( runningPoint <= 1f)
			{
				if (_currentPercentage < runningPoint)
				{
					break;
				}
				index++;
				runningPoint += increment;
			}
			index = Mathf.Clamp( 0, index, Image.Count-2 );
			_fillImage.sprite = Image[index];

        }

        /// <summary>
        /// Updates the images that the Image Replace holds
        /// </summary>
        public void UpdateImages( List<Sprite> newImages )
        {
            // Old sprites are marked for unload against this GameObject and the references are
            // dropped before the list is refilled.
            for ( var i = 0; i < Image.Count; i++ )
            {
                SimpleResourceHandler.MarkAssetForUnload( Image[i], gameObject );
                Image[i] = null;
            }
            Image.Clear( );

            foreach ( var s in newImages )
            {
                Image.Add( s );
            }
            // newImages must contain at least one sprite.
            _fillImage.sprite = Image[0];
        }

        /// <summary>
        /// Returns the percentage of progress achieved.
        /// </summary>
        /// <returns></returns>
        public float GetProgress()
		{
			return _currentPercentage;
		}

        /// <summary>
        /// Forcefully sets the progress to the given value.
        /// </summary>
        /// <param name="value"></param>
        public void SetProgress( float value )
        {
            // The value is not clamped. Range only limits what the inspector accepts.
            _currentPercentage = value;
            UpdateProgress();
        }

        public void SetProgress(GameProperty floatProperty)
        {
        }

        public void SetProgress(IProgressController progression)
        {
        }
	}
}
